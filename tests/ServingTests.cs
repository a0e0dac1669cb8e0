/*
 * Walks single guests through restaurant and hotel rounds, with every random draw fixed by
 * FixedRandom so each guest's wishes, moods and tips come out the same each run. Play starts a
 * level with a chosen draw fraction, buys doors if asked, and clicks Play. SeatAtTable0,
 * OrderAndFetch and ServeAndEat chain the clicks of one order: seat, bubble, kitchen dish, then
 * bubble again. Chance changes the fraction mid-test to steer the next draws, and the tests read
 * money, tips, sounds, sprites and achievement counts after each step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServingTests : GameTest
{
    /// <summary>Makes every Random.Range land at the same fraction of its range, whatever else draws from it.</summary>
    private class FixedRandom : System.Random
    {
        /// <summary>
        /// The same fraction is used for every draw; 0 always gives the low end of a range.
        /// </summary>
        private readonly double fraction;

        public FixedRandom(double fraction)
        {
            this.fraction = fraction;
        }

        /// <summary>
        /// For example, Next(5, 25) at 0.99 gives 5 + (int)(20 * 0.99) = 5 + 19 = 24, the highest
        /// value below maxValue; at 0 it gives 5.
        /// </summary>
        public override int Next(int minValue, int maxValue) => minValue + (int)((maxValue - minValue) * fraction);

        public override double NextDouble() => fraction;
    }

    /// <summary>
    /// Replaces the generator mid-round, so only draws made after the call use the new fraction.
    /// </summary>
    private static void Chance(double fraction) => UnityEngine.Random.generator = new FixedRandom(fraction);

    /// <summary>Starts a level after the tutorials, with its doors bought, and opens the round. The first guest comes
    /// at once and makes its wish with the given chance; with chance 0 every later pick is that same guest, so no
    /// other guest comes.</summary>
    private static void Play(string scene, double chance, int doors = 0)
    {
        StartLevel(scene, random: new FixedRandom(chance), prefs: () =>
        {
            if (doors == 0) return;
            // The level's saved state gets one BuyItem per door and is stored under the scene name
            // through Information.Update.
            var level = new Level(scene);
            for (int i = 0; i < doors; i++) level.BuyItem(ItemController.ItemType.Door);
            Information.Update(scene, level);
        });
        Run("click HUD/PlayButton");
    }

    /// <summary>
    /// Clicks the guest's bubble by its scene path and fails the test if the click does not land.
    /// </summary>
    private static void ClickBubble(GuestController guest) => Assert.True(Player.Click(Player.PathOf(guest.dishWish.transform)));

    /// <summary>
    /// Gives the name of the clip the source played last, or null if there is none.
    /// </summary>
    private static string LastSound(GameObject source) => source.GetComponent<AudioSource>().lastPlayed?.name;

    private static string Sprite(Image image) => image.sprite.name;

    /// <summary>A click on Table0 seats the guest who waits first for a meal; it walks to its stool.</summary>
    private static GuestController SeatAtTable0(Func<GuestController, bool> which = null)
    {
        GuestController guest = null;
        // Keeps searching until a waiting meal guest exists and, when a filter is given, matches
        // it; the assignment inside the lambda leaves that guest in guest for the click.
        Until(() => (guest = GuestQueue.Instance.GuestsInLine.ConvertAll(g => g.GetComponent<GuestController>()).Find(g =>
            g.CurrentState == GuestController.GuestState.WaitingInQueue && g.TypeOfDish != DishWishController.DishType.Sen)) != null
            && (which == null || which(guest)));
        Run("click Table0");
        // Returns only once the guest is in Seating, so later bubble clicks find it at its stool.
        Until(() => guest.CurrentState == GuestController.GuestState.Seating);
        return guest;
    }

    /// <summary>The bubble takes the order, Franek cooks it, a click on the dish sends Quasimodo for it.</summary>
    private static void OrderAndFetch(GuestController guest)
    {
        ClickBubble(guest);
        Assert.Equal(GuestController.GuestState.WaitingForOrder, guest.CurrentState);
        Until(() => GameObject.Find("Kitchen/ReadyOrderInKitchen1/OrderToShow"));
        // The kitchen's first ready order must carry this guest's dish type.
        Assert.Equal(guest.TypeOfDish, FranekController.Instance.OrdersReady[0].Request.TypeOfDish);
        Run("click Kitchen/ReadyOrderInKitchen1/OrderToShow");
        // Clicking the dish sends it to Quasimodo; the wait ends when he holds one ready order.
        Until(() => QuasimodoController.Instance.OrdersReady.Count == 1);
    }

    private static void ServeAndEat(GuestController guest)
    {
        OrderAndFetch(guest);
        // The second bubble click hands the dish over.
        ClickBubble(guest);
        Until(() => guest.IsEating());
    }

    [Fact]
    public void ARestaurantGuestIsSeatedServedAndPaysAndTheDirtyTableGoesToTheTrash()
    {
        // Chance 0 keeps the first guest the only one and gives it the lowest draws, such as the
        // tip of 5.
        Play("Level1", 0);
        GuestController guest = SeatAtTable0();
        Stool stool = GameObject.Find("Table0").GetComponent<TableController>().Stools[0];
        Assert.Equal(guest.gameObject, stool.Guest);
        Assert.False(stool.Free);

        ServeAndEat(guest);
        // Serving shows the stool's Diner object, counts GiveXDiners once and plays the chewing
        // clip.
        Assert.True(stool.Diner.activeSelf);
        Assert.Equal(1, Count("GiveXDiners"));
        Assert.True(guest.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("przezuwanie", guest.GetComponent<AudioSource>().clip.name);

        // Eating ends with the Animator's state; the guest wants to pay, and the bubble says so.
        Until(guest.WantGuestPay, 10);
        Assert.Equal("StatusWantToPay", Sprite(guest.dishWish.transform.Find("Bubble/Dish").GetComponent<Image>()));
        Assert.True(stool.DirtyDish.activeSelf);
        // A second later the cash sound plays and the guest is still Happy, so it pays 50 plus the
        // lowest tip.
        Run("wait 1");
        Assert.Equal("cash", LastSound(guest.gameObject));
        Assert.Equal(DishWishController.MoodState.Happy, guest.dishWish.CurrentMood);
        ClickBubble(guest);
        Until(() => Gameplay.Instance.Money > 0);
        Assert.Equal("moneyFromGuest", LastSound(GameObject.Find("Quasimodo")));
        // Happy pays 50 and a tip of 5 to 24 (here the least).
        Assert.Equal(55, Gameplay.Instance.Money);
        Assert.Equal(5, Gameplay.Instance.Tip);
        Assert.Equal("55", TextOf("HUD/LblMoney"));
        Assert.Equal(5, Count("CollectXMoneyInTips"));
        Assert.Equal(1, Count("ServeXGuests"));
        Assert.Equal(1, Count("ServeXHumans"));

        // The guest has gone; the stool stays taken under its dirty dish until Quasimodo clears it.
        Until(() => !guest);
        Assert.Null(stool.Guest);
        Assert.False(stool.Free);
        // Clicking Table0 lets Quasimodo lift the dirty dish, which frees the stool; the Trashcan
        // click then empties his hands and counts one ThrowTrashXTimes.
        Run("click Table0");
        Until(() => QuasimodoController.Instance.ItemsToTrash);
        Assert.True(stool.Free);
        Assert.False(stool.DirtyDish.activeSelf);
        Run("click Trashcan");
        Until(() => !QuasimodoController.Instance.ItemsToTrash);
        Assert.Equal("itemsToTrash", LastSound(GameObject.Find("Quasimodo")));
        Assert.Equal(1, Count("ThrowTrashXTimes"));
    }

    [Fact]
    public void AGuestWhoWantsADrinkAfterTheMealGetsItFromTheDrinkPlaceAndPays()
    {
        Play("Level1", 0);
        GuestController guest = SeatAtTable0();
        ServeAndEat(guest);
        // A wanted guest who has eaten wants a drink on a draw above 150 of 300, else pays.
        Chance(0.99);
        // Chance goes back to 0 once eating ends, so the draws after the drink wish stay low.
        Until(() => !guest.IsEating(), 10);
        Chance(0);
        Assert.Equal(GuestController.GuestState.Seating, guest.CurrentState);
        Assert.Equal(DishWishController.DishType.DrinkJuice, guest.TypeOfDish);
        Assert.Equal("DrinkJuice", Sprite(guest.dishWish.transform.Find("Bubble/Dish").GetComponent<Image>()));

        ClickBubble(guest);
        Assert.Equal(GuestController.GuestState.WaitingForOrder, guest.CurrentState);
        DrinkHUDController drinks = UnityEngine.Object.FindObjectOfType<DrinkHUDController>();
        // While the juice is on order the drink place reports it can't prepare this order again;
        // once Quasimodo holds it, CanOrderBeTaken is true.
        Assert.False(drinks.CanBeCookAgain(guest.Order));
        Until(() => GameObject.Find("HUD/Drinks/LeftDrinkPlace/Drink(Clone)"));
        Assert.Equal("DrinkJuice", Sprite(GameObject.Find("HUD/Drinks/LeftDrinkPlace/Drink(Clone)").GetComponent<Image>()));
        Run("click HUD/Drinks/LeftDrinkPlace/Drink(Clone)");
        Until(() => QuasimodoController.Instance.OrdersReady.Count == 1);
        Assert.False(GameObject.Find("HUD/Drinks/LeftDrinkPlace/Drink(Clone)"));
        Assert.True(QuasimodoController.Instance.Kubek.activeSelf);
        Assert.True(drinks.CanOrderBeTaken());

        ClickBubble(guest);
        Animator model = guest.GetComponentInChildren<Animator>();
        Until(() => model.CurrentStateName == "Drinking");
        // Drinking shows the guest's Cup equipment and, once the guest wants to pay, leaves a
        // DirtyCup on stool 0; paying gives 55 and counts a second diner.
        Assert.True(guest.Equipment.Find(i => i.Item == ItemDescription.ItemType.Cup).GameObj.activeSelf);
        Until(guest.WantGuestPay, 6);
        Stool stool = guest.Table.Stools[0];
        Assert.True(stool.DirtyCup.activeSelf);
        ClickBubble(guest);
        Until(() => Gameplay.Instance.Money > 0);
        Assert.Equal(55, Gameplay.Instance.Money);
        Assert.Equal(2, Count("GiveXDiners"));
    }

    [Fact]
    public void AHotelGuestRentsARoomUpstairsSleepsAfterTheBagComesPaysAndLeavesJunkForTheTrash()
    {
        // The first guest draws its wish at 0.99 and is then looked for as the one that needs a
        // room; Chance(0) right after keeps later draws low. Three doors are bought for the level.
        Play("Level1", 0.99, doors: 3);
        Chance(0);
        GuestController guest = null;
        Until(() => (guest = GuestQueue.Instance.GetGuestWhichNeedRoom()) != null);
        Run("click Rooms/Room201");
        RoomController room = GameObject.Find("Rooms/Room201").GetComponent<RoomController>();
        Assert.False(room.IsFree);
        // Renting waits for the bag: the room is taken, RentRoomXTimes counts one, the HUD bag
        // shows 201, and the guest's mesh hides while it waits.
        Assert.Equal(RoomController.GuestRoomStatus.WaitingForBaggage, room.CurrentStatus);
        Assert.Equal(1, Count("RentRoomXTimes"));
        Assert.Equal("201", TextOf("HUD/Baggage/RoomNumber"));
        Until(() => guest.CurrentState == GuestController.GuestState.WaitingForBaggage);
        Assert.False(guest.transform.Find("Model/Mesh").gameObject.activeSelf);

        Run("click HUD/Baggage");
        Until(() => QuasimodoController.Instance.HasBaggage);
        Assert.False(GameObject.Find("HUD/Baggage"));
        Assert.Equal("201", TextOf("QuasimodoIcons/BaggageRoomNumber/Number"));
        // On the way up the stairs' trigger slows Quasimodo, whose layer is the project's Quasimodo layer.
        QuasimodoMovement walk = QuasimodoController.Instance.GetComponent<QuasimodoMovement>();
        Run("click Rooms/Room201");
        // The stairs drop the walking speed to 0.7, and it is back at 1 by the time the bag is in
        // and the guest sleeps.
        Until(() => walk.speed < 1f);
        Assert.Equal(0.7f, walk.speed);
        Until(() => guest.isSleeping);
        Assert.Equal(1f, walk.speed);
        Assert.Equal("click", LastSound(GameObject.Find("Gameplay")));
        Assert.False(QuasimodoController.Instance.HasBaggage);
        Assert.Equal("StatusSleeping", Sprite(guest.dishWish.transform.Find("Bubble/Dish").GetComponent<Image>()));

        Until(() => guest.CurrentState == GuestController.GuestState.WantToPayForRoom, 20);
        Assert.Equal(RoomController.GuestRoomStatus.WantToPay, room.CurrentStatus);
        Run("click Rooms/Room201");
        Until(() => room.HasJunk);
        // Collecting the rent adds 50 to Hotel and brings Money to 55. The junk left behind keeps
        // the room in CleanUp and not free.
        Assert.Equal(50, Gameplay.Instance.Hotel);
        Assert.Equal(55, Gameplay.Instance.Money);
        Assert.Equal(RoomController.GuestRoomStatus.CleanUp, room.CurrentStatus);
        Assert.False(room.IsFree);

        Run("click Rooms/Room201");
        Until(() => QuasimodoController.Instance.ItemsToTrash);
        Assert.True(room.IsFree);
        Assert.False(room.HasJunk);
        // Quasimodo turned to look into the room; from its door the way to the trash leads straight to the stairs.
        Run("click Trashcan");
        // For two seconds his z must stay at or below 8.5 on the way to the trash.
        Assert.False(WaitUntil(() => QuasimodoController.Instance.transform.position.z > 8.5f, 2));
        Until(() => !QuasimodoController.Instance.ItemsToTrash);
        Assert.Equal(1, Count("ThrowTrashXTimes"));
        Until(() => !guest);
    }

    [Fact]
    public void ALunaticServedADishWithGarlicIsScaredAwayByTheBatAndPaysNothing()
    {
        // Half-way draws: the first guest a human who wants a meal, the next one the day's lunatic.
        Play("Level2", 0.5);
        SeatAtTable0();
        // The second SeatAtTable0 waits for the lunatic in particular, after the first call has
        // seated the ordinary guest.
        GuestController lunatic = SeatAtTable0(g => g.IsLunatic());
        OrderAndFetch(lunatic);
        Assert.False(QuasimodoController.Instance.garlic.enabled);

        // The ScaryOrder click adds garlic to the order Quasimodo already carries, and his garlic
        // image turns on with the garlic sprite.
        Run("click HUD/ScaryOrder");
        Until(() => QuasimodoController.Instance.OrdersReady[0].Request.hasGarlic);
        Assert.True(QuasimodoController.Instance.garlic.enabled);
        Assert.Equal("garlic", Sprite(QuasimodoController.Instance.garlic));

        ClickBubble(lunatic);
        Animator model = lunatic.GetComponentInChildren<Animator>();
        Until(() => model.CurrentStateName == "Scared");
        // Serving the garlic dish scares the lunatic: the order is used up, the table's bat
        // appears, and only the lunatic and unwanted-guest counters go up.
        Assert.Empty(QuasimodoController.Instance.OrdersReady);
        Assert.True(lunatic.dishWish.transform.parent.Find("scary").GetComponent<Image>().enabled);
        GameObject bat = lunatic.Table.batToScare;
        Assert.True(bat.activeSelf);
        Assert.Equal("scary", LastSound(lunatic.gameObject));
        Assert.Equal(1, Count("ScaryLunaticsXTimes"));
        Assert.Equal(1, Count("ExpelXUnwantedGuests"));
        Assert.Equal(0, Count("ScaryVampiresXTimes"));
        // The bat's own sound follows about a second later.
        Run("wait 1.1");
        Assert.Equal("batScary", LastSound(bat));

        Until(() => lunatic.CurrentState == GuestController.GuestState.Walking, 3);
        Until(() => !lunatic);
        Until(() => !bat.activeSelf, 5);
        // The lunatic walks off and the bat hides within five seconds, with no money earned and no
        // ServeXGuests counted.
        Assert.Equal(0, Gameplay.Instance.Money);
        Assert.Equal(0, Count("ServeXGuests"));
    }

    [Fact]
    public void PatienceFallsOneMoodABubbleAndAGuestWhoWaitedUntilAngryPaysTheNeutralRateWithoutTip()
    {
        Play("Level1", 0);
        GuestController guest = SeatAtTable0();
        ServeAndEat(guest);
        Until(guest.WantGuestPay, 10);
        Image front = guest.dishWish.Front;
        Assert.Equal("FrontHappy", Sprite(front));

        // Each mood lasts the bubble's time (GameSettings.timeforOneStatusBuble) down to a tenth of the bar.
        float start = Time.time;
        Until(() => guest.dishWish.CurrentMood == DishWishController.MoodState.Neutral, 20);
        // The first mood change comes 17.5 to 18.5 seconds after the guest starts wanting to pay.
        Assert.InRange(Time.time - start, 17.5f, 18.5f);
        Assert.Equal("FrontNeutral", Sprite(front));
        Until(() => guest.dishWish.CurrentMood == DishWishController.MoodState.Angry, 20);
        Assert.Equal("FrontAngry", Sprite(front));
        Assert.Equal("BackAngry", Sprite(guest.dishWish.Background));

        ClickBubble(guest);
        Until(() => Gameplay.Instance.Money > 0);
        // Paid while Angry, the guest gives 25 and no tip, and its mood then reads Neutral.
        Assert.Equal(25, Gameplay.Instance.Money);
        Assert.Equal(0, Gameplay.Instance.Tip);
        Assert.Equal(DishWishController.MoodState.Neutral, guest.dishWish.CurrentMood);
    }

    [Fact]
    public void AGuestWhoseBagNeverComesLeavesAngryAndFreesTheRoom()
    {
        Play("Level1", 0.99);
        Chance(0);
        GuestController guest = null;
        Until(() => (guest = GuestQueue.Instance.GetGuestWhichNeedRoom()) != null);
        // This is a room guest again, now in Room101, but its bag is never fetched.
        Run("click Rooms/Room101");
        RoomController room = GameObject.Find("Rooms/Room101").GetComponent<RoomController>();
        Until(() => guest.CurrentState == GuestController.GuestState.WaitingForBaggage);

        // Within 60 seconds of waiting the guest turns Angry and walks off. Its room returns to
        // FreeRoom, the bag list and HUD bag are gone, and its mesh shows again.
        Until(() => guest.CurrentState == GuestController.GuestState.Walking, 60);
        Assert.Equal(DishWishController.MoodState.Angry, guest.dishWish.CurrentMood);
        Assert.True(room.IsFree);
        Assert.Equal(RoomController.GuestRoomStatus.FreeRoom, room.CurrentStatus);
        Assert.Empty(BaggageController.Instance.baggages);
        Assert.False(GameObject.Find("HUD/Baggage"));
        Assert.True(guest.transform.Find("Model/Mesh").gameObject.activeSelf);
        Until(() => !guest);
        Assert.Equal(0, Gameplay.Instance.Money);
    }

    [Fact]
    public void AnEmptyHandedTripToTheTrashOrTheGarlicChestPlaysTheWrongSound()
    {
        Play("Level1", 0);
        GameObject gameplay = GameObject.Find("Gameplay");
        // The ScaryOrder click with empty hands ends in the wrong sound within 20 seconds.
        Run("click HUD/ScaryOrder", "wait 20");
        Assert.Equal("wrong", LastSound(gameplay));
        Run("click Trashcan");
        // The Trashcan click plays click at once; eight seconds later, arriving with nothing, the
        // wrong sound plays and nothing counts as thrown.
        Assert.Equal("click", LastSound(gameplay));
        Run("wait 8");
        Assert.Equal("wrong", LastSound(gameplay));
        Assert.Equal(0, Count("ThrowTrashXTimes"));
    }
}
