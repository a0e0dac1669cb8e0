/*
 * Shows the daily prize panel when UserSettings.ShowPrize is set. It labels the current day and
 * swaps locked sprites onto prizes not yet reached. CollectMoney pays out and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyPrizeController : MonoBehaviour {
	public List<Image> Prizes;
	public Text DayText;
	public Sprite PrizeLocked;

	// Use this for initialization
	void Start () {
	if(!UserSettings.Instance.ShowPrize)
		{
			this.gameObject.SetActive(false);
		}
	else {
			this.gameObject.SetActive(true);
			if(UserSettings.Instance.AllPrizes&&UserSettings.Instance.PrizeLevel>=2)
			{
				DayText.text = "Day "+UserSettings.Instance.PrizeLevel.ToString();
			}
			else if(!UserSettings.Instance.AllPrizes || UserSettings.Instance.AllPrizes && UserSettings.Instance.PrizeLevel<2)
			{
				DayText.text = "Day "+UserSettings.Instance.PrizeLevel.ToString();
				// Locks every prize from index 4 down to PrizeLevel. For example, with PrizeLevel
				// 3, indices 4 and 3 are locked and 0 to 2 keep their sprites.
				for(int i = 4; i>UserSettings.Instance.PrizeLevel-1; i--){
					Prizes[i].sprite = PrizeLocked;
				}
			}
	}			
}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// With AllPrizes the payout is a flat 500; otherwise it is PrizeLevel × 100, so level 3 gives
	/// 300.
	/// </summary>
	public void CollectMoney(){
	if(UserSettings.Instance.AllPrizes){
			UserSettings.Instance.AddMoney(500);
		}
		else{
			UserSettings.Instance.AddMoney(UserSettings.Instance.PrizeLevel*100);
		}
		TotalMoneyController.Instance.RefreshData();
		this.gameObject.SetActive(false);
	}
}
