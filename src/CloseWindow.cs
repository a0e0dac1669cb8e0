/*
 * Closes the parent window when clicked. While the tutorial runs, closing is allowed only at the
 * ExitSpell step, and closing there also moves the tutorial on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseWindow : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(() => { Close(); });
	}
	
	void Close()
    {
        if (IfTutorialUiIsActiveChangeState())
        {
            transform.parent.gameObject.SetActive(false);
            Gameplay.Instance.PlayClickSound();
        }
    }

    /// <summary>
    /// Returns true when closing may go ahead. Outside the tutorial that is always the case; inside
    /// it, a TutorialUI must be found at ExitSpell. It then jumps to PlayGame if NextToDoor is
    /// bought, or else steps to the next state.
    /// </summary>
    private bool IfTutorialUiIsActiveChangeState()
    {
        if (TutorialUI.IsActive)
        {
            TutorialUI tutorialUi = FindObjectOfType<TutorialUI>();
            if (tutorialUi != null && tutorialUi.GetTutorialState().Equals(TutorialUI.TutorialUIState.ExitSpell))
            {
                if (ItemController.level.IsItemBought(ItemController.ItemType.NextToDoor))
                {
                    tutorialUi.ChangeState(TutorialUI.TutorialUIState.PlayGame);
                }
                else
                {
                    tutorialUi.ChangeState();
                }
                
                return true;
            }
            return false;
        }
        return true;
    }
}
