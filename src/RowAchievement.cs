using UnityEngine;
using UnityEngine.UI;

public class RowAchievement : MonoBehaviour {

	public Sprite Locked;
	public Sprite Unlocked;
	public Sprite Hidden;
	public AchievementInformation Achievement;

	/* Private fields */
	private Text Cash;
	private Text Description;
	private Image NotificationIcon;
	private GameObject PrizeImage;

	/// <summary>
	/// Sets the description and cash. Don't show Notification Icon and show not a prize image but trophy image.
	/// </summary>
	void Start () {
		InitializeFields ();

		if(Achievement != null)
		{
			DebugHelper.Log (" ### " + Achievement.name);
			LanguageController languageContoller = FindObjectOfType<LanguageController> ();
			// Needs a LanguageController in the scene; the description is looked up by id.
			string description = languageContoller.UpdateText (Achievement.descriptionId);
			Cash.text = Achievement.AchievementPrize.ToString();
			Description.text = description;

			// Achieved but unclaimed shows the Locked sprite with cash hidden and the button left
			// active; once received, the Unlocked sprite and cash show and the button is removed.
			if(Achievement.Achieved)
			{
				PrizeImage.GetComponent<Image>().sprite = Locked;
				Cash.enabled = false;
				if(Achievement.AchievementReceived)
				{
					Cash.enabled = true;
					NotificationIcon.gameObject.SetActive(false);
					PrizeImage.GetComponent<Image>().sprite = Unlocked;
					Destroy(PrizeImage.GetComponent<Button>());					
				}
			}
			else
			{
				// Not achieved: the button is disabled and the description still shows, but the
				// cash and notification are hidden.
				PrizeImage.GetComponent<Button>().interactable = false;
				PrizeImage.GetComponent<Image>().sprite = Hidden;
				Cash.enabled = false;
				NotificationIcon.gameObject.SetActive(false);
			}		
		}
	}

	/// <summary>
	/// Initializes the fields. Search by names.
	/// </summary>
	private void InitializeFields()
	{
		// Only direct children are searched, by exact name; a missing child leaves its field null.
		foreach (Transform child in transform)
		{
			switch (child.gameObject.name)
			{
				case "Cash":
					Cash = child.gameObject.GetComponent<Text>();
					break;
				case "Description":
					Description = child.gameObject.GetComponent<Text>();
					break;
				case "NotificationIcon":
					NotificationIcon = child.gameObject.GetComponent<Image>();
					break;
				case "Image":
					PrizeImage = child.gameObject;
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Gets the prize. Play audio.
	/// </summary>
	public void GetPrize()
	{		
		if (Achievement != null) {			
			// Removing the button before paying out keeps the same row from being claimed again.
			Destroy(PrizeImage.GetComponent<Button>());
			PlayAchivmentSound();
			UserSettings.Instance.AddMoney(Achievement.AchievementPrize);
			Debug.Log(UserSettings.Instance.Money);
			Achievement.ReceivePrize ();
			
			/* If Notification Icon wasn't deleted - remove it and show cash. */
			if (NotificationIcon != null) {
				PrizeImage.GetComponent<Image>().sprite = Unlocked;
				NotificationIcon.gameObject.SetActive(false);
				Cash.enabled = true;
			}
		}				
	}

	/// <summary>
	/// Plays the achivment sound.
	/// </summary>
	private void PlayAchivmentSound() {
		GetComponent<AudioSource> ().Play ();
	}
}
