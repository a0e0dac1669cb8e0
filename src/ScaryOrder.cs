/*
 * Manages the special scary dish. At Start it picks bat assets in night mode and garlic assets
 * otherwise, shows the matching sprite, and builds orders from them. OnClick sends Quasimodo to
 * the scary dish chest, and ChangeOrderToScaryDish swaps his single ready order for a
 * garlic-marked copy. Both respect the tutorial, and a failed pickup check raises onWrongClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScaryOrder : MonoBehaviour {
    
    [SerializeField]
    private Sprite garlicSprite;
    [SerializeField]
    private Sprite batSprite;

    [SerializeField]
    private Texture garlicTxtr;
    [SerializeField]
    private Texture batTxtr;

    private Image scaryDish;

    private Sprite currentSprite;
    private Texture currentTexture;

    public delegate void wrongDecision();
    /// <summary>
    /// Raised with no arguments whenever a pickup check fails and at least one handler is attached.
    /// </summary>
    public static event wrongDecision onWrongClick;

    public static ScaryOrder Instance {get;  private set; }

    void Awake()
    {
        // Each Awake overwrites Instance, so the last ScaryOrder to wake is the one reached
        // statically.
        Instance = this;
    }

    void Start () {
        if (GameMode.Instance.NightMode){
                transform.FindChild("scaryDish").GetComponent<Image>().sprite = batSprite;
                currentSprite = batSprite;
                currentTexture = batTxtr;
            }
        else
        {
                transform.FindChild("scaryDish").GetComponent<Image>().sprite = garlicSprite;
                currentSprite = garlicSprite;
                currentTexture = garlicTxtr;
        }      
	}
	
    void Update () {        
    }

    public void OnClick()
    {
        // Proceeds when no tutorial is active, or when it is in ScaryDishChest or
        // ScaryDishChestLunatic, and any other tutorial state blocks the click. The first check
        // short-circuits, so only the matching state's hand is hidden.
        if (!IfActiveTutorialHideHand(TutorialPlayController.TutorialState.ScaryDishChest) || !IfActiveTutorialHideHand(TutorialPlayController.TutorialState.ScaryDishChestLunatic))
        {
            Gameplay.Instance.PlayClickSound();
            QuasimodoController.Instance.GoToScaryDishChest();
        }
    }

    bool IfActiveTutorialHideHand(TutorialPlayController.TutorialState state)
    {
        if (TutorialPlayController.IsActive)
        {
            var tutorial = FindObjectOfType<TutorialPlayController>();
            if (tutorial != null && tutorial.GetTutorialState().Equals(state))
            {
                tutorial.HideTutorialHand();
                // Returns false both when the tutorial is inactive and when its state matches, so
                // false means the click may go ahead.
                return false;
            }
            return true;
        }
        return false;
    }

    public Order GetOrder()
    {
        // Builds a fresh order on each call from the sprite and texture chosen in Start.
        return new Order { Request = new Dish { Image = ScaryOrder.Instance.currentSprite, MeshTexture = currentTexture, TypeOfDish = DishWishController.DishType.ScaryDish } };
    }

    public Order ChangeOrder(Order order)
    {
        // Only Image, MeshTexture and TypeOfDish are carried into a new Order with hasGarlic set,
        // and the passed order is left unchanged.
        return new Order { Request = new Dish { Image = order.Request.Image, MeshTexture = order.Request.MeshTexture, TypeOfDish = order.Request.TypeOfDish, hasGarlic = true } };
    }

    public void ChangeOrderToScaryDish()
    {
        if(!IfTutorialIsActiveChangeState(TutorialPlayController.TutorialState.ScaryDishChest) || !IfTutorialIsActiveChangeState(TutorialPlayController.TutorialState.ScaryDishChestLunatic))
        {
            if(CanQuasiTakeScaryOrderAtDay())
            {
                // The day check guarantees no baggage, no trash items and exactly one ready order,
                // so index 0 is that order. It is read before RemoveReadyOrder takes it out.
                Order o = QuasimodoController.Instance.OrdersReady[0];
                Order newOrder = ScaryOrder.Instance.ChangeOrder(o);
                QuasimodoController.Instance.RemoveReadyOrder(o);
                AddOrderToQuasi(newOrder);
            }
        }
        
    }

    void AddOrderToQuasi(Order order)
    {
        if (GameMode.Instance.NightMode)
        {
            QuasimodoController.Instance.AddReadyOrderWithScary(order, batSprite);
        }else
        {
            QuasimodoController.Instance.AddReadyOrderWithScary(order, garlicSprite); 
        }
    }

    private static bool CanQuasiTakeScaryOrderAtNight()
    {
        bool canTake = !QuasimodoController.Instance.HasBaggage && !QuasimodoController.Instance.ItemsToTrash && !QuasimodoController.Instance.OrdersReady.Exists(x => x.Request.TypeOfDish.Equals(DishWishController.DishType.ScaryDish));
        if (!canTake && onWrongClick != null)
            onWrongClick.Invoke();
        return canTake;
    }

    private static bool CanQuasiTakeScaryOrderAtDay()
    {
        bool canTake = !QuasimodoController.Instance.HasBaggage && !QuasimodoController.Instance.ItemsToTrash && QuasimodoController.Instance.OrdersReady.Count == 1;
        if (!canTake && onWrongClick != null)
            onWrongClick.Invoke();
        return canTake;
    }

    private static bool IfTutorialIsActiveChangeState(TutorialPlayController.TutorialState state)
    {
        if (TutorialPlayController.IsActive)
        {
            var tutorial = FindObjectOfType<TutorialPlayController>();
            if (tutorial.GetTutorialState().Equals(state))
            {
                tutorial.ChangeState();
                return false;
            }
            return true;
        }
        return false;
    }
}
