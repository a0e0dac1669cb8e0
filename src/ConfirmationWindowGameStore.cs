/*
 * Confirms or cancels a purchase in the game store for either an inventory item or a room item,
 * using one scene-wide instance reached through Instance. A caller sets item or roomItem, then
 * ShowPanel opens the upgrades window for whichever is set. Yes and No buttons, on both the
 * upgrades window and the static-item panel, all lead to Buy or Deny. While the tutorial runs,
 * both actions are gated by its current stage, and a successful Buy moves the tutorial on to its
 * next state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class ConfirmationWindowGameStore : MonoBehaviour {
	
	[HideInInspector] public Item item;
	
	[HideInInspector] public RoomItem roomItem;
	
	public StoreUpgradesWindow upgrades;
	
	private GameObject dialogNotEnoughCash;
	
	public AudioClip itemBoughtSound;
	
	public GameObject staticItems;
	
	public Button yesStaticItemButton;
	
	public Button noStaticItemButton;
	
	private static ConfirmationWindowGameStore _Instance;
	
	public static ConfirmationWindowGameStore Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<ConfirmationWindowGameStore>();
			}
			return _Instance;
		}
	}
	
	/// <summary>
	/// Keeps the first instance registered; a second copy destroys its whole GameObject, so
	/// Instance always resolves to one window.
	/// </summary>
	void Awake() {
		if (_Instance == null)
		{
			_Instance = this;
		}
		else if (this != _Instance)
		{			
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Start runs on first activation, so the window hides itself straight away and stays
		// hidden until something activates it again.
		this.gameObject.SetActive(false);
		dialogNotEnoughCash = ReferenceController.Instance.CanvasDialogNotEnoughCash;
		
		// Both button pairs share Buy and Deny, so the same purchase rules apply whichever panel
		// is showing.
		upgrades.yes.onClick.AddListener( () => { Buy();} );			
		upgrades.no.onClick.AddListener( () => { Deny();} );
		
		yesStaticItemButton.onClick.AddListener( () => { Buy();} );			
		noStaticItemButton.onClick.AddListener( () => { Deny();} );
	}
	
	private bool IsItemUpgradable(Item item)
	{
		return item.ItemId.Equals(ItemController.ItemType.Pot) || 
			item.ItemId.Equals(ItemController.ItemType.Furnace) || 
			item.ItemId.Equals(ItemController.ItemType.LeftItem)||
			item.ItemId.Equals(ItemController.ItemType.RightItem) ||
			item.ItemId.Equals(ItemController.ItemType.NextToDoor) ||
			item.ItemId.Equals(ItemController.ItemType.BigItem) ||
			item.ItemId.Equals(ItemController.ItemType.Other) ||
			item.ItemId.Equals(ItemController.ItemType.Picture);
	}
	
	public void ShowPanel()
	{
		TutorialUI tutorialUI = FindObjectOfType<TutorialUI>();
		
		if(tutorialUI!=null)
		{
			tutorialUI.HideTextDescription();
		}
		
		// Both checks run independently, so if item and roomItem are both set, Show is called
		// twice and the roomItem call runs last.
		if(item!=null)
		{
			upgrades.Show(item);			
		}
		
		if(roomItem!=null)
		{
			upgrades.Show(roomItem);			
		}
	}
	
	public void Buy()
	{
		// When the tutorial is active, a purchase only goes ahead while the tutorial is on its
		// ConfirmItem step.
		if(IfTutorialUiIsActiveChangeState())
		{
			Gameplay.Instance.PlayClickSound();
			
			string sceneName = string.Empty;
			
			// Only scenes whose name contains "Level" get a name, and only that name enables the
			// door counter below.
			if(SceneManager.GetActiveScene().name.IndexOf("Level")!=-1)
			{
				sceneName = SceneManager.GetActiveScene().name;
			}
			
			// roomItem is tried before item. If neither can be bought, including when both are
			// null, the not-enough-cash dialog opens instead.
			if(roomItem!=null && roomItem.ItemCanBuy)
			{
				ItemBoughtSound();
				roomItem.Buy();
				this.gameObject.SetActive(false);
				
				if(!string.IsNullOrEmpty(sceneName))
				{
					// Increments a per-scene count under the key sceneName + "Doors". For example,
					// "Level2Doors" goes from 0 to 1; GetInt returns 0 when the key does not exist
					// yet.
					PlayerPrefs.SetInt(sceneName + "Doors", PlayerPrefs.GetInt(sceneName + "Doors") + 1);
					PlayerPrefs.Save();
				}
			}
			else if(item!=null && item.ItemCanBuy)
			{
				ItemBoughtSound();
				item.Buy();
				this.gameObject.SetActive(false);		
			}
			else {
				this.gameObject.SetActive(false);
				dialogNotEnoughCash.SetActive(true);
			}		
		}
	}
	
	public void Deny()
	{
		// Cancelling is blocked during tutorial stages 0 and 1 so the player cannot leave the
		// guided purchase.
		if(!TutorialPlayController.IsActive || TutorialPlayController.CurrentTutorial>=2)
		{
			Gameplay.Instance.PlayClickSound();
			
			this.gameObject.SetActive(false);
			staticItems.SetActive(false);
			upgrades.gameObject.SetActive(false);

			DeactivateOutline();
		}
	}
	
	public void DeactivateOutline()
	{
		if(item!=null)
		{
			item.ChangeOutlineToDefault();
		}
	}
	
	public void ChangePosition(Vector2 position)
	{
		// Places the panel 150 units below the given point; for example, (200, 300) becomes (200,
		// 150).
		this.transform.FindChild("Panel").GetComponent<RectTransform>().localPosition = new Vector2(position.x, position.y -150);		
	}
	
	private void ItemBoughtSound()
	{
		// The sound plays through the AudioSource on the grandparent, because this window is
		// deactivated right after the sound starts.
		this.transform.parent.parent.GetComponent<AudioSource>().PlayOneShot(itemBoughtSound);
	}	
	
	/// <summary>
	/// Returns true when the tutorial is inactive. When it is active, returns true only on the
	/// ConfirmItem state, and advances that state as a side effect.
	/// </summary>
	private bool IfTutorialUiIsActiveChangeState()
	{
		if(TutorialUI.IsActive)
		{
			TutorialUI tutorialUI = FindObjectOfType<TutorialUI>();
			
			if(tutorialUI!=null && tutorialUI.GetTutorialState()
				.Equals(TutorialUI.TutorialUIState.ConfirmItem))
			{
				tutorialUI.ChangeState();
				return true;
			}
			else{
				return false;
			}
		}
		return true;
	}
}
