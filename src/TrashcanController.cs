using UnityEngine;

/// <summary>
/// On mouse release while the game is not paused, raycasts and, for each hit with this object's
/// name, plays a click and sends Quasimodo to the trashcan. While the tutorial is active, only the
/// GoToTrash and GoToTrashFromRoom steps let the click through and hide the hand; GoToTrashFromRoom
/// also ends the first tutorial. Any other tutorial step ignores the click. Unlike rooms, there is
/// no check for a pointer over UI.
/// </summary>
public class TrashcanController : MonoBehaviour {

    void Start () {
		
	}
	
	void Update () {
        if (Input.GetMouseButtonUp(0) && !GuestQueue.Instance.GamePaused)
        {
            Ray myRay = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(myRay);

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];

                if (hit.collider.gameObject.name == gameObject.name)
                {
                    if (TutorialPlayController.IsActive)
                    {
                        TutorialPlayController tutorialPlayController = FindObjectOfType<TutorialPlayController>();

                        if (tutorialPlayController.GetTutorialState().Equals(TutorialPlayController.TutorialState.GoToTrash)
                            || tutorialPlayController.GetTutorialState().Equals(TutorialPlayController.TutorialState.GoToTrashFromRoom))
                        {
                            tutorialPlayController.HideTutorialHand();

                            // Reaching the trashcan from a room is the last tutorial step, so both
                            // tutorial flags are switched off.
                            if (tutorialPlayController.GetTutorialState().Equals(TutorialPlayController.TutorialState.GoToTrashFromRoom))
                            {
                                Gameplay.Instance.TutorialOneDeactivate();
                                tutorialPlayController.DeactivateTutorial();
                            }
                        }
                        else
                        {
                            // Leaves Update entirely, so the remaining hits are not checked
                            // either.
                            return;
                        }
                    }
                    Gameplay.Instance.PlayClickSound();
                    QuasimodoController.Instance.GoToTrashcan();
                }
            }
        }
    }
}
