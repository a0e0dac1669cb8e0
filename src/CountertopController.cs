/*
 * Sends Quasimodo to the kitchen when a left mouse release lands on a collider tagged Countertop,
 * the game isn't paused and no tutorial is active.
 */
using UnityEngine;

public class CountertopController : MonoBehaviour {

    private Camera mainCamera;

	void Start () {
        mainCamera = Camera.main;
	}
	
	void Update () {
        if (Input.GetMouseButtonUp(0) && !GuestQueue.Instance.GamePaused)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);

            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.gameObject.tag == "Countertop" && !TutorialPlayController.IsActive)
                {
                    QuasimodoController.Instance.GoToKitchen();
                    // Stops after the first countertop hit, so one click triggers one trip.
                    break;
                }
            }
        }
    }
}
