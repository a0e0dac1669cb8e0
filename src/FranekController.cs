using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls Franek's animation and behaviors
/// </summary>
public class FranekController : MonoBehaviour
{
    /// <summary>
    /// Animations for Franek
    /// </summary>
    public enum AnimationState { Null, Standing, Walking, WalkingWithDiner, StartCooking, Cooking, TakeDiner, LeaveDiner }

    /// <summary>
    /// Sound played when diner is ready
    /// </summary>
    [SerializeField]
    private AudioClip foodIsReadySound;
    [SerializeField]
    private AudioClip cooking1Sound;
    [SerializeField]
    private AudioClip cooking2Sound;
    [SerializeField]
    private AudioClip cooking3Sound;

    /// <summary>
    /// Reference to this own instance
    /// </summary>
    private static FranekController _Instance;
    /// <summary>
    /// Sounds player component
    /// </summary>
    private SFXAudio audioSource;

    /// <summary>
    /// Initialize instance and setup some initial values
    /// </summary>
    void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }

        // ReferenceController.Instance must already resolve when this Awake runs.
        readyOrderInKitchen1 = ReferenceController.Instance.ReadyOrderInKitchen1;
        readyOrderInKitchen2 = ReferenceController.Instance.ReadyOrderInKitchen2;
    }

    /// <summary>
    /// Returns the singleton instance
    /// </summary>
    public static FranekController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<FranekController>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Setting up all initial data for Franek
    /// </summary>
    void Start()
    {
        this.audioSource = this.GetComponent<SFXAudio>();
        // The Animator is taken from the first child; FranekAnimatorState expects FranekController
        // on that child's parent.
        this.animator = this.transform.GetChild(0).GetComponent<Animator>();
        CharacterController controller = GetComponent<CharacterController>();
        controller.detectCollisions = true;

        // Both HUD icons stay hidden until AddOrder shows them.
        Order1.gameObject.SetActive(false);
        Order2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Timer on Franek for this cooking (for futher update for max cooking time)
    /// </summary>
    void Update()
    {
        // The timer only runs while waiting for a dish; TakeDiner resets it to zero.
        if (WaitingForCookingFinish)
        {
            this._currentCookingTime += Time.deltaTime;
        }
    }

    #region Properties

    /// <summary>
    /// Time for Franek takes for cook the dinner
    /// </summary>
    public float CookingTimeout = 8f;
    /// <summary>
    /// Current animation for Franek
    /// </summary>
    public AnimationState currentAnimation = AnimationState.Standing;

    /// <summary>
    /// Expose current cooking time for this order/diner
    /// </summary>
    public float CurrentCookingTime
    {
        get { return _currentCookingTime; }
    }

    /// <summary>
    /// Places in the kitchen where ready orders are shown
    /// </summary>
    public GameObject readyOrderInKitchen1
    {
        get; private set;
    }

    public GameObject readyOrderInKitchen2
    {
        get; private set;
    }

    /// <summary>
    /// List of orders Franek has to cook
    /// </summary>
    public List<Order> OrdersQueue = new List<Order>();
    /// <summary>
    /// List of cooked orders that are ready to deliver
    /// </summary>
    public List<Order> OrdersReady = new List<Order>();

    /// <summary>
    /// Check if Franek has any orders
    /// </summary>
    public bool HasOrders
    {
        get
        {
            if (OrdersQueue.Count > 0)
            {
                return true;
            }

            // Logs on every call that finds the queue empty, including each rejected click in
            // FranekMovement.
            if (DevLog.Instance != null)
                DevLog.Instance.Add("Franek: Give me some orders");

            return false;
        }
    }

    #endregion

    #region Animations

    /// <summary>
    /// Sets the current animation for Franek
    /// </summary>
    /// <param name="nextAnimation">Next animation to be turned-on as current animation for Franek</param>
    public void SetCurrentAnimationState(AnimationState nextAnimation)
    {
        this.currentAnimation = nextAnimation;

        // The default branch clears only "Walking". Leaving WalkingWithDiner needs that bool reset
        // separately, as LeaveDiner does.
        switch (nextAnimation)
        {
            case AnimationState.Walking:
                this.animator.SetBool("Walking", true);
                break;
            case AnimationState.WalkingWithDiner:
                this.animator.SetBool("WalkingWithDiner", true);
                break;
            default:
                this.animator.SetBool("Walking", false);
                break;
        }
    }


    #endregion

    #region Cooking

    /// <summary>
    /// Start cooking dish for the first order on the orders queue
    /// </summary>
    public void StartCooking()
    {
        // Works on Order1 and OrdersQueue[0], so the queue must not be empty here.
        Order1.GetComponent<CookingOrderHUDController>().StartCooking();
        PlayCookingSound();
        this.SetCurrentAnimationState(FranekController.AnimationState.StartCooking);
        this.animator.SetTrigger("StartCooking");
        // Starts the timer in Update and lets FranekAnimatorState call TakeDiner after
        // CookingTimeout.
        this.WaitingForCookingFinish = true;
    }

    /// <summary>
    /// Player takes the dinner from the fireplace - do cooking animation and play sounds
    /// </summary>
    public void TakeDiner()
    {
        // The flag and timer are cleared before walking off, so the state behaviour does not call
        // this again on the next frame.
        this.StopPlayingCookingSound();
        this.animator.SetTrigger("TakeDiner");
        this.WaitingForCookingFinish = false;
        this._currentCookingTime = 0; // reset timer

        this.animator.SetBool("WalkingWithDiner", true);
        this.SetCurrentAnimationState(FranekController.AnimationState.WalkingWithDiner);

        FranekMovement movement = this.GetComponent<FranekMovement>();
        if (movement != null)
        {
            movement.TakeDinerToTable();
            this.currentAnimation = AnimationState.WalkingWithDiner;
        }

        Diner.SetActive(true);
    }

    /// <summary>
    /// Player leave the dish on the table - play sounds and restore animation back to standing
    /// </summary>
    public void LeaveDiner()
    {
        PlayFoodIsReadySound();
        this.animator.SetBool("WalkingWithDiner", false);
        this.SetCurrentAnimationState(AnimationState.Standing);

        Diner.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Adding normal order to the queue - for slow food
    /// </summary>
    /// <param name="order">Order being added to the queue</param>
    public bool AddOrder(Order order)
    {

        // waitTime only feeds the HUD icon. With the pot boost, bowls show 90% of the timeout,
        // e.g. 8 s becomes 7.2 s.
        float waitTime = this.CookingTimeout;
        if (this.isPotBoostActivated && order.Request.TypeOfContainer.Equals(DishWishController.DishContainer.Bowl))
        {
            waitTime = this.GetWaitTimeForSoup();
        }
        Debug.Log(">>ADD ORDER FRANEK" + order.Request.TypeOfDish);
        // At most two orders are held; a third is rejected and false is returned.
        if (OrdersQueue.Count < 2)
        {
            // Only the first order sends Franek to a cooking place. A second order only shows its
            // icon until the first is done.
            if (OrdersQueue.Count == 0)
            {
                this.Order1.gameObject.SetActive(true);
                this.Order1.GetComponent<CookingOrderHUDController>().SetIcon(waitTime, order.Request.Image);
                FranekMovement movement = this.GetComponent<FranekMovement>();
                movement.GoToFireplace(order.Request.TypeOfContainer);

            }

            else {

                this.Order2.gameObject.SetActive(true);
                this.Order2.GetComponent<CookingOrderHUDController>().SetIcon(waitTime, order.Request.Image);

            }
            // Added after the HUD setup, so the counts checked above describe the queue before
            // this order.
            this.OrdersQueue.Add(order);



            if (DevLog.Instance != null)
                DevLog.Instance.Add("Franek: Order received");

            return true;
        }
            
        else
        {
            if (DevLog.Instance != null)
                DevLog.Instance.Add("Franek: Too many orders");

            return false;
        }
    }

    /// <summary>
    /// Remove the first order from Franek's queue (for instance: prepare and cooked by Franek witout any fireplace boosters)
    /// </summary>
    public void RemoveFirstOrder()
    {
        // Moves the head of the queue to the ready list. Does nothing on an empty queue.
        if (this.OrdersQueue.Count >0)
        {
            Order order = this.OrdersQueue[0];
            this.OrdersReady.Add(order);
            this.OrdersQueue.RemoveAt(0);

            // Order2 being shown means a second order is queued, so OrdersQueue[0] below exists
            // after the removal. Franek then heads to that order's cooking place.
            if (this.Order2.gameObject.activeSelf)
            {
                this.Order2.GetComponent<CookingOrderHUDController>().ChangeOrderNumber();
                this.Order2.gameObject.SetActive(false);

                FranekMovement movement = this.GetComponent<FranekMovement>();
                movement.GoToFireplace(OrdersQueue[0].Request.TypeOfContainer);


            }
            else
            {
                this.Order1.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finds and remove from Franek's queue the first ready order
    /// </summary>
    /// <returns>Returns the first ready order</returns>
    public Order GetFirstReadyOrder()
    {
        // With two ready orders, kitchen slot 2 is hidden; with one, slot 1. With none, a default
        // Order is returned.
        if (OrdersReady.Count > 0)
        {
            Order order = OrdersReady[0];
            if(OrdersReady.Count == 2)
            {
                readyOrderInKitchen2.SetActive(false);
            }
            else if(OrdersReady.Count == 1)
            {
                readyOrderInKitchen1.SetActive(false);
            }
            OrdersReady.RemoveAt(0);
            return order;
        }

        if (DevLog.Instance != null)
            DevLog.Instance.Add("Franek: No ready orders");

        return new Order();
    }
    /// <summary>
    /// Returns a default Order when no ready order has this controller's dish type. It hides
    /// whichever kitchen slot holds this controller, and its shown order.
    /// </summary>
    public Order GetReadyOrder(ReadyOrderController readyOrderController)
    {
        Order readyOrder = new Order();
        for (int i = 0; i < OrdersReady.Count; i++)
        {
            Order order = OrdersReady[i];
            if (order.Request.TypeOfDish.Equals(readyOrderController.typeOfDish))
            {
                readyOrder = OrdersReady[i];
                OrdersReady.RemoveAt(i);

            }
        }

        if (readyOrderInKitchen2.GetComponent<ReadyOrderController>().Equals(readyOrderController))
        {
            Debug.Log("danie2");
            readyOrderInKitchen2.SetActive(false);
        }
        if (readyOrderInKitchen1.GetComponent<ReadyOrderController>().Equals(readyOrderController))
        {
            Debug.Log("Danie1");
            readyOrderInKitchen1.SetActive(false);
        }
        readyOrderController.OrderToShow.gameObject.SetActive(false);
        return readyOrder;
    }

    /// <summary>
    /// Upgrades specific to mediocre
    /// </summary>
    public void EnableFastFoodMode()
    {
        // Halves the current value on each call: 8 becomes 4, then 2. Icons already set keep their
        // old time.
        this.CookingTimeout = this.CookingTimeout / 2;
    }

    /// <summary>
    /// Upgrades specific to good
    /// </summary>
    public void EnableFastFoodFromFurnace()
    {
        // Compounds with other calls: 8 becomes 7.2.
        this.CookingTimeout = this.CookingTimeout * 0.9f;
    }

    /// <summary>
    /// Upgrades specific to good
    /// </summary>
    public void EnableFastSoupFoodFromPot()
    {
        this.isPotBoostActivated = true;
    }

    /// <summary>
    /// Gets the cooking time for soup for logic
    /// </summary>
    /// <returns></returns>
    public float GetWaitTimeForSoup()
    {
        // Derived from the current timeout, e.g. 8 gives 7.2.
        return this.CookingTimeout * 0.9f;
    }

    #region Private methods & variables

    /// <summary>
    /// Plays cooking sound
    /// </summary>
    private void PlayCookingSound()
    {
        // The int overload excludes the maximum, so n is 0 or 1 with equal chance.
        int n = UnityEngine.Random.Range(0, 2);
        AudioClip cookingSoundClip;
        if (n == 0)
        {
            cookingSoundClip = this.cooking1Sound;
        }
        else
        {
            cookingSoundClip = this.cooking2Sound;

        }
        // Plates always use the third clip, overriding the random pick. The queue must not be
        // empty.
        if (OrdersQueue[0].Request.TypeOfContainer.Equals(DishWishController.DishContainer.Plate))
        {
            cookingSoundClip = this.cooking3Sound;
        }
        this.audioSource.PlaySound(cookingSoundClip);
    }

    /// <summary>
    /// Plays Food is ready sound
    /// </summary>
    private void PlayFoodIsReadySound()
    {
        this.audioSource.PlaySound(this.foodIsReadySound);
    }

    /// <summary>
    /// Stops playing cooking sound
    /// </summary>
    private void StopPlayingCookingSound()
    {
        this.audioSource.Stop();
    }

    /// <summary>
    /// Checks ready orders first, then queued ones; true if either holds the dish type.
    /// </summary>
    public bool OrderExists(DishWishController.DishType dishType)
    {
        int ordersCount = OrdersReady.Count;
        int i = 0, j =0;
        for (; i < ordersCount; i++)
        {
            Order order = OrdersReady[i];
            if (order.Request.TypeOfDish.Equals(dishType)){
                return true;
            }
        }
        ordersCount = OrdersQueue.Count;
        for (; j < ordersCount; j++)
        {
            Order order = OrdersQueue[j];

            if (order.Request.TypeOfDish.Equals(dishType))
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// Cooking timer
    /// </summary>
    private float _currentCookingTime;

    /// <summary>
    /// Animator component for Franek
    /// </summary>
    Animator animator;

    public void PauseAudio(bool paused)
    {
        if (paused)
        {
            GetComponent<AudioSource>().Pause();
        }
        if (!paused)
        {
            GetComponent<AudioSource>().UnPause();
        }
    }

    /// <summary>
    /// Check if Franek is actual wait for cooking finish
    /// </summary>
    public bool WaitingForCookingFinish = false;

    private bool isPotBoostActivated = false;

    /// <summary>
    /// Hearth of Player heads-up display with cooking timer and looking order
    /// </summary>
    public Image Order1;
    public Image Order2;

    /// <summary>
    /// Diner for what player is waiting
    /// </summary>
    public GameObject Diner;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
    /// disabled or destroyed controller.
    /// </summary>
    void OnEnable()
    {
        HomeButton.gamePausedPropertyChanged += PauseAudio;
    }
    void OnDisable()
    {
        HomeButton.gamePausedPropertyChanged -= PauseAudio;
    }

    #endregion
}

/// <summary>
/// Equality never holds: Equals, == and != all return false. Orders are matched here by
/// Request.TypeOfDish instead.
/// </summary>
public struct Order
{
    public Dish Request;

    public override bool Equals(object x)
    {
        return false;
    }
    public override int GetHashCode()
    {
        return 0;
    }
    public static bool operator ==(Order f1, Order f2)
    {
        return false;
    }
    public static bool operator !=(Order f1, Order f2)
    {
        return false;
    }
}
