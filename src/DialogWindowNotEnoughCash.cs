/*
 * Dialog that starts hidden and, on request, opens a separate not-enough-cash window before hiding
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindowNotEnoughCash : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void HideWindow()
	{
        gameObject.SetActive(false);
	}

	public void ShowWindow()
	{
        gameObject.SetActive(true);
	}

    public void ShowNotEnoughtCashCanvas()
    {
        Debug.Log("Pokaz canvas z mikroplatnosciami");
        // Tries the ReferenceController singleton first, then one found in the scene, then a
        // NotEnoughCashWIndowController found in the scene.
        if (ReferenceController.Instance != null)
        {
            Debug.Log("Pokaz canvas z mikroplatnosciami");
            ReferenceController.Instance.CanvasNotEnoughCashCanvas.ShowWindow();
        }
        else if( FindObjectOfType<ReferenceController>() != null)
        {
            FindObjectOfType<ReferenceController>().CanvasNotEnoughCashCanvas.ShowWindow();
        }
        else
        {
            FindObjectOfType<NotEnoughCashWIndowController>().ShowWindow();
        }
        // Runs after whichever branch was taken, so this dialog closes once the other window
        // opens.
        HideWindow();
    }


}
