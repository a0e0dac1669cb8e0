/*
 * Walks Level1's three tutorial games step by step and checks the flags each leaves behind.
 * StartLevel1 writes the prefs a player has after a given number of tutorial games, seeds the
 * random generator and restarts the level. AtStep and AtShopStep check that a step pauses the
 * game, places the hand at the step's marker and shows the step's hint or none. ClickStep and
 * ClickGuest perform the step's action and check that time runs again, so the next AtStep can wait
 * for the following state. Other tests check which game the saved flags select and that clicks off
 * the current step are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = TutorialPlayController.TutorialState;
using ShopState = TutorialUI.TutorialUIState;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Path prefix of the store confirmation dialog's buttons; callers append Yes or No.
    /// </summary>
    private const string Confirm = "Shop/StoreDialogs/ConfirmationWindowGameStore/Panel/Upgrades/";

    /// <summary>
    /// Both lookups run on each access, so they find the objects of the scene loaded by the latest
    /// Restart.
    /// </summary>
    private static TutorialPlayController Tutorial => UnityEngine.Object.FindObjectOfType<TutorialPlayController>();
    private static TutorialUI ShopTutorial => UnityEngine.Object.FindObjectOfType<TutorialUI>();

    /// <summary>Starts Level1 as a player who has played the given number of tutorial games; game 0 is a first
    /// start, with nothing saved yet.</summary>
    private static void StartLevel1(int game, int money = 0, bool savedNextToDoor = false)
    {
        PlayerPrefs.Reload();
        // Game 0 without a saved level writes no flags at all, as on a first start. For game 2 the
        // flags come out as basic 1, vampire 1, lunatic 0, FirstTimePlayer 0, tutorialUINumber 1.
        if (game > 0 || savedNextToDoor)
        {
            PlayerPrefs.SetInt("buildVersion", 2018);
            PlayerPrefs.SetInt("gameNumber", game);
            PlayerPrefs.SetInt("basicTutorial", game > 0 ? 1 : 0);
            PlayerPrefs.SetInt("vampireTutorial", game > 1 ? 1 : 0);
            PlayerPrefs.SetInt("lunaticTutorial", game > 2 ? 1 : 0);
            PlayerPrefs.SetInt("FirstTimePlayer", game > 2 ? 1 : 0);
            PlayerPrefs.SetInt("tutorialUINumber", game > 1 ? 1 : 0);
            PlayerPrefs.SetInt("Money", money);
        }
        if (savedNextToDoor)
        {
            var level = new Level("Level1");
            level.BuyItem(ItemController.ItemType.NextToDoor);
            Information.Update("Level1", level);
        }
        PlayerPrefs.Save();
        // A fixed seed makes the random draws, such as which guests come, the same on every run.
        UnityEngine.Random.generator = new System.Random(5);
        Restart("Level1");
    }

    /// <summary>The hint panel under the tutorial object shows the text of the id, or is hidden for a step
    /// without a hint.</summary>
    private static void AssertHint(string tutorialObject, string textId)
    {
        GameObject text = GameObject.Find(tutorialObject + "/Description/Text");
        // A null id marks a step without a hint; then the text object must be absent.
        if (textId == null)
        {
            Assert.Null(text);
            return;
        }
        Assert.NotNull(text);
        string expected = UnityEngine.Object.FindObjectOfType<LanguageController>().UpdateText(textId);
        // Keeps an unresolved id from passing by matching an empty label.
        Assert.NotEqual("", expected);
        Assert.Equal(expected, text.GetComponent<Text>().text);
    }

    private static void AssertHandAt(string tutorialObject, string place)
    {
        GameObject hand = GameObject.Find(tutorialObject + "/Hand");
        Assert.NotNull(hand);
        // The hand must sit exactly on the marker child of HandPlaces named by the step.
        Assert.Equal(GameObject.Find(tutorialObject + "/HandPlaces/" + place).transform.localPosition, hand.transform.localPosition);
    }

    /// <summary>Waits for the step, then checks that it holds the round with the mask, its hand and its hint.</summary>
    private static void AtStep(State state, string textId, string place)
    {
        // Waits up to 60 for the state; the failure message names the state actually reached.
        Assert.True(WaitUntil(() => Tutorial.GetTutorialState() == state, 60), "waiting for " + state + ", at " + Tutorial.GetTutorialState());
        // Each tutorial step freezes time until its click.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("TutorialCanvas/Tutorial/Maska"));
        AssertHandAt("TutorialCanvas/Tutorial", place);
        AssertHint("TutorialCanvas/Tutorial", textId);
    }

    private static void AtShopStep(ShopState state, string textId, string place)
    {
        // Unlike AtStep this does not wait: shop steps change at once on the click before it.
        Assert.Equal(state, ShopTutorial.GetTutorialState());
        Assert.Equal(0f, Time.timeScale);
        AssertHandAt("TutorialCanvas/TutorialUI", place);
        AssertHint("TutorialCanvas/TutorialUI", textId);
    }

    /// <summary>Clicks the wish bubble of the first guest on the floor.</summary>
    private static void ClickGuest()
    {
        GameObject guest = GuestQueue.Instance.GuestsOnScene[0];
        // Player.Click returns whether the bubble's path could be clicked.
        Assert.True(Player.Click(Player.PathOf(guest.GetComponent<GuestController>().dishWish.transform)));
        Assert.Equal(1f, Time.timeScale);
    }

    private static void ClickStep(string path)
    {
        Run("click " + path);
        Assert.Equal(1f, Time.timeScale);
        // The hand disappears once its step is done and returns only with the next step.
        Assert.False(GameObject.Find("TutorialCanvas/Tutorial/Hand"));
    }

    [Fact]
    public void AFirstTimePlayersFirstGameLeadsFromTheFirstGuestToTheTrashAndPaysForTheSecondGamesItem()
    {
        // Goes through the menu as a real first start, with no flags written by the test.
        Menu.Start();
        Run("click Levels/Buttons/Level1", "wait 0.2");
        Assert.True(TutorialPlayController.IsActive);
        // The shop tutorial belongs only to the second game.
        Assert.False(TutorialUI.IsActive);
        Run("click HUD/PlayButton");

        AtStep(State.Table, "tutorial-normalGust", "AtTable");
        ClickStep("Table0");
        AtStep(State.OrderToKitchen, "tutorial-makeNormalFood", "AtBubble");
        ClickGuest();
        AtStep(State.GetOrderFromKitchen, null, "AtReadyOrder");
        ClickStep("Kitchen/ReadyOrderInKitchen1/OrderToShow");
        AtStep(State.GoToTableWithOrder, null, "AtTable");
        ClickGuest();
        AtStep(State.TakeTablePayment, "tutorial-getMoney", "AtBubble");
        ClickGuest();
        // The payment brings the second guest, who wants a room.
        AtStep(State.Door, "tutorial-normalGuestToRoom", "AtRoom");
        ClickStep("Rooms/Room101");
        AtStep(State.TakeBaggage, "tutorial-takeBaggageGuest", "AtBaggage");
        ClickStep("HUD/Baggage");
        AtStep(State.BaggageToDoor, null, "AtRoom");
        ClickStep("Rooms/Room101");
        AtStep(State.TakeDirtyDish, "tutorial-takeTrash", "AtTable");
        ClickStep("Table0");
        AtStep(State.GoToTrash, null, "AtTrashcan");
        ClickStep("Trashcan");
        AtStep(State.TakeRoomPayment, null, "AtRoom");
        ClickStep("Rooms/Room101");
        AtStep(State.TakeTrash, null, "AtRoom");
        ClickStep("Rooms/Room101");
        AtStep(State.GoToTrashFromRoom, null, "AtTrashcan");
        ClickStep("Trashcan");

        // The last trash trip ends the tutorial and counts the first game.
        Assert.False(TutorialPlayController.IsActive);
        Assert.Equal(1, PlayerPrefs.GetInt("gameNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("basicTutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1PlayedGames"));

        // The round's takings buy the item that the second game's shop tutorial asks for.
        Until(() => GameObject.Find("GameOverCanvas"), 90);
        // The spells window opens first in the level and must be closed before the shop can be
        // used.
        Run("click GameOverCanvas/MainMenuButton", "wait 1", "click Levels/Buttons/Level1", "wait 0.2",
            "click HUD/SpellsWindow/Close", "click Shop/NextToDoorItem", "click " + Confirm + "Yes");
        Assert.True(ItemController.level.IsItemBought(ItemController.ItemType.NextToDoor));
    }

    [Fact]
    public void TheSecondGameLeadsThroughTheShopThenEndsWhenTheVampireIsServedTheGarlicDish()
    {
        StartLevel1(1, money: 1000);
        // The second game opens with the spells window, which its first shop step points at.
        Assert.True(GameObject.Find("HUD/SpellsWindow"));
        AtShopStep(ShopState.ExitSpell, "tutorial-spellsWindow", "AtClose");
        Run("click HUD/SpellsWindow/Close");
        Assert.False(GameObject.Find("HUD/SpellsWindow"));
        AtShopStep(ShopState.BuyItem, "tutorial-buyItem", "AtNextToDoorItem");
        Run("click Shop/NextToDoorItem");
        AtShopStep(ShopState.ConfirmItem, null, "AtYes");
        Run("click " + Confirm + "Yes");
        AtShopStep(ShopState.PlayGame, "tutorial-playGame", "AtPlayButton");
        Assert.True(ItemController.level.IsItemBought(ItemController.ItemType.NextToDoor));
        // Money falls from 1000 to 900, so the item costs 100 here.
        Assert.Equal(900, UserSettings.Instance.Money);
        Run("click HUD/PlayButton");
        // Pressing play ends the shop tutorial and records it as done.
        Assert.False(TutorialUI.IsActive);
        Assert.False(GameObject.Find("TutorialCanvas/TutorialUI/Hand"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialUINumber"));

        AtStep(State.TableVampire, "tutorial-vampireGuest", "AtTable");
        // The first guest of the second game is the vampire.
        Assert.Equal("Vampire(Clone)", GuestQueue.Instance.GuestsOnScene[0].name);
        ClickStep("Table0");
        AtStep(State.TakeOrderFromVampire, "tutorial-vampireGuestDescription", "AtBubble");
        ClickGuest();
        AtStep(State.ReadyOrderVampire, "tutorial-vampireGuestFood", "AtReadyOrder");
        ClickStep("Kitchen/ReadyOrderInKitchen1/OrderToShow");
        AtStep(State.ScaryDishChest, "tutorial-vampireGuestScaryDish", "AtScaryOrder");
        ClickStep("HUD/ScaryOrder");
        AtStep(State.GoToVampireWithOrder, null, "AtTable");
        // The order delivered in this step must contain garlic.
        Assert.True(QuasimodoController.Instance.OrdersReady[0].Request.hasGarlic);
        ClickGuest();
        Assert.True(WaitUntil(() => !TutorialPlayController.IsActive, 60));

        Assert.Equal(2, PlayerPrefs.GetInt("gameNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("vampireTutorial"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level1PlayedGames"));
    }

    [Fact]
    public void TheThirdGameRunsAtNightAndEndsTheTutorialsWhenTheLunaticIsScaredAway()
    {
        StartLevel1(2);
        // The third game runs in night mode and shows its hint before play.
        Assert.True(GameMode.Instance.NightMode);
        Assert.Equal(State.LunaticGuest, Tutorial.GetTutorialState());
        AssertHint("TutorialCanvas/Tutorial", "tutorial-nightMode");
        Run("click HUD/PlayButton");
        // The night-mode hint goes away once play starts, until the lunatic's first step.
        AssertHint("TutorialCanvas/Tutorial", null);

        AtStep(State.TableLunatic, "tutorial-lunaticGust", "AtTable");
        Assert.Equal("Lunatic(Clone)", GuestQueue.Instance.GuestsOnScene[0].name);
        ClickStep("Table0");
        AtStep(State.TakeOrderFromLunatic, null, "AtBubble");
        ClickGuest();
        AtStep(State.ReadyOrderLunatic, null, "AtReadyOrder");
        ClickStep("Kitchen/ReadyOrderInKitchen1/OrderToShow");
        AtStep(State.ScaryDishChestLunatic, "tutorial-lunaticGustScaryDish", "AtScaryOrder");
        ClickStep("HUD/ScaryOrder");
        AtStep(State.GoToLunaticWithScaryDish, null, "AtTable");
        ClickGuest();
        Assert.True(WaitUntil(() => !TutorialPlayController.IsActive, 60));

        Assert.Equal(3, PlayerPrefs.GetInt("gameNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("lunaticTutorial"));
        Assert.False(UserSettings.Instance.FirstTimePlayer);
        Assert.Equal(4, PlayerPrefs.GetInt("Level1PlayedGames"));
        // Exactly one EndTutorial object is present once the last tutorial ends.
        Assert.Equal(1, Count("EndTutorial"));
    }

    /// <summary>The saved flags pick the tutorial game and its first guest; games 0 and 1 start Level1's saved
    /// purchases over, game 2 keeps them, and after the tutorials none runs.</summary>
    [Theory]
    [InlineData(0, "Human(Clone)", false)]
    [InlineData(1, "Vampire(Clone)", false)]
    [InlineData(2, "Lunatic(Clone)", true)]
    [InlineData(3, "Human(Clone)", true)]
    public void TheSavedFlagsPickTheTutorialGame(int game, string firstGuest, bool keepsPurchases)
    {
        StartLevel1(game, savedNextToDoor: true);
        // Tutorials run only for games 0 to 2, and CurrentTutorial equals the game number.
        Assert.Equal(game < 3, TutorialPlayController.IsActive);
        if (game < 3) Assert.Equal(game, TutorialPlayController.CurrentTutorial);
        Assert.Equal(game == 1, TutorialUI.IsActive);
        Assert.Equal(firstGuest, GuestQueue.Instance.GuestsOnScene[0].name);
        // For example game 1 wipes the saved NextToDoor purchase, while game 2 keeps it.
        Assert.Equal(keepsPurchases, ItemController.level.IsItemBought(ItemController.ItemType.NextToDoor));
    }

    [Fact]
    public void WhileAStepWaitsClicksElsewhereDoNothing()
    {
        StartLevel1(0);
        Run("click HUD/PlayButton");
        AtStep(State.Table, "tutorial-normalGust", "AtTable");
        // The guest is still in line, since the Table step has not been done.
        GameObject guest = GuestQueue.Instance.GuestsInLine[0];

        // Only Table0 seats the tutorial's guest; the bubble waits for its own step.
        Run("click Table1", "click Table2");
        Assert.True(Player.Click(Player.PathOf(guest.GetComponent<GuestController>().dishWish.transform)));
        // The step has not moved on, and the guest still waits in the queue.
        AtStep(State.Table, "tutorial-normalGust", "AtTable");
        Assert.Contains(guest, GuestQueue.Instance.GuestsInLine);
        Assert.Equal(GuestController.GuestState.WaitingInQueue, guest.GetComponent<GuestController>().CurrentState);
    }

    [Fact]
    public void DuringTheShopStepsOnlyTheStepsOwnClickGoesThrough()
    {
        StartLevel1(1, money: 1000);
        // Before the spells window is closed, the item click opens no dialog.
        Run("click Shop/NextToDoorItem");
        Assert.False(GameObject.Find("Shop/StoreDialogs/ConfirmationWindowGameStore"));
        AtShopStep(ShopState.ExitSpell, "tutorial-spellsWindow", "AtClose");

        // During the BuyItem step a different item's click opens no dialog.
        Run("click HUD/SpellsWindow/Close", "click Shop/PotItem");
        Assert.False(GameObject.Find("Shop/StoreDialogs/ConfirmationWindowGameStore"));
        AtShopStep(ShopState.BuyItem, "tutorial-buyItem", "AtNextToDoorItem");

        // The purchase can't be declined while the second game's tutorial runs.
        Run("click Shop/NextToDoorItem", "click " + Confirm + "No");
        Assert.True(GameObject.Find("Shop/StoreDialogs/ConfirmationWindowGameStore"));
        AtShopStep(ShopState.ConfirmItem, null, "AtYes");
        // Money stays at 1000 because the purchase has not been confirmed.
        Assert.Equal(1000, UserSettings.Instance.Money);
    }
}
