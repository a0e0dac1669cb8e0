/*
 * Drives the in-game tutorial. On start it picks one of three tutorial runs from the gameplay
 * flags and the saved tutorial progress, then steps through the TutorialState sequence each time
 * the game calls ChangeState. Each step pauses gameplay, moves a pointing hand over a mask to the
 * position registered for that state, and shows the translated text for it; HideTutorialHand later
 * restores time. The active flag and the tutorial number are static, so other code reads them
 * without a reference. Static events report when the tutorial ends or when the saved Level1 data
 * was replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TutorialPlayController : MonoBehaviour
{

    /// <summary>
    /// Raised by DeactivateTutorial; being static, it reaches subscribers without a reference to
    /// any instance.
    /// </summary>
    public static event newTutorialState onTutorialDeactivate;
    /// <summary>
    /// Raised from Awake after the saved Level1 information has been replaced with a fresh Level,
    /// so listeners can reload it.
    /// </summary>
    public static event newTutorialState onTutorialChangeLevelInformation;
    /// <summary>
    /// Shared by all instances; ActivateTutorial sets it and DeactivateTutorial clears it, and
    /// outside code can also write it through IsActive.
    /// </summary>
    private static bool isActive = false;

    public static bool IsActive
    {
        get
        {
            return isActive;
        }

        set
        {
            isActive = value;
        }
    }
    /// <summary>
    /// ChangeState advances this by one enum member, so the member order of TutorialState is the
    /// tutorial sequence; reordering the enum reorders the tutorial.
    /// </summary>
    TutorialState currentState;
    private static int gameNr = 0;
    /// <summary>
    /// Pairs a state with an object whose local position the hand moves to when that state is
    /// reached; the first matching entry wins.
    /// </summary>
    public List<GameTutorialStateToHand> handInGameStateList;

    GameObject Hand;
    GameObject Maska;
    GameObject Description;
    public static int CurrentTutorial
    {
        get
        {
            return gameNr;
        }

        set
        {
            gameNr = value;
        }
    }

    /// <summary>
    /// Hides the text box whenever the play button is pressed; OnDisable removes the handler, so a
    /// disabled controller receives no clicks.
    /// </summary>
    private void OnEnable()
    {
        PlayButton.onPlayButtonClick += HideTextDescription;
    }
    private void OnDisable()
    {
        PlayButton.onPlayButtonClick -= HideTextDescription;
    }

    void Awake()
    {
        // The first two children must be the mask and the hand, in that order, and a child named
        // Description must exist, or these lookups fail.
        Maska = transform.GetChild(0).gameObject;
        Hand = transform.GetChild(1).gameObject;
        Description = transform.Find("Description").gameObject;
        Debug.Log(Gameplay.Instance.SecondGame);

        // The three checks are separate ifs, not else-ifs. If more than one holds, each later
        // block runs too, and its ActivateTutorial call overwrites the earlier state and number.
        // Run 0 is chosen on a new player's first game or while the basic tutorial flag is still
        // 0.
        if ((Gameplay.Instance.FirstGame && UserSettings.Instance.FirstTimePlayer) || UserSettings.Instance.BasicTutorial == 0)
        {
            // Saved Level1 data is replaced only when some exists; a fresh Level starts the level
            // over for the tutorial.
            if (Information.HasInformation("Level1"))
            {
                Level level1 = new Level("Level1");
                Information.Update("Level1", level1);
                if (onTutorialChangeLevelInformation != null)
                {
                    onTutorialChangeLevelInformation();
                }
            }
            UserSettings.Instance.Level1PlayedGames = 0;
            UserSettings.Instance.GameNumber = 0;

            ActivateTutorial(0);
        }
        // Run 1 follows once the basic flag is 1 and the vampire flag is still 0, or on a new
        // player's second game.
        if ((Gameplay.Instance.SecondGame && UserSettings.Instance.FirstTimePlayer) || ((UserSettings.Instance.VampireTutorial == 0) && UserSettings.Instance.BasicTutorial == 1))
        {
            if (Information.HasInformation("Level1"))
            {
                Level level1 = new Level("Level1");
                Information.Update("Level1", level1);
                if (onTutorialChangeLevelInformation != null)
                {
                    onTutorialChangeLevelInformation();
                }
            }

            UserSettings.Instance.GameNumber = 1;
            UserSettings.Instance.Level1PlayedGames = 1;

            ActivateTutorial(1);
        }
        // Run 2 needs both earlier flags at 1 and the lunatic flag at 0, or a new player's third
        // game. It turns night mode on before activating.
        if ((Gameplay.Instance.ThirdGame && UserSettings.Instance.FirstTimePlayer) || ((UserSettings.Instance.LunaticTutorial == 0) && (UserSettings.Instance.VampireTutorial == 1) && UserSettings.Instance.BasicTutorial == 1))
        {
            UserSettings.Instance.GameNumber = 2;
            UserSettings.Instance.Level1PlayedGames = 2;
            GameMode.Instance.NightMode = true;
            ActivateTutorial(2);
        }
    }
    void Update()
    {

    }
    /// <summary>
    /// Sets the starting state for run 0, 1 or 2; any other number keeps the current state but is
    /// still stored as the tutorial number. Only run 2 shows its text at once, because LunaticGuest
    /// has a description of its own; runs 0 and 1 wait for the first ChangeState.
    /// </summary>
    public void ActivateTutorial(int gameNumber)
    {

        isActive = true;
        if (gameNumber == 0)
            currentState = TutorialState.None;
        if (gameNumber == 1)
            currentState = TutorialState.VampireGuest;
        if (gameNumber == 2)
        {
            currentState = TutorialState.LunaticGuest;
            ShowDescription();
        }
        gameNr = gameNumber;
    }

    public void DeactivateTutorial()
    {
        isActive = false;
        if (onTutorialDeactivate != null)
            onTutorialDeactivate();

    }

    /// <summary>
    /// Pauses gameplay, moves one state forward, then shows the hand and text for the new state;
    /// for example Table becomes OrderToKitchen and shows the kitchen text. HideTutorialHand undoes
    /// the pause.
    /// </summary>
    public void ChangeState()
    {
        Gameplay.Instance.TutorialPause();
        currentState = currentState + 1;
        ShowTutorialHand();
        ShowDescription();
    }
    void ShowDescription()
    {
        // States with no case here, such as GetOrderFromKitchen, hide the text box rather than
        // leaving the previous text up.
        switch (currentState)
        {
            case TutorialState.Table:
                ShowTextDescription("tutorial-normalGust");
                break;
            case TutorialState.OrderToKitchen:
                ShowTextDescription("tutorial-makeNormalFood");
                break;
            case TutorialState.TakeTablePayment:
                ShowTextDescription("tutorial-getMoney");
                break;
            case TutorialState.Door:
                ShowTextDescription("tutorial-normalGuestToRoom");
                break;
            case TutorialState.TakeBaggage:
                ShowTextDescription("tutorial-takeBaggageGuest");
                break;
            case TutorialState.TakeDirtyDish:
                ShowTextDescription("tutorial-takeTrash");
                break;
            case TutorialState.TableVampire:
                ShowTextDescription("tutorial-vampireGuest");
                break;
            case TutorialState.TakeOrderFromVampire:
                ShowTextDescription("tutorial-vampireGuestDescription");
                break;
            case TutorialState.ReadyOrderVampire:
                ShowTextDescription("tutorial-vampireGuestFood");
                break;
            case TutorialState.ScaryDishChest:
                ShowTextDescription("tutorial-vampireGuestScaryDish");
                break;
            case TutorialState.TableLunatic:
                ShowTextDescription("tutorial-lunaticGust");
                break;
            case TutorialState.LunaticGuest:
                ShowTextDescription("tutorial-nightMode");
                break;
            case TutorialState.ScaryDishChestLunatic:
                ShowTextDescription("tutorial-lunaticGustScaryDish");
                break;
            default:
                HideTextDescription();
                break;
        }

    }

    void ShowTutorialHand()
    {
        // If no entry matches the state, the hand keeps its last position but is still shown
        // below.
        if (handInGameStateList.Exists(x => x.state.Equals(currentState)))
        {
            Debug.Log(currentState);
            Hand.GetComponent<RectTransform>().localPosition = handInGameStateList.Find(x => x.state.Equals(currentState)).handPlace.GetComponent<RectTransform>().localPosition;

        }
        Hand.SetActive(true);
        Maska.SetActive(true);
    }

    public void HideTutorialHand()
    {
        Hand.SetActive(false);
        Maska.SetActive(false);
        // Undoes the pause taken in ChangeState.
        Gameplay.Instance.RestoreTimeScale();
    }


    public TutorialState GetTutorialState()
    {
        return currentState;
    }
    void HideTextDescription()
    {
        Description.SetActive(false);
    }

    void ShowTextDescription(string textID)
    {
        Debug.Log("pokazuje powiadomienie");
        GameObject go = Description.transform.GetChild(0).gameObject;
        // The ID must be set before ChangeText, which reloads the label from it; the box is shown
        // only after the text is in place.
        go.GetComponent<TranslatedText>().textID = textID;
        go.GetComponent<TranslatedText>().ChangeText();
        Description.SetActive(true);
    }

    public enum TutorialState
    {
        None, Table, OrderToKitchen, GetOrderFromKitchen, GoToTableWithOrder, TakeTablePayment,
        Door, TakeBaggage, BaggageToDoor, TakeDirtyDish, GoToTrash, TakeRoomPayment, TakeTrash, GoToTrashFromRoom,
        VampireGuest, TableVampire, TakeOrderFromVampire, ReadyOrderVampire, ScaryDishChest, GoToVampireWithOrder, LunaticGuest,
        TableLunatic, TakeOrderFromLunatic, ReadyOrderLunatic, ScaryDishChestLunatic, GoToLunaticWithScaryDish
    }

    public delegate void newTutorialState();
}
