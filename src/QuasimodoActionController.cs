/*
 * Carries out Quasimodo's action when he stops somewhere: WillStop switches on the place reached.
 * At the counter he picks up orders or drinks; at tables he serves, collects payment and takes
 * dirty dishes; at the trash he empties his hands; and he carries baggage to rooms and takes junk
 * from them. Other scripts first set the pending targets through SetReadyOrder, SetStoolIdx and
 * SetTableToClean, which WillStop later uses. What Quasimodo holds lives on the
 * QuasimodoController singleton (OrdersReady, HasBaggage, ItemsToTrash), many refused actions
 * raise the static onWrongClick event, and tutorial checks gate or advance several steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
///     This class is responsible for Quasimodo actions.
/// </summary>
public class QuasimodoActionController : MonoBehaviour
{
    public delegate void wrongDecision();

    #region Variables

    private int stoolIdxToPayment;

    /// <summary>
    /// Cached from ReferenceController in Start; the food TakeOrders only takes an order while at
    /// least one of these two objects is active.
    /// </summary>
    private GameObject readyOrderInKitchen1;

    private GameObject readyOrderInKitchen2;
    private ReferenceController referenceController;
    private QuasimodoController quasimodo;

    private QuasimodoMovement quasimodoMovement;
    private TableController tableToClean;

    /// <summary>
    /// Pending kitchen order for the next Countertop stop; ResetReadyOrder clears it after a
    /// non-drink order is served.
    /// </summary>
    private ReadyOrderController readyOrderController;
    /// <summary>
    /// Pending drink for the next Countertop stop; ResetReadyOrder clears it after a drink order is
    /// served.
    /// </summary>
    private Drink readyDrinkToTake;

    /// <summary>
    /// Found in Awake; a ScaryOrder must exist in the scene for the ScaryDishChest stop to work.
    /// </summary>
    private ScaryOrder scaryOrder;

    #endregion

    #region Events

    /// <summary>
    /// Static, so it is shared by all instances; each raise checks for null because an event with
    /// no subscribers is null.
    /// </summary>
    public static event wrongDecision onWrongClick;

    #endregion

    #region Unity TriggerFunctions

    private void Awake()
    {
        scaryOrder = FindObjectOfType<ScaryOrder>();
    }

    /// <summary>
    /// The component and kitchen references are filled here, so WillStop, Payments and TakeOrders
    /// need Start to have run first.
    /// </summary>
    private void Start()
    {
        quasimodoMovement = GetComponent<QuasimodoMovement>();
        quasimodo = GetComponent<QuasimodoController>();
        referenceController = ReferenceController.Instance;
        readyOrderInKitchen1 = referenceController.ReadyOrderInKitchen1;
        readyOrderInKitchen2 = referenceController.ReadyOrderInKitchen2;
    }

    #endregion

    #region Get set functions
    /// <summary>
    /// The two overloads fill separate slots, so a food order and a drink can be pending at the
    /// same time, and both are tried at the next Countertop stop.
    /// </summary>
    public void SetReadyOrder(ReadyOrderController readyOrder)
    {
        readyOrderController = readyOrder;
    }

    public void SetReadyOrder(Drink readyOrder)
    {
        readyDrinkToTake = readyOrder;
    }

    public void SetStoolIdx(int stoolId)
    {
        stoolIdxToPayment = stoolId;
    }

    public void SetTableToClean(TableController table)
    {
        tableToClean = table;
    }

    #endregion

    #region Unwanted guests - scary food

    /// <summary>
    /// True only for an Unwanted guest while Quasimodo holds a ScaryDish or any order with garlic.
    /// </summary>
    private bool HasQuasimodoScaryDish(GuestController guestController)
    {
        return guestController.GuestType.Equals(GuestController.GuestTypes.Unwanted) &&
               (QuasimodoController.Instance.OrdersReady.Exists(x => x.Request.TypeOfDish.Equals(DishWishController.DishType.ScaryDish)) ||
                QuasimodoController.Instance.OrdersReady.Exists(x => x.Request.hasGarlic)
               );
    }

    private bool HasQuasimodoCorrectOrder(GuestController guestController)
    {
        return QuasimodoController.Instance.OrdersReady.Exists(x => x.Request.TypeOfDish == guestController.TypeOfDish);
    }

    private bool IsScaryDish(Order order)
    {
        return order.Request.TypeOfDish.Equals(DishWishController.DishType.ScaryDish) || order.Request.hasGarlic;
    }

    /// <summary>
    /// Needs the guest to be Unwanted with a scary or garlic order held, plus either a held order
    /// matching the guest's dish type or a Human guest. For a non-Human Unwanted guest holding only
    /// a garlic dish of another type this gives false, and GiveOrderToGuest moves on to the
    /// normal-order check.
    /// </summary>
    private bool QuasiHaveScaryDishAndGuestIsUnwanted(GuestController guestController)
    {
        return HasQuasimodoScaryDish(guestController) && (HasQuasimodoCorrectOrder(guestController) || guestController.GuestRace.Equals(GuestController.GuestRaces.Human));

    }
    #endregion

    /// <summary>
    /// An empty stool never qualifies.
    /// </summary>
    private bool CanGuestTakeDishOnStool(Stool stool)
    {
        if (stool.Guest != null)
        {
            var guest = stool.Guest.GetComponent<GuestController>();
            return IsCorrectGuest(guest) && GuestIsInCorrectState(guest);
        }

        return false;
    }

    /// <summary>
    /// Accepts a guest waiting for an order who is not already eating, or an Unwanted guest who is
    /// still in the Seating state.
    /// </summary>
    private bool GuestIsInCorrectState(GuestController guest)
    {
        var wantToTakeDish = (guest.CurrentState.Equals(GuestController.GuestState.WaitingForOrder) && !guest.IsEating()) || 
            (guest.CurrentState.Equals(GuestController.GuestState.Seating) && guest.GuestType.Equals(GuestController.GuestTypes.Unwanted));
        Debug.Log(String.Format("Guest {0} is in correct state: {1}", guest, wantToTakeDish));
        return wantToTakeDish;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this reads: either no guest is chosen and this
    /// guest's dish equals the first held order's dish, or a guest is chosen and it is this one. It
    /// indexes OrdersReady[0], so at least one held order is required, which GiveOrderToGuest
    /// checks before calling.
    /// </summary>
    private bool IsCorrectGuest(GuestController guest)
    {
        var isCorrect = QuasimodoController.Instance.guestToTakeOrderFromQuasi == null && guest.Order.TypeOfDish.Equals(QuasimodoController.Instance.OrdersReady[0].Request.TypeOfDish) || (QuasimodoController.Instance.guestToTakeOrderFromQuasi != null && guest.Equals(QuasimodoController.Instance.guestToTakeOrderFromQuasi));
        Debug.Log(String.Format("Guest {0} is correct: {1}, jaki jest klikniety: {2}, czy ma poprawne danie: {3}", guest, isCorrect, QuasimodoController.Instance.guestToTakeOrderFromQuasi, 
            guest.Order.TypeOfDish.Equals(QuasimodoController.Instance.OrdersReady[0].Request.TypeOfDish)));

        return isCorrect;
    }

    /// <summary>
    /// Runs the action for the place reached, then always calls quasimodoMovement.AfterStop() after
    /// the switch.
    /// </summary>
    public void WillStop(QuasimodoMovement.DestinationPlace destinationPlace)
    {
        Debug.Log(">>>QUASIMODO WILL STOP");

        // Stays false unless serving is allowed and GiveOrderToGuest succeeds; only a successful
        // serve counts toward GiveXDiners.
        var QuasiGiveOrderToGuest = false;
        switch (destinationPlace)
        {
            case QuasimodoMovement.DestinationPlace.ScaryDishChest:
                scaryOrder.ChangeOrderToScaryDish();
                break;

            // Each pending slot is tried separately, and each TakeOrders call applies its own
            // acceptance rule and may raise its own wrong click.
            case QuasimodoMovement.DestinationPlace.Countertop:
                if (readyOrderController != null) TakeOrders(readyOrderController);
                if (readyDrinkToTake) TakeOrders(readyDrinkToTake);
                break;

            case QuasimodoMovement.DestinationPlace.Table:
                // Serving is allowed when no tutorial runs, or when the tutorial is at one of the
                // three serving steps; payment and dish collection below run in either case.
                if (IsTutorialOnCorrectStateOrIsInactive(TutorialPlayController.TutorialState.GoToLunaticWithScaryDish) || IsTutorialOnCorrectStateOrIsInactive(TutorialPlayController.TutorialState.GoToTableWithOrder) || IsTutorialOnCorrectStateOrIsInactive(TutorialPlayController.TutorialState.GoToVampireWithOrder))
                {
                    QuasiGiveOrderToGuest = GiveOrderToGuest(QuasiGiveOrderToGuest);
                }
                if(QuasiGiveOrderToGuest) AchievementsController.Instance.AddAchievementOccurence("GiveXDiners");
                Debug.Log("Czy QUASI DAL JESC? " + QuasiGiveOrderToGuest);
                // Payments collects from each paying guest at the table under the current marker,
                // and from a room whose entry maps to this marker.
                Payments(stoolIdxToPayment);
                TakeDishes();
                break;

            case QuasimodoMovement.DestinationPlace.Trash:
                DropDishes();
                break;

            case QuasimodoMovement.DestinationPlace.Baggage:
                TakeBaggage();
                break;

            case QuasimodoMovement.DestinationPlace.Room:
                quasimodoMovement.LookAtRoom();
                if (QuasimodoController.Instance.HasBaggage) LeaveBaggage();
                // Junk is taken only with empty hands, from the first room in the queue. Any other
                // room stop without a bag counts as a wrong click; a bag stop is judged by LeaveBaggage.
                else if (quasimodoMovement.roomsToCheck.Count > 0 && quasimodoMovement.roomsToCheck[0].HasJunk && !QuasimodoController.Instance.HasOrderInHand && !QuasimodoController.Instance.HasBaggage)
                {
                    TakeJunk();
                    quasimodoMovement.roomsToCheck[0].SetFree();
                }
                else
                {
                    if (onWrongClick != null)
                    {
                        onWrongClick();
                    }
                }

                // The front room of roomsToCheck is removed on every room stop, whether or not the
                // action succeeded, so the next room stop checks the next queued room.
                if (quasimodoMovement.roomsToCheck.Count > 0) quasimodoMovement.roomsToCheck.Remove(quasimodoMovement.roomsToCheck[0]);
                // Lets a room stop also collect a waiting room guest's payment; the room is found
                // from the current marker.
                Payments(0);
                break;
        }

        quasimodoMovement.AfterStop();
    }

    /// <summary>
    /// Advances any active tutorial before checking, so the tutorial moves on even when the pickup
    /// is refused. A pickup is accepted only with no baggage, no trash and an OrdersReady.Count
    /// other than 1; holding exactly one order means refusal and onWrongClick. If accepted while
    /// neither kitchen slot is active, nothing happens and no wrong click fires.
    /// </summary>
    public void TakeOrders(ReadyOrderController readyOrderController)
    {
        IfTutorialIsActiveChangeState();

        if (!QuasimodoController.Instance.HasBaggage && !QuasimodoController.Instance.ItemsToTrash && QuasimodoController.Instance.OrdersReady.Count != 1)
        {
            if (readyOrderInKitchen1.activeSelf || readyOrderInKitchen2.activeSelf)
            {
                Debug.Log($"{this.readyOrderController}TO U QUASIEGO");
                // FranekController hands over the order for this ready-order slot, and it is added
                // to Quasimodo's held orders.
                var order = FranekController.Instance.GetReadyOrder(readyOrderController);
                QuasimodoController.Instance.AddReadyOrder(order);
            }
        }
        else
        {
            if (onWrongClick != null)
            {
                onWrongClick();
            }
        }
    }

    /// <summary>
    /// Uses the same acceptance rule as the food overload, but with no tutorial step and no kitchen
    /// check; the order comes from the readyDrinkToTake field set by SetReadyOrder(Drink).
    /// </summary>
    public void TakeOrders(Drink readyDrink)
    {
        if (!QuasimodoController.Instance.HasBaggage && !QuasimodoController.Instance.ItemsToTrash && QuasimodoController.Instance.OrdersReady.Count != 1)
        {
            var order = readyDrinkToTake.GetOrder();
            QuasimodoController.Instance.AddReadyOrder(order);

        }
        else
        {
            if (onWrongClick != null)
            {
                onWrongClick();
            }
        }
    }

    /// <summary>
    /// Finds the table whose marker equals Quasimodo's current marker and takes the first stool
    /// whose guest passes CanGuestTakeDishOnStool. It tries the scary-dish path before the normal
    /// order. The flag passed in is returned, changed only on success, and the result is false when
    /// no order is held, no table matches or no stool qualifies.
    /// </summary>
    private bool GiveOrderToGuest(bool QuasiGiveOrderToGuest)
    {
        var table = referenceController.Tables.Find(x => x.MarkerPointTableId == quasimodoMovement.GetCurrentMarker());
        Debug.Log(">>>STOL CZY DOBRY " + table);
        if (QuasimodoController.Instance.OrdersReady.Count > 0 && table != null && table.Stools.Exists(x => CanGuestTakeDishOnStool(x)))
        {
            var stool = table.Stools.Find(x => CanGuestTakeDishOnStool(x));

            Debug.Log(String.Format("Stool: {0}, Diner: {1}", stool, stool.Diner));
            // A qualifying stool without a Diner object is skipped, so the flag stays as it was
            // passed in.
            if (stool != null && stool.Diner != null)
            {
                var guest = stool.Guest.GetComponent<GuestController>();
                Debug.Log(String.Format("GuestController: {0}, Has for wanted: {1}", guest, HasQuasimodoCorrectOrder(guest)));
                if (QuasiHaveScaryDishAndGuestIsUnwanted(guest))
                {
                    Debug.Log(">>>STOL: DOBRE JEDZENIE DLA NIECHCIANEGO ");
                    GiveScaryDishTUnwantedGuest(table, guest);
                    QuasiGiveOrderToGuest = true;
                }
                else if (HasQuasimodoCorrectOrder(guest))
                {
                    Debug.Log(">>>STOL: DOBRE JEDZENIE DLA NORMALNEGO ");
                    GiveCorrectOrderToGuest(stool);
                    QuasiGiveOrderToGuest = true;
                }
            }
            return QuasiGiveOrderToGuest;
        }
        return false;
    }

    /// <summary>
    /// Serves the first held order matching the guest's dish type; orders whose type name contains
    /// "Drink" get no plate. The order is removed from Quasimodo, the guest starts eating with the
    /// order's garlic flag, and the pending slot is cleared.
    /// </summary>
    private void GiveCorrectOrderToGuest(Stool stool)
    {
        // Not null here, because GiveOrderToGuest calls this only after HasQuasimodoCorrectOrder
        // found a matching order.
        var order = QuasimodoController.Instance.OrdersReady.Find(x => x.Request.TypeOfDish == stool.Guest.GetComponent<GuestController>().TypeOfDish);
        if (stool.Diner != null)
        {
            if (!order.Request.TypeOfDish.ToString().Contains("Drink"))
            {
                stool.Diner.GetComponent<PlateController>().SetActive(true, order);
            }
            QuasimodoController.Instance.RemoveReadyOrder(order);
            stool.Guest.GetComponent<GuestController>().EatingStart(order.Request.hasGarlic);
            ResetReadyOrder(order);
        }
    }

    /// <summary>
    /// Uses the first held scary or garlic order and clears its pending slot, then calls EatingEnd
    /// and ScarySeatingUnwantedGuest for the guest; a lunatic guest also makes the table show the
    /// bat.
    /// </summary>
    private void GiveScaryDishTUnwantedGuest(TableController table, GuestController guestController)
    {
        var order = QuasimodoController.Instance.OrdersReady.Find(x => IsScaryDish(x));
        QuasimodoController.Instance.RemoveReadyOrder(order);
        ResetReadyOrder(order);
        table.EatingEnd(guestController);
        guestController.ScarySeatingUnwantedGuest();
        if (guestController.IsLunatic()) table.ShowBatToScareLunatic();
    }

    /// <summary>
    /// Drink orders are recognised by "Drink" in the dish type's enum name and free the drink slot;
    /// any other order frees the kitchen slot, so the same pickup is not repeated at the next
    /// Countertop stop.
    /// </summary>
    private void ResetReadyOrder(Order order)
    {
        if (order.Request.TypeOfDish.ToString().Contains("Drink"))
        {
            readyDrinkToTake = null;
        }
        else
        {
            readyOrderController = null;
        }
    }

    public void Payments(int stoolIdx)
    {
        var table = referenceController.Tables.Find(x => x.MarkerPointTableId == quasimodoMovement.GetCurrentMarker());

        if (table != null)
        {
            table.Stools.ForEach(x =>
            {
                // Each stool's guest is asked separately, so several guests at one table can pay
                // in one stop, each playing its own money sound.
                if (x.Guest != null && x.Guest.GetComponent<GuestController>().WantGuestPay())
                {
                    x.Guest.GetComponent<GuestController>().PayForOrder(false);
                    quasimodo.PlayMoneyFromGuest();
                }
            });
        }

        var markerPoint = quasimodoMovement.RoomEntryToRoomMarker();
        var room = referenceController.Rooms.Find(x => x.MarkerPointRoomId == markerPoint);

        // A room pays only in WantToPay status with a guest present; after paying, the guest is
        // shown outside and the room is flagged for cleaning.
        if (
            room != null &&
            room.CurrentStatus == RoomController.GuestRoomStatus.WantToPay &&
            room.Guest != null)
        {
            quasimodo.PlayMoneyFromGuest();
            room.Guest.PayForOrder(true);
            room.Guest.ShowGuestOutsideTheRoom();
            room.NeedToCleanUp();
        }
    }

    /// <summary>
    /// Requires empty hands: holding an order or baggage raises onWrongClick and returns. The
    /// conditions short-circuit in order, so CleanTable runs only for the chosen table at the
    /// current marker, when the tutorial does not block it and dirty dishes exist.
    /// </summary>
    public void TakeDishes()
    {
        if (QuasimodoController.Instance.HasOrderInHand || QuasimodoController.Instance.HasBaggage)
        {
            if (onWrongClick != null)
            {
                onWrongClick();
            }

            return;
        }

        if (tableToClean != null &&
            tableToClean.MarkerPointTableId.Equals(quasimodoMovement.GetCurrentMarker()) &&
            !IfTutorialIsActiveChangeState(TutorialPlayController.TutorialState.TakeDirtyDish) &&
            tableToClean.HasAnyDirtyDishes() &&
            tableToClean.CleanTable())
        {
            // Clearing tableToClean means later table stops collect nothing until SetTableToClean
            // is called again.
            QuasimodoController.Instance.ItemsToTrash = true;
            tableToClean = null;
        }
    }

    /// <summary>
    /// Counts as a trash throw when carrying trash or any order, otherwise raises onWrongClick, and
    /// in both cases empties Quasimodo's hands.
    /// </summary>
    public void DropDishes()
    {
        var readyOrderCount = QuasimodoController.Instance.OrdersReady.Count;

        if (QuasimodoController.Instance.ItemsToTrash || readyOrderCount > 0)
        {
            AchievementsController.Instance.AddAchievementOccurence("ThrowTrashXTimes");
            quasimodo.PlayItemToTrashSound();
        }
        else
        {
            if (onWrongClick != null)
            {
                onWrongClick();
            }
        }
        QuasimodoController.Instance.ItemsToTrash = false;

        // The count is read before the loop, and removal goes from the last index down, so indices
        // stay valid as the list shrinks; with 2 orders, index 1 is removed and then index 0.
        for (var idx = readyOrderCount - 1; idx >= 0; idx--)
        {
            QuasimodoController.Instance.RemoveReadyOrder(QuasimodoController.Instance.OrdersReady[idx]);
        }
    }

    /// <summary>
    /// Requires empty hands and at least one waiting bag. It shows the delivery room number on
    /// Quasimodo, removes the bag from BaggageController, and shows BagazCzlowiek in day mode or
    /// BagazWampir in night mode.
    /// </summary>
    public void TakeBaggage()
    {
        if (!QuasimodoController.Instance.HasBaggage 
            && !QuasimodoController.Instance.ItemsToTrash 
            && !QuasimodoController.Instance.HasOrderInHand 
            && BaggageController.Instance.baggages.Count > 0)
        {
            IfTutorialIsActiveChangeState();

            QuasimodoController.Instance.BaggageRoomNumber.SetActive(true);
            QuasimodoController.Instance.BaggageRoomNumber.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = BaggageController.roomNumberToDelivery.ToString();
            BaggageController.Instance.RemoveBaggage();
            if (!GameMode.Instance.NightMode)
            {
                QuasimodoController.Instance.BagazCzlowiek.SetActive(true);
            }
            else
            {
                QuasimodoController.Instance.BagazWampir.SetActive(true);
            }
        }
        else
        {
            if (onWrongClick != null)
            {
                onWrongClick();
            }
        }
    }

    /// <summary>
    /// Delivery succeeds only when the first queued room has the target room number and the current
    /// marker's name contains that room's marker id as a substring. Otherwise onWrongClick fires
    /// and the bag stays in hand.
    /// </summary>
    private void LeaveBaggage()
    {
        if (quasimodoMovement.roomsToCheck.Count > 0
            && quasimodoMovement.roomsToCheck[0].RoomNumber == BaggageController.roomNumberToDelivery
            && quasimodoMovement.GetCurrentMarker().ToString().Contains(quasimodoMovement.roomsToCheck[0].MarkerPointRoomId.ToString()))
        {
            QuasimodoController.Instance.BaggageRoomNumber.SetActive(false);
            BaggageController.Instance.ChangeNumber();
            QuasimodoController.Instance.BagazCzlowiek.SetActive(false);
            QuasimodoController.Instance.BagazWampir.SetActive(false);
            quasimodoMovement.roomsToCheck[0].LeaveGuestBaggage();

        }
        else
        {
            if (onWrongClick != null)
            {
                onWrongClick();
            }
        }

    }

    /// <summary>
    /// Clears the carried bag and its room label only when roomNumber is the current delivery
    /// target; any other number changes nothing.
    /// </summary>
    public static void DisableBaggage(int roomNumber)
    {
        if (BaggageController.roomNumberToDelivery == roomNumber)
        {
            BaggageController.Instance.ChangeNumber();
            QuasimodoController.Instance.BaggageRoomNumber.SetActive(false);
            QuasimodoController.Instance.BagazCzlowiek.SetActive(false);
            QuasimodoController.Instance.BagazWampir.SetActive(false);

        }
    }

    /// <summary>
    /// Junk uses the same ItemsToTrash flag as dirty dishes, so the Trash stop gets rid of both.
    /// </summary>
    private void TakeJunk()
    {
        IfTutorialIsActiveChangeState();

        Debug.Log("[QuasimodoMovement] TakeJunk");
        QuasimodoController.Instance.ItemsToTrash = true;
    }

    private void LeaveJunk()
    {
        QuasimodoController.Instance.ItemsToTrash = false;
    }

    /// <summary>
    /// Advances the tutorial one step, whatever step it is on.
    /// </summary>
    private void IfTutorialIsActiveChangeState()
    {
        if (TutorialPlayController.IsActive)
        {
            var controller = FindObjectOfType<TutorialPlayController>();
            controller.ChangeState();
        }
    }

    /// <summary>
    /// Returns true only to block: the tutorial is active but on a different step. On the matching
    /// step it advances the tutorial and returns false, and it also returns false when no tutorial
    /// runs.
    /// </summary>
    private bool IfTutorialIsActiveChangeState(TutorialPlayController.TutorialState state)
    {
        if (TutorialPlayController.IsActive)
        {
            var controller = FindObjectOfType<TutorialPlayController>();
            if (controller.GetTutorialState().Equals(state))
            {
                controller.ChangeState();
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the overload above, this only checks the step and never advances the tutorial.
    /// </summary>
    private bool IsTutorialOnCorrectStateOrIsInactive(TutorialPlayController.TutorialState state)
    {
        if (TutorialPlayController.IsActive)
        {
            var controller = FindObjectOfType<TutorialPlayController>();
            return controller.GetTutorialState().Equals(state);
        }
        return true;
    }
}
