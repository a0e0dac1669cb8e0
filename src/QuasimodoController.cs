/*
 * Holds what the character carries, its pending and ready food orders and a list of room
 * destinations, and passes movement requests to a QuasimodoMovement component on the same object.
 * Orders taken from guests wait in OrdersQueue until GetAllOrders drains them. A finished order
 * enters OrdersReady through AddReadyOrder, which also shows the ready-order icon, the held Danie
 * or Kubek object and the animator's HasDish flag; RemoveReadyOrder undoes these. Start must run
 * before the animation, sound and movement methods, because it fetches the Animator, SFXAudio and
 * QuasimodoMovement components they use. Trigger callbacks drive the stair animations and the hand
 * layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static MarkerPointController;
public class QuasimodoController : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference, set in Awake; the Instance getter falls back to a scene search
    /// if Awake has not run yet.
    /// </summary>
    private static QuasimodoController _Instance;

    public static QuasimodoController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<QuasimodoController>();
            }

            return _Instance;
        }
    }

    public enum AnimationState
    {
        Standing = 0,
        Walking = 1
    }

    public List<Order> OrdersQueue = new List<Order>();
    public List<Order> OrdersReady = new List<Order>();

    public List<MarkerPointController.MarkerPointType> DestinationRoom = new List<MarkerPointController.MarkerPointType>();

    public GameObject BagazCzlowiek;
    public GameObject BagazWampir;
    public GameObject Danie;
    public GameObject Smieci;
    public GameObject Kubek;

    public Image ReadyOrder1;
    public Image ReadyOrder2;
    public Image garlic;

    public GameObject BaggageRoomNumber;
    public GameObject Trash;

    private void Awake()
    {
        // The first instance wins; any later duplicate destroys its whole GameObject, not just
        // this component.
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }


    [SerializeField] private AudioClip itemsToTrashSound;
    [SerializeField] private AudioClip moneyFromGuestSound;
    private SFXAudio audioSource;

    public AnimationState currentAnimation = AnimationState.Standing;


    private GuestController guestToTakeOrder;
    public GuestController guestToTakeOrderFromQuasi { get { return guestToTakeOrder; } set { guestToTakeOrder = value; } }

    private bool _ItemsToTrash = false;

    public bool ItemsToTrash
    {
        get { return _ItemsToTrash; }

        set
        {
            // Smieci and Trash are switched together with the flag, so they stay in step as long
            // as changes go through this setter.
            if (value)
            {
                Smieci.SetActive(true);
                Trash.SetActive(true);
            }
            else
            {
                Smieci.SetActive(false);
                Trash.SetActive(false);
            }

            _ItemsToTrash = value;
        }
    }

    public bool HasBaggage
    {
        get
        {
            // True when either baggage object is active.
            if (BagazCzlowiek.activeSelf || BagazWampir.activeSelf)
            {
                return true;
            }
            else
                return false;
        }
    }

    public bool HasOrderInHand
    {
        get
        {
            if (Danie.activeSelf || Kubek.activeSelf)
            {
                return true;
            }
            else
                return false;
        }
    }

    private Animator animatorController;
    public QuasimodoMovement quasimodoMovement { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        audioSource = this.GetComponent<SFXAudio>();
        this.animatorController = this.GetComponent<Animator>();
        this.quasimodoMovement = this.GetComponent<QuasimodoMovement>();
        DisableAllItems();
        // Moves the singleton's object onto the layer named Quasimodo.
        Instance.gameObject.layer = LayerMask.NameToLayer("Quasimodo");

    }

    /// <summary>
    /// Set animation set controller bool variables
    /// should be used only in controller
    /// </summary>
    public void SetCurrentAnimationState(AnimationState nextAnimation)
    {
        currentAnimation = nextAnimation;
        // The animator only has the Walking bool, so Standing simply clears it.
        switch (nextAnimation)
        {
            case AnimationState.Walking:
                animatorController.SetBool("Walking", true);
                break;

            case AnimationState.Standing:
                animatorController.SetBool("Walking", false);
                break;

            default:
                break;
        }
    }
    public bool AddOrder(GameObject guest, Dish dish)
    {
        Debug.Log(">>>Dodaje zamowienie do QUASIEGO");

        // At most two queued orders; a third call returns false, changes nothing and logs to
        // DevLog when one exists.
        if (OrdersQueue.Count < 2)
        {
            OrdersQueue.Add(new Order() { Request = dish });
            return true;
        }
        else
        {
            Debug.Log("ZA DUZO ZAMOWIEN U QUASIEGO");

            if (DevLog.Instance != null)
            {
                DevLog.Instance.Add("QuasimodoController: Too many new orders");
            }

            return false;
        }
    }

    public List<Order> GetAllOrders()
    {
        Debug.Log("GETALLORDERS");
        List<Order> OrdersList = new List<Order>();
        int n = OrdersQueue.Count;
        // Walks backwards so RemoveAt never shifts an unvisited item. The result is reversed: a
        // queue of [A, B] returns [B, A] and leaves the queue empty.
        for (int i = n - 1; i >= 0; i--)
        {
            OrdersList.Add(OrdersQueue[i]);
            OrdersQueue.RemoveAt(i);
        }
        return OrdersList;
    }

    public bool AddReadyOrder(Order order)
    {
        Debug.Log(">>>> WZIALEM " + order.Request.TypeOfDish);

        // Accepts only when nothing is ready, so this method keeps OrdersReady at one entry or
        // fewer. Child 0 of ReadyOrder1 shows the dish image.
        if (OrdersReady.Count == 0)
        {
            ReadyOrder1.gameObject.SetActive(true);
            ReadyOrder1.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = order.Request.Image;
            OrdersReady.Add(order);
            animatorController.SetBool("HasDish", true);
            ShowOrderInHand(order);

            return true;
        }
        else
        {
            if (DevLog.Instance != null)
            {
                DevLog.Instance.Add("QuasimodoController: Too many ready orders");
            }

            return false;
        }

    }

    public bool AddReadyOrderWithScary(Order order, Sprite scarySprite)
    {
        // The garlic icon is applied only after the order was accepted.
        if (AddReadyOrder(order))
        {
            HasDishWithGarlic(order, scarySprite);
            return true;
        }
        return false;
    }

    private void ShowOrderInHand(Order order)
    {
        // An enum name containing "Drink" shows Kubek; every other dish type shows Danie.
        if (order.Request.TypeOfDish.ToString().Contains("Drink"))
        {
            Kubek.SetActive(true);

        }
        else
        {
            Danie.SetActive(true);
        }
    }

    private void HasDishWithGarlic(Order order, Sprite sprite)
    {
        // The garlic icon appears only for orders with garlic; RemoveReadyOrder hides it again.
        if (order.Request.hasGarlic)
        {
            garlic.enabled = true;
            garlic.sprite = sprite;
        }
    }

    public void RemoveReadyOrder(Order orderToRemove)
    {
        if (OrdersReady.Count > 0)
        {
            int n = OrdersReady.Count;
            // Matches on TypeOfDish alone, so the first ready order of the same type is removed
            // even if it is a different object. The break stops after one removal.
            for (int i = 0; i < n; i++)
            {
                Order item = OrdersReady[i];

                if (item.Request.TypeOfDish == orderToRemove.Request.TypeOfDish)
                {
                    OrdersReady.RemoveAt(i);
                    // With one order left, removing index 0 copies the second icon's sprite into
                    // the first slot and hides the second slot; removing index 1 just hides the
                    // second slot. With none left, the first slot is hidden instead.
                    if (OrdersReady.Count == 1)
                    {
                        if (i == 0)
                        {
                            ReadyOrder2.gameObject.SetActive(false);
                            ReadyOrder1.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = ReadyOrder2.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;
                        }

                        if (i == 1)
                        {
                            ReadyOrder2.gameObject.SetActive(false);
                        }

                    }
                    else
                    {
                        ReadyOrder1.gameObject.SetActive(false);
                    }

                    // Held items and HasDish are cleared only once no ready order remains.
                    if (OrdersReady.Count == 0)
                    {
                        animatorController.SetBool("HasDish", false);
                        Danie.SetActive(false);
                        Kubek.SetActive(false);
                    }
                    // The garlic icon is hidden on any successful removal, even when another order
                    // is still held.
                    garlic.enabled = false;
                    break;
                }
            }
        }
    }

    public void TakeOrderFromKitchen(ReadyOrderController readyOrderController)
    {
        quasimodoMovement.GoToKitchen(readyOrderController);
    }
    public void TakeOrderFromKitchen(Drink readyDrinkToTake)
    {
        quasimodoMovement.GoToKitchenForDrink(readyDrinkToTake);
    }


    public void GoToKitchen()
    {
        //Nic nie zanosi
        quasimodoMovement.GoToKitchen();

    }
    public void GoToTable(MarkerPointController.MarkerPointType markerPoint)
    {
        quasimodoMovement.AddToGoingToList(markerPoint);
    }

    public void GoToScaryDishChest()
    {
        quasimodoMovement.AddToGoingToList(MarkerPointController.MarkerPointType.ScaryDishChest);
    }

    public void GoToTrashcan()
    {

        quasimodoMovement.GoToTraschan();

    }

    public void GoToRoom(MarkerPointController.MarkerPointType markerPoint, RoomController room)
    {
        // Records the marker only if it differs from the last entry, so repeated requests for the
        // same room add no consecutive duplicates. For example, [A] plus A stays [A], while [A]
        // plus B becomes [A, B]. The movement call happens either way.
        if (DestinationRoom.Count == 0 || !DestinationRoom[DestinationRoom.Count - 1].Equals(markerPoint))
        {
            DestinationRoom.Add(markerPoint);
            quasimodoMovement.AddRoomToRoomsCheckList(room);
        }
        quasimodoMovement.GoToTheRoom(markerPoint, room, false);
    }

    public void TakeJunkFromRoom(MarkerPointController.MarkerPointType markerPoint, RoomController room)
    {
        if (DestinationRoom.Count == 0 || !DestinationRoom[DestinationRoom.Count - 1].Equals(markerPoint))
        {
            DestinationRoom.Add(markerPoint);
            quasimodoMovement.AddRoomToRoomsCheckList(room);
        }
        // Same bookkeeping as GoToRoom, but passes true instead of false as the last argument.
        quasimodoMovement.GoToTheRoom(markerPoint, room, true);
    }

    public void GuestWantToPay(MarkerPointController.MarkerPointType markerPoint, int stoolIdx)
    {
        quasimodoMovement.GoToGuestPayment(markerPoint, stoolIdx);
    }

    public void GuestWantToPay(MarkerPointController.MarkerPointType markerPoint, RoomController room)
    {
        // Only markers whose enum name contains "Room" are recorded in DestinationRoom. The stool
        // index is always passed as 0 here.
        if (markerPoint.ToString().Contains("Room"))
        {
            if (DestinationRoom.Count == 0 || !DestinationRoom[DestinationRoom.Count - 1].Equals(markerPoint))
            {
                DestinationRoom.Add(markerPoint);
                quasimodoMovement.AddRoomToRoomsCheckList(room);
            }
        }
        quasimodoMovement.GoToGuestPayment(markerPoint, 0);

    }

    public void CleanTable(MarkerPointType markerPoint, TableController table)
    {
        quasimodoMovement.GoToCleanTable(markerPoint, table);
    }

    public void TakeBaggage()
    {
        quasimodoMovement.GoForBaggage();
    }


    /// <summary>
    /// Hides the carried objects, the ready-order icons and the room-number object. It leaves
    /// Trash, the garlic icon and the order lists unchanged.
    /// </summary>
    public void DisableAllItems()
    {
        BagazCzlowiek.SetActive(false);
        BagazWampir.SetActive(false);
        Kubek.SetActive(false);
        Danie.SetActive(false);
        Smieci.SetActive(false);
        ReadyOrder1.gameObject.SetActive(false);
        ReadyOrder2.gameObject.SetActive(false);
        BaggageRoomNumber.SetActive(false);
    }

    public void PlayItemToTrashSound()
    {
        audioSource.PlaySound(itemsToTrashSound);
    }

    public void PlayMoneyFromGuest()
    {
        audioSource.PlaySound(moneyFromGuestSound);
    }


    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("GuestController: OnTriggerEnter: " + other.gameObject.name);

        // Stair triggers are matched by exact GameObject name. Going up fires only below y 0.3,
        // and going down only above it, so crossing a trigger from the far side does nothing.
        if (other.gameObject.name == "schodyup" && animatorController != null)
        {
            if (this.gameObject.transform.position.y < 0.3f)
            {

                animatorController.SetTrigger("stairs_up");

                if (HasOrderInHand)
                {
                    // While on the stairs with an order in hand, the hand_ola layer gets full
                    // weight; OnTriggerExit sets it back to 0.
                    animatorController.SetLayerWeight(animatorController.GetLayerIndex("hand_ola"), 1);
                }
            }
        }
        if (other.gameObject.name == "schodydown" && animatorController != null)
        {
            if (this.gameObject.transform.position.y > 0.3f)
            {
                animatorController.SetTrigger("stairs_down");

                if (HasOrderInHand)
                {
                    animatorController.SetLayerWeight(animatorController.GetLayerIndex("hand_ola"), 1);
                }
            }
        }
    }


    private void OnTriggerExit(Collider other)
    {

        // Leaving either stair trigger fires stairs_stop and zeroes the hand_ola layer, whether or
        // not an order is held.
        if (other.gameObject.name == "schodyup" || other.gameObject.name == "schodydown")
        {
            if (animatorController != null)
            {
                animatorController.SetTrigger("stairs_stop");
                animatorController.SetLayerWeight(animatorController.GetLayerIndex("hand_ola"), 0);
            }
        }
    }
}
