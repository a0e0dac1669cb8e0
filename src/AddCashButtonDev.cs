using UnityEngine;

public class AddCashButtonDev : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(!Debug.isDebugBuild)
		{
			this.gameObject.SetActive(false);		
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddCash()
	{
		// Checked again here so the grant cannot run in a release build, even if the button is
		// still active.
		if(Debug.isDebugBuild)
		{
			UserSettings.Instance.AddMoney(100000);
			TotalMoneyController.Instance.RefreshData();

		}
	}
}
