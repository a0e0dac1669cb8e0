using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leads the shop tutorial of the second game: close the spells window, buy the NextToDoor item,
/// confirm the purchase and start the round. Each step pauses the game and shows the hand and a
/// translated hint; the play button ends it (the round's start restores the time scale), and
/// reaching PlayGame marks it done in UITutorial.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    private static bool isActive = false;

    public static bool IsActive
    {
        get
        {
            return isActive;
        }
    }

    TutorialUIState currentState;
    /// <summary>
    /// One hand place per TutorialUIState, in the enum's order.
    /// </summary>
    public List<GameObject> handPlaces;
    public GameObject spellsWindow;

    GameObject Hand;
    GameObject Description;

    private void OnEnable()
    {
        PlayButton.onPlayButtonClick += EndTutorial;
    }

    private void OnDisable()
    {
        PlayButton.onPlayButtonClick -= EndTutorial;
    }

    void Awake()
    {
        Hand = transform.Find("Hand").gameObject;
        Description = transform.Find("Description").gameObject;
        isActive = Gameplay.Instance.SecondGame && Gameplay.Instance.EnableUITutorial;
    }

    void Start()
    {
        if (isActive)
        {
            spellsWindow.SetActive(true);
            ChangeState(TutorialUIState.ExitSpell);
        }
    }

    void OnDestroy()
    {
        isActive = false;
    }

    public TutorialUIState GetTutorialState()
    {
        return currentState;
    }

    /// <summary>
    /// Moves to the next member of TutorialUIState, so the enum order is the step order.
    /// </summary>
    public void ChangeState()
    {
        ChangeState(currentState + 1);
    }

    public void ChangeState(TutorialUIState state)
    {
        Gameplay.Instance.TutorialPause();
        currentState = state;
        ShowTutorialHand();
        ShowDescription();
    }

    /// <summary>
    /// ConfirmItem has no hint: the confirmation window hides the panel as it opens
    /// (ConfirmationWindowGameStore.ShowPanel).
    /// </summary>
    void ShowDescription()
    {
        switch (currentState)
        {
            case TutorialUIState.ExitSpell:
                ShowTextDescription("tutorial-spellsWindow");
                break;
            case TutorialUIState.BuyItem:
                ShowTextDescription("tutorial-buyItem");
                break;
            case TutorialUIState.PlayGame:
                ShowTextDescription("tutorial-playGame");
                break;
        }
    }

    void ShowTutorialHand()
    {
        Hand.transform.localPosition = handPlaces[(int)currentState].transform.localPosition;
        Hand.SetActive(true);
    }

    /// <summary>
    /// Runs on every play button click; only a tutorial that reached PlayGame is stored as done.
    /// </summary>
    void EndTutorial()
    {
        if (!isActive)
        {
            return;
        }

        if (currentState.Equals(TutorialUIState.PlayGame))
        {
            UserSettings.Instance.UITutorial = 1;
        }

        isActive = false;
        Hand.SetActive(false);
        HideTextDescription();
    }

    public void HideTextDescription()
    {
        Description.SetActive(false);
    }

    void ShowTextDescription(string textID)
    {
        GameObject go = Description.transform.GetChild(0).gameObject;
        go.GetComponent<TranslatedText>().textID = textID;
        go.GetComponent<TranslatedText>().ChangeText();
        Description.SetActive(true);
    }

    /// <summary>
    /// Member order is the step order used by ChangeState().
    /// </summary>
    public enum TutorialUIState
    {
        ExitSpell, BuyItem, ConfirmItem, PlayGame
    }
}
