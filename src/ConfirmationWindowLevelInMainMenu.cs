/*
 * Main-menu dialog for buying a level. Its yes button takes the level's price and unlocks the
 * level when the player can afford it, and otherwise shows the not-enough-cash panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationWindowLevelInMainMenu : MonoBehaviour {

    [HideInInspector]
    public LoadLevelButton loadLevelButton;
    public GameObject notEnoughCash;

	// Use this for initialization
	void Start () {
        transform.GetChild(0).Find("yes").GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (UserSettings.Instance.Money >= loadLevelButton.price) {
            UserSettings.Instance.SubtractMoney(loadLevelButton.price);
            loadLevelButton.BuyLevel();
            gameObject.SetActive(false);
        }
        else
        {
            notEnoughCash.SetActive(true);
        }
    }
}
