/*
 * Drives Level1 through its shop with scripted clicks and waits, then checks money, HUD text,
 * scene objects and saved records after each purchase. Each test starts a level with a given
 * wallet through the shared GameTest base. It then buys either HUD boosts, which last for the
 * round, or shop items, which are saved in the level's record and come back after Restart. Buy
 * clicks an item and its matching Yes button, Interactable reads a button's state, and
 * SpawnInterval reads GuestQueue's private spawn timer by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Path of the upgrade confirmation window. Its children hold the item's name, description,
    /// price and image, and its absence after Yes or No shows the dialog closed.
    /// </summary>
    private const string Store = "Shop/StoreDialogs/ConfirmationWindowGameStore";

    /// <summary>
    /// Throws if the path finds nothing, so each call also requires the button to exist.
    /// </summary>
    private static bool Interactable(string path) => GameObject.Find(path).GetComponent<Button>().interactable;

    /// <summary>
    /// Boost paths start with HUD/ and confirm through the HUD's boost dialog. Every other item
    /// confirms through the shop's Upgrades/Yes, and both clicks go into one Run call.
    /// </summary>
    private static void Buy(string path) => Run("click " + path, "click " + (path.StartsWith("HUD/") ? "HUD/BoostConfirmation/Yes" : "Upgrades/Yes"));

    /// <summary>
    /// Reads the private field timeToNextGuest from the GuestQueue singleton by reflection. The
    /// unboxing cast throws unless the field holds a float, and a renamed field makes GetField
    /// return null so the call throws.
    /// </summary>
    private static float SpawnInterval() => (float)typeof(GuestQueue).GetField("timeToNextGuest", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GuestQueue.Instance);

    [Fact]
    public void ABoughtBoostIsInForceAndShowsItsIcon()
    {
        // Level1 with 1000 coins; the fast food boost costs 400, so 600 remain after the purchase.
        StartLevel("Level1", 1000);
        Assert.Equal("400", TextOf("HUD/BoostWindow/FastFoodBoost/Price"));
        Assert.Equal("BoostFastFood", GameObject.Find("HUD/BoostWindow/FastFoodBoost").GetComponent<Image>().sprite.name);

        Run("click HUD/BoostWindow/FastFoodBoost");
        Assert.Equal("\"Fast food\"", TextOf("HUD/BoostConfirmation/BoostName"));
        Run("click HUD/BoostConfirmation/Yes");

        // Unity objects convert to false when missing, so Assert.False on Find checks that the
        // dialog has closed.
        Assert.False(GameObject.Find("HUD/BoostConfirmation"));
        Assert.Equal(600, UserSettings.Instance.Money);
        Assert.Equal("600", TextOf("HUD/LblMoney"));
        Assert.True(Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.FastFood));
        Assert.Equal(4f, FranekController.Instance.CookingTimeout);
        // Once in force, the boost disables its own button and puts its icon in the first HUD
        // slot, Boost1, leaving Boost2 empty.
        Assert.False(Interactable("HUD/BoostWindow/FastFoodBoost"));
        Image icon = GameObject.Find("HUD/Boosts/Boost1").GetComponent<Image>();
        Assert.True(icon.enabled);
        Assert.Equal("BoostFastFood", icon.sprite.name);
        Assert.False(GameObject.Find("HUD/Boosts/Boost2").GetComponent<Image>().enabled);
        Assert.Equal(1, Count("UseBoostXTimes"));

        // Starting the round and waiting a second must not clear a boost bought before it.
        Run("click HUD/PlayButton", "wait 1");
        Assert.True(Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.FastFood));
    }

    [Fact]
    public void AnUpgradeBoughtIsShownInForceAndKeptAfterARestart()
    {
        // 3000 coins buy the 1500 stove and leave 1500; the old furnace model shows until then.
        StartLevel("Level1", 3000);
        Assert.True(GameObject.Find("FurnaceOld"));
        Assert.False(GameObject.Find("Furnace"));

        Run("click Shop/FurnaceItem");
        Assert.Equal("Stove", TextOf(Store + "/Panel/Upgrades/Name"));
        Assert.Equal("Main dishes cook 10% faster.", TextOf(Store + "/Panel/Upgrades/Description"));
        Assert.Equal("1500", TextOf(Store + "/Panel/Upgrades/Price"));
        Assert.Equal("Furnace", GameObject.Find(Store + "/Panel/Upgrades/Image").GetComponent<Image>().sprite.name);
        Run("click Upgrades/Yes");

        Assert.False(GameObject.Find(Store));
        Assert.Equal(1500, UserSettings.Instance.Money);
        Assert.Equal("1500", TextOf("HUD/LblMoney"));
        Assert.True(GameObject.Find("Furnace"));
        Assert.False(GameObject.Find("FurnaceOld"));
        // The timeout is compared to three decimals, since 7.2 comes from a float product.
        Assert.Equal(7.2f, FranekController.Instance.CookingTimeout, 3);
        Assert.False(GameObject.Find("Shop/FurnaceItem"));
        // The purchase is saved in the Level1 record as furnace level 1, and Restart reloads it
        // from there.
        Assert.Equal(1, Information.Load<Level>("Level1").CheckItemLevel(ItemController.ItemType.Furnace));

        // After the restart the upgraded model, the timeout and the money all come back, while the
        // unbought pot is still for sale.
        Restart("Level1");
        Assert.True(GameObject.Find("Furnace"));
        Assert.False(GameObject.Find("FurnaceOld"));
        Assert.Equal(7.2f, FranekController.Instance.CookingTimeout, 3);
        Assert.False(GameObject.Find("Shop/FurnaceItem"));
        Assert.True(GameObject.Find("Shop/PotItem"));
        Assert.Equal("1500", TextOf("HUD/LblMoney"));
    }

    [Fact]
    public void ABoostIsSoldOnlyWhenTheWalletCoversItAndOnlyOnce()
    {
        // 700 coins: the popularity boost leaves 200, too little for tips although 700 was enough.
        StartLevel("Level1", 700);
        Assert.True(Interactable("HUD/BoostWindow/TipsBoost"));
        Buy("HUD/BoostWindow/PopularityBoost");
        Assert.Equal(200, UserSettings.Instance.Money);
        Assert.Equal("200", TextOf("HUD/LblMoney"));
        // The other buttons are checked against the wallet left after the purchase.
        Assert.False(Interactable("HUD/BoostWindow/TipsBoost"));
        Assert.False(Interactable("HUD/BoostWindow/PopularityBoost"));

        // A boost in force opens no second confirmation.
        GameObject.Find("HUD/BoostWindow/PopularityBoost").GetComponent<BoostButton>().OpenConfirmationWindow();
        Assert.False(GameObject.Find("HUD/BoostConfirmation"));

        // A confirmation left open while the wallet shrinks takes nothing.
        UserSettings.Instance.Money = 350;
        Run("click HUD/BoostWindow/TipsBoost");
        UserSettings.Instance.Money = 100;
        Run("click HUD/BoostConfirmation/Yes");
        Assert.False(GameObject.Find("HUD/BoostConfirmation"));
        Assert.Equal(100, UserSettings.Instance.Money);
        Assert.False(Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.Tips));
        // Still one boost use counted, from the popularity purchase only.
        Assert.Equal(1, Count("UseBoostXTimes"));

        // The round's start checks the buttons again.
        PlayerPrefs.SetInt("Money", 300);
        // Money is set in PlayerPrefs rather than UserSettings, and the buttons follow the saved
        // 300: tips is affordable, fast food at 400 is not, and popularity stays off.
        Run("click HUD/PlayButton");
        Assert.True(Interactable("HUD/BoostWindow/TipsBoost"));
        Assert.False(Interactable("HUD/BoostWindow/FastFoodBoost"));
        Assert.False(Interactable("HUD/BoostWindow/PopularityBoost"));

        // The info button opens BoostInfo under the boost window, and its Close removes it.
        Run("click HUD/BoostWindow/InfoButton");
        Assert.True(GameObject.Find("HUD/BoostWindow/BoostInfo"));
        Run("click BoostInfo/Close");
        Assert.False(GameObject.Find("HUD/BoostWindow/BoostInfo"));
    }

    [Fact]
    public void TipsPopularityAndPatienceBoostsChangeTipsArrivalsAndWaiting()
    {
        // 2000 coins pay for all three boosts, which together bring the spawn interval from 9 to 2
        // seconds before the round starts.
        StartLevel("Level1", 2000);
        Assert.Equal(9f, SpawnInterval());
        foreach (string boost in new[] { "Tips", "Popularity", "Patience" })
            Buy("HUD/BoostWindow/" + boost + "Boost");
        Assert.Equal(2f, SpawnInterval());
        // Four seconds give the 2 s interval room for a second guest.
        Run("click HUD/PlayButton", "wait 4");

        // A second guest came within the two seconds, and waits half as long again as the 20 s of a mood.
        Assert.Equal(2, GuestQueue.Instance.GuestsInLine.Count);
        GuestController second = GuestQueue.Instance.GuestsOnScene[1].GetComponent<GuestController>();
        Run("wait 3");
        Assert.Equal(GuestController.GuestState.WaitingInQueue, second.CurrentState);
        // The mood bar is sampled 3 s apart while the guest waits. A drop of 3/(20 × 1.5) = 0.1
        // means the mood's 20 s were stretched to 30 s.
        float fill = second.dishWish.Front.fillAmount;
        Run("wait 3");
        Assert.Equal(3f / (20f * 1.5f), fill - second.dishWish.Front.fillAmount, 3);

        // A happy guest's tip of 5 to 24 is tripled.
        UnityEngine.Random.generator = new System.Random(1);
        int drawn = UnityEngine.Random.Range(5, 25);
        UnityEngine.Random.generator = new System.Random(1);
        Assert.Equal(50 + drawn * 3, Gameplay.Instance.GetMoneyForClient(DishWishController.MoodState.Happy, false));
        Assert.Equal(drawn * 3, Gameplay.Instance.Tip);
    }

    [Fact]
    public void EachRoomBoughtOpensTheNextRoomUpToFiveDoorsAndFillsTheNextLevelsBar()
    {
        // 13000 coins pay for five doors and leave 500, so the five doors cost 12500 together.
        StartLevel("Level1", 13000);
        var rooms = ReferenceController.Instance.Rooms;
        Assert.True(rooms[0].enabled);
        // Every room but the first starts disabled and covered by its wood.
        Assert.All(rooms.Skip(1), r => Assert.False(r.enabled));
        Assert.All(rooms.Skip(1), r => Assert.True(r.wood.activeSelf));
        Transform door = GameObject.Find("Shop/DoorItem").transform;
        // The door item stands where the next closed room is, compared on x and y only.
        Assert.Equal((Vector2)rooms[1].transform.position, (Vector2)door.localPosition);

        // Each pass buys a door, opens rooms[level], removes its wood and plays its particles. The
        // door item then moves to the next room, up to the fifth.
        for (int level = 1; level <= 5; level++)
        {
            Buy("Shop/DoorItem");
            Assert.True(rooms[level].enabled);
            Assert.False(rooms[level].wood.activeSelf);
            Assert.True(GameObject.Find("RoomsParticles/" + rooms[level].name));
            if (level < 5) Assert.False(rooms[level + 1].enabled);
            if (level < 5) Assert.Equal((Vector2)rooms[level + 1].transform.position, (Vector2)door.localPosition);
            Assert.Equal(level, Information.Load<Level>("Level1").CheckItemLevel(ItemController.ItemType.Door));
        }
        // After the fifth door the item is gone, and the saved count of 5 keeps it gone after the
        // restart.
        Assert.False(GameObject.Find("Shop/DoorItem"));
        Assert.Equal(500, UserSettings.Instance.Money);
        Assert.Equal("500", TextOf("HUD/LblMoney"));
        Assert.Equal(5, PlayerPrefs.GetInt("Level1Doors"));
        Assert.Equal(1, Count("FirstRoom"));
        Restart("Level1");
        Assert.False(GameObject.Find("Shop/DoorItem"));

        // The record itself stops at five doors.
        Level record = Information.Load<Level>("Level1");
        record.BuyItem(ItemController.ItemType.Door);
        Assert.Equal(5, record.Door);

        // Five doors and no table are five of the seven steps the next level waits for.
        Run("click HUD/HomeButton", "click PauseGameWindowCanvas/Exit", "wait 1");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        // Five of seven steps fill Level2's bar in the main menu to 5/7 ≈ 0.714.
        Assert.Equal(5f / 7f, GameObject.Find("Level2/FillRate").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void ShortMoneyOpensTheNotEnoughCashDialogWhoseMoreMoneySellsAsInTheMenu()
    {
        // 400 coins are short for both the pot and the door. Each attempt closes the store and
        // opens the not-enough-cash dialog instead.
        StartLevel("Level1", 400);
        foreach (string item in new[] { "Shop/PotItem", "Shop/DoorItem" })
        {
            Buy(item);
            Assert.False(GameObject.Find(Store));
            Assert.True(GameObject.Find("DialogNotEnoughCash"));
            Run("click DialogNotEnoughCash/Close");
        }
        // Nothing was spent or saved: no Level1 record exists, the pot is unbought and the second
        // room stays shut.
        Assert.Equal(400, UserSettings.Instance.Money);
        Assert.False(Information.HasInformation("Level1"));
        Assert.False(GameObject.Find("Pot"));
        Assert.True(GameObject.Find("Shop/PotItem"));
        Assert.False(ReferenceController.Instance.Rooms[1].enabled);

        Run("click Shop/PotItem", "click Upgrades/Yes", "click DialogNotEnoughCash/MoreMoney");
        Assert.False(GameObject.Find("DialogNotEnoughCash"));
        // MoreMoney replaces the dialog with the purchase window.
        Assert.True(GameObject.Find("NotEnoughCashCanvas/Window"));
        // Its products sell as in the menu: the store answers unpaid, a coin item takes its coins.
        Run("click Window/Tier10k", "click MicropaymentsConfirmation/Yes");
        Assert.Equal(400, UserSettings.Instance.Money);
        // 45000 is exactly the prize item's price here, so buying it leaves 0.
        UserSettings.Instance.Money = 45000;
        Run("click Window/Prize", "click MicropaymentsConfirmation/Yes");
        Assert.True(UserSettings.Instance.AllPrizes);
        Assert.Equal(0, UserSettings.Instance.Money);
    }

    [Fact]
    public void DecorationsAndTablesTurnSolidAddTheirEffectsAndTheUnboughtOnesHideAtTheStart()
    {
        // 4400 coins pay exactly for the five items bought below.
        StartLevel("Level1", 4400);
        MeshRenderer picture = GameObject.Find("Picture").GetComponent<MeshRenderer>();
        MeshRenderer table = GameObject.Find("Table1/Mesh").GetComponent<MeshRenderer>();
        // Unbought items show see-through materials, and the table sits on layer 12 until it is
        // bought.
        Assert.Equal("entourageAlpha", picture.material.name);
        Assert.Equal("stoly_alpha", table.material.name);
        Assert.Equal(12, table.gameObject.layer);

        foreach (string item in new[] { "Picture", "Other", "NextToDoor", "BigItem", "Table1" })
            Buy("Shop/" + item + "Item");
        Assert.Equal(0, UserSettings.Instance.Money);
        Assert.Equal("entourage", picture.material.name);
        Assert.Equal("stoly", table.material.name);
        Assert.Equal(0, table.gameObject.layer);
        // The spawn interval ends at 9 × 0.95 × 0.95 ≈ 8.1225, two 5% cuts from these purchases,
        // compared to four decimals.
        Assert.Equal(2f, Gameplay.Instance.EnabledPatienceItems);
        Assert.Equal(9f * 0.95f * 0.95f, SpawnInterval(), 4);
        Assert.Equal(1, Count("FirstTable"));

        // Starting the round hides unbought items such as Table2 and removes the outline system
        // and HUD outline. It also leaves PotOld on layer 0.
        Run("click HUD/PlayButton");
        Assert.True(GameObject.Find("Picture"));
        Assert.True(GameObject.Find("Table1"));
        Assert.False(GameObject.Find("Table2"));
        Assert.False(GameObject.Find("OutlineSystem"));
        Assert.False(GameObject.Find("HUD/Outline"));
        Assert.Equal(0, GameObject.Find("PotOld").layer);
    }

    [Fact]
    public void HoveringAnUnboughtItemOutlinesItInGreenUntilThePointerLeaves()
    {
        StartLevel("Level1", 1000);
        Item item = GameObject.Find("Shop/PictureItem").GetComponent<Item>();
        GameObject picture = GameObject.Find("Picture");
        OutlineSystem outline = GameObject.Find("OutlineSystem").GetComponent<OutlineSystem>();

        // Hovering an unbought item colours the outline green and sets the outline mask to the
        // picture's layer bit, 1 << layer.
        item.OnPointerEnter(new PointerEventData());
        Assert.Equal(Color.green, outline.outlineColor);
        Assert.Equal(1 << picture.layer, outline.outlineLayer);
        // On leaving, the colour returns to white, but the picture stays on layer 12, which the
        // mask still covers.
        item.OnPointerExit(new PointerEventData());
        Assert.Equal(Color.white, outline.outlineColor);
        Assert.Equal(12, picture.layer);
        Assert.NotEqual(0, outline.outlineLayer & 1 << picture.layer);

        // The open confirmation keeps the item outlined; "No" lets it go.
        Run("click Shop/PictureItem");
        // While the confirmation is open the picture sits on layer 13, and No brings it back to
        // 12.
        Assert.Equal(13, picture.layer);
        Run("click Upgrades/No");
        Assert.False(GameObject.Find(Store));
        Assert.Equal(12, picture.layer);

        // While the spells window is open the shop's items don't open the confirmation.
        Run("click HUD/SpellsButton", "click Shop/PictureItem");
        Assert.False(GameObject.Find(Store));
        Run("click SpellsWindow/Close");

        // A bought item is no longer outlined.
        Buy("Shop/PictureItem");
        item.OnPointerEnter(new PointerEventData());
        // After the purchase a hover leaves the picture on layer 0.
        Assert.Equal(0, picture.layer);
    }
}
