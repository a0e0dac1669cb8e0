/*
 * Makes this object's Button restore purchases through the scene's Purchaser.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchase : MonoBehaviour {
	Purchaser purchaser { get; set; }
	
	// Use this for initialization
	void Start () {
		purchaser = FindObjectOfType<Purchaser>();
		GetComponent<Button>().onClick.AddListener(OnClick);
		// Deactivates the object right after wiring the click, so it starts hidden.
		Hide();
	}
	
	void OnClick () {
		purchaser.RestorePurchases();
	}
	
	void Hide() {
        gameObject.SetActive(false);
    }
}
