/*
 * Runs one guest's status bubble. It picks what the guest wants (a dish, a drink or a room), shows
 * it as a sprite, and drains a patience bar that steps the mood from Happy to Neutral to Angry
 * before the guest leaves or plays an irritation trigger. Start sets how fast the bar drains from
 * game settings, boosts and patience items. Update then calls whatever delegate is stored in
 * currentGameState, which is either GameStatePlaying or null. A click is routed by the guest's
 * state to QuasimodoController, FranekController or the drink HUD. Setting DoUpdate to true
 * restarts the countdown after ChangeToHappyMood or ChangeMoodToUpper has cleared it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DishWishController: MonoBehaviour
{

  public enum DishContainer
  {
    Bowl,
    Plate
  };

  /// <summary>
  /// Parameterless callback type used by the static onWrongClick event.
  /// </summary>
  public delegate void wrongDecision();

  /// <summary>
  /// The values are explicit so each member keeps its number. TakeOrder and CookOrderAgain treat
  /// any member whose name contains "Drink" as a drink, so renaming a member changes how its orders
  /// are handled.
  /// </summary>
  public enum DishType
  {
    Zur1 = 0,
    Pizza1 = 1,
    Rosol1 = 2,
    Ziemniaki1 = 3,
    Kawior1 = 4,
    Pomidorowa1 = 5,
    Glizdy1 = 6,
    Barszcz1 = 7,
    Szaszlyki2 = 8,
    Udziec2 = 9,
    Steak2 = 10,
    Kielbaski2 = 11,
    Waz2 = 12,
    Pajaki2 = 13,
    StareSteki2 = 14,
    SmierdzaceKielbaski2 = 15,
    Risotto3 = 16,
    Nachos3 = 17,
    Placki3 = 18,
    Szaszlyki3 = 19,
    Salamandry3 = 20,
    RisottoSkorpionowe3 = 21,
    Glut3 = 22,
    Larwy3 = 23,
    Talarki4 = 24,
    Krewetki4 = 25,
    Ryba4 = 26,
    Losos4 = 27,
    Zaby4 = 28,
    Motyl4 = 29,
    Osmiornica4 = 30,
    StaraRyba4 = 31,
    Sen = 32,
    ScaryDish = 33,
    DrinkBlood = 34,
    DrinkGlut = 35,
    DrinkWater = 36,
    DrinkJuice = 37
  }

  public static event wrongDecision onWrongClick;

  /// <summary>
  /// The order matters: ChangeMoodState advances the mood by casting it to int and adding one, and
  /// SetBackgroundAndFront indexes backSprites and frontSprites with the same int (Happy 0, Neutral
  /// 1, Angry 2).
  /// </summary>
  public enum MoodState
  {
    Happy,
    Neutral,
    Angry
  }

  public MoodState CurrentMood;
  public Image Background;
  public Image Front;
  public Dish Order;
  public DishType TypeOfDish;

  /// <summary>
  /// When this is set, a Happy guest whose bar runs out calls it instead of dropping to Neutral.
  /// </summary>
  public System.Action FinishedSleeping;
  /// <summary>
  /// Delegate that Update runs every frame; while it is null the bar neither drains nor has its
  /// wait time recomputed.
  /// </summary>
  private System.Action currentGameState;

  private bool _DoUpdate;

  public float Timeout = 5f;
  public float Value = 1f;
  /// <summary>
  /// Seconds for a full bar to drain while the guest is sleeping.
  /// </summary>
  private float sleepingTime = 20f;

  GuestController guestController;

  /// <summary>
  /// Setting it to true zeroes elapsedTime and restores GameStatePlaying, which also restarts a
  /// countdown that ChangeToHappyMood had cleared. Setting it to false only stops Progress from
  /// draining, and the state delegate keeps running.
  /// </summary>
  public bool DoUpdate
  {
    get
    {
      return this._DoUpdate;
    }
    set
    {
      _DoUpdate = value;
      if ( value )
      {
        elapsedTime = 0;
        currentGameState = GameStatePlaying;
      }
    }
  }

  /// <summary>
  /// The wait time as computed in Start. GameStatePlaying overwrites waitTime every frame and
  /// restores it from this value.
  /// </summary>
  private float baseTime;
  /// <summary>
  /// Seconds that a full bar takes to drain at the current rate.
  /// </summary>
  private float waitTime;
  private DrinkHUDController drinkController;
  /// <summary>
  /// Roll kept from RandomAction for ChangeRestaurantStatusToDish; dividing it by 100 gives the
  /// dish index.
  /// </summary>
  int rnd;
  float elapsedTime;

  private Sprite prevStatusSprite;

  //-------------------------------------------
  private void OnEnable ()
  {
    // Subscribing here and unsubscribing in OnDisable keeps the static event from calling
    // controllers that are disabled.
    GoodMoodSpell.onSpellUse += GoodMoodSpellUsed;
  }

  private void OnDisable ()
  {
    GoodMoodSpell.onSpellUse -= GoodMoodSpellUsed;
  }

  private void Awake ()
  {
    // Expects the guest's GuestController two levels up in the hierarchy. Start and most other
    // methods depend on this reference.
    guestController=transform.parent.parent.GetComponent<GuestController>();
    drinkController=FindObjectOfType<DrinkHUDController>();
  }

  // Use this for initialization
  private void Start ()
  {
    // Example with timeforOneStatusBuble = 10: an unwanted guest gets 30, and a wanted guest gets
    // 10, or 15 under HappyMeal or Patience. The 15 replaces the 10 rather than multiplying it.
    if ( IsUnwanted() )
    {
      ChangeWaitTime(GameSettings.Instance.timeforOneStatusBuble * 3.0f);
    }
    else
    {
      ChangeWaitTime(GameSettings.Instance.timeforOneStatusBuble);
    }

    if ( !IsUnwanted() )
    {
      if ( IsAffectedByHappyMealBoost() || IsAffectedByPatience() )
      {
        ChangeWaitTime(GameSettings.Instance.timeforOneStatusBuble * 1.5f);
      }
    }

    if ( Gameplay.Instance.EnabledPatienceItems > 0f )
    {
      // Each patience item adds 5% of the current wait. With 2 items and a wait of 15 this gives
      // 15 + 2 * 5 / 100 * 15 = 16.5.
      float waitingTime = waitTime + (Gameplay.Instance.EnabledPatienceItems * 5f / 100f * waitTime);
      ChangeWaitTime(waitingTime);
    }
    baseTime=waitTime;
    currentGameState=GameStatePlaying;
  }

  private bool IsAffectedByHappyMealBoost ()
  {
    // HappyMeal counts only when the guest is already WaitingForOrder at the moment Start runs.
    return (guestController.CurrentState == GuestController.GuestState.WaitingForOrder &&
            Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.HappyMeal));
  }

  private bool IsAffectedByPatience ()
  {
    return (!guestController.isSleeping &&
            Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.Patience));
  }

  private bool IsUnwanted ()
  {
    return (guestController.GuestType.Equals(GuestController.GuestTypes.Unwanted));
  }

  // Wybor
  //--------------------------------------------------
  private bool WantedRestaurant ()
  {
    // True for restaurant guests of the Human or Vampire race only.
    return (guestController.GuestNeed.Equals(GuestController.NeedTypes.Restaurant) &&
            (guestController.GuestRace.Equals(GuestController.GuestRaces.Human) || guestController.GuestRace.Equals(GuestController.GuestRaces.Vampire)));
  }

  private bool CanGoToHotel ()
  {

    // A Door item above level 2 always allows a room. Otherwise a guest is refused a room while
    // another guest in the line already needs the hotel.
    if ( ItemController.level.CheckItemLevel(ItemController.ItemType.Door)>2 )
    {
      return true;
    }

    if ( (GuestQueue.Instance.GuestsInLine.Find(x => x.GetComponent<GuestController>().GuestNeed.Equals(GuestController.NeedTypes.Hotel)))!=null )
    {
      return false;
    }
    return true;
  }

  public void SetAction ()
  {
    // RandomAction also sets GuestNeed, so the checks below must come after this call.
    rnd=RandomAction();
    Image bubbleImg=transform.GetChild(0).FindChild("Dish").GetComponent<Image>();
    // Restaurant guests first see a generic restaurant sprite; the actual dish is shown later by
    // ChangeRestaurantStatusToDish using rnd.
    if ( WantedRestaurant() )
    {
      bubbleImg.sprite=TextureManager.Instance.StatusRestaurant;
    }
    else if ( guestController.GuestNeed.Equals(GuestController.NeedTypes.Hotel) )
    {
      Order=new Dish
      {
          Image=TextureManager.Instance.StatusRoom,hasGarlic=false,MeshTexture=null,TypeOfDish=DishType.Sen
      };
      bubbleImg.sprite=TextureManager.Instance.StatusRoom;
    }
  }

  public void ChooseDrink ()
  {
    Image bubbleImg=transform.GetChild(0).FindChild("Dish").GetComponent<Image>();
    // Random.Range with ints excludes the upper bound, so the roll is 0 to 199 and rnd / 100
    // selects drink index 0 or 1.
    bubbleImg.sprite=SetOrderAndtexture(Random.Range(0, 200), true);
  }

  public void TutorialSetAction (GuestController.NeedTypes guestNeed)
  {
    Image bubbleImg=transform.GetChild(0).FindChild("Dish").GetComponent<Image>();
    if ( guestNeed.Equals(GuestController.NeedTypes.Restaurant) )
    {
      guestController.GuestNeed=GuestController.NeedTypes.Restaurant;
      // A roll of 100 always gives the tutorial guest the dish at index 1.
      bubbleImg.sprite=SetOrderAndtexture(100, false);
    }

    if ( guestNeed.Equals(GuestController.NeedTypes.Hotel) )
    {
      guestController.GuestNeed=GuestController.NeedTypes.Hotel;
      Order=new Dish
      {
          Image=TextureManager.Instance.StatusRoom,hasGarlic=false,MeshTexture=null,TypeOfDish=DishType.Sen
      };
      bubbleImg.sprite=TextureManager.Instance.StatusRoom;
    }
  }

  private int RandomAction ()
  {
    // The roll runs from 0 to 999, and values above 600 mean a room. If a room is not allowed, the
    // method rolls again until it gets 600 or less.
    int number=Random.Range(0, 1000);
    if ( !CanGoToHotel() && number>600 )
    {
      return RandomAction();
    }

    // A wanted guest gets the room. An unwanted guest who rolled above 600 falls through to a dish
    // instead.
    if ( number>600&&guestController.GuestType==GuestController.GuestTypes.Wanted&&CanGoToHotel() )
    {
      number=799;
      guestController.GuestNeed=GuestController.NeedTypes.Hotel;
    }
    else if ( number<=600||guestController.GuestType==GuestController.GuestTypes.Unwanted )
    {
      if ( guestController.GuestRace.Equals(GuestController.GuestRaces.Human) )
      {
        // The upper bound keeps number / 100 inside the list. For example, with 5 dishes the roll
        // is 0 to 498, which gives an index of 0 to 4. Other races keep their raw roll.
        number=Random.Range(0, (ReferenceController.Instance.DishesForHumans.Count-1)*100+99);
      }
      else if ( guestController.GuestRace.Equals(GuestController.GuestRaces.Vampire) )
      {
        number=Random.Range(0, (ReferenceController.Instance.DishesForVampires.Count-1)*100+99);
      }
      guestController.GuestNeed=GuestController.NeedTypes.Restaurant;

    }
    return number;
  }

  public void ChangeRestaurantStatusToDish ()
  {
    Image bubbleImg=transform.GetChild(0).FindChild("Dish").GetComponent<Image>();
    bubbleImg.sprite=SetOrderAndtexture(rnd, false);
  }

  private Sprite SetOrderAndtexture (int rnd, bool isDrink)
  {
    List<Dish> dishes=GetList(isDrink);
    // Integer division turns the roll into a list index; for example, 257 selects index 2.
    Order=dishes[rnd/100];
    TypeOfDish=dishes[rnd/100].TypeOfDish;

    return dishes[rnd/100].Image;
  }

  private List<Dish> GetList (bool isDrink)
  {
    if ( guestController.GuestRace.Equals(GuestController.GuestRaces.Human) )
    {
      if ( isDrink )
      {
        return ReferenceController.Instance.DrinksForHumans;
      }
      return ReferenceController.Instance.DishesForHumans;
    }
    else
    {
      if ( isDrink )
      {
        return ReferenceController.Instance.DrinksForVampires;
      }
      return ReferenceController.Instance.DishesForVampires;
    }
  }

  // UPDATE
  //--------------------------------------------------
  private void Update ()
  {
    if ( this.currentGameState!=null )
    {
      this.currentGameState.Invoke();
    }
  }

  //-----GameState
  private void GameStatePlaying ()/*odliczanie czasu */
  {
    // The wait time is recomputed every frame. It is halved, so the bar drains twice as fast, when
    // an unwanted guest shares this guest's table or state; it is 20 seconds while sleeping;
    // otherwise it is the base. For example, a base of 16.5 becomes 8.25.
    if ( IsUnwantedInTheSamePlace()&&!IsUnwanted() )
    {
      ChangeWaitTime(baseTime/2);
    }
    else if ( guestController.isSleeping )
    {
      ChangeWaitTime(sleepingTime);
    }
    else
    {
      ChangeWaitTime(baseTime);
    }
    Progress();
  }

  private bool IsUnwantedInTheSamePlace ()
  {
    return (GuestQueue.Instance.IsUnwantedGuestOnScene()&&(GuestQueue.Instance.UnwantedGuestState(guestController.Table)||GuestQueue.Instance.UnwantedGuestState(guestController.CurrentState)));
  }

  private void Progress ()
  {
    if ( !GuestQueue.Instance.GamePaused&&this.DoUpdate )
    {
      if ( this.Front.fillAmount>0.0f )
      {
        // Subtracting deltaTime / waitTime each frame empties a full bar in waitTime seconds. For
        // example, with a wait of 10 at 60 fps the bar loses about 1/600 per frame.
        this.Front.fillAmount-=1.0f/this.waitTime*Time.deltaTime;
      }
      // The mood step fires at 10% rather than at empty. Because the step resets the bar to full,
      // or DoUpdate goes false at the last step, it does not fire again on the next frame.
      if ( this.Front.fillAmount<=0.1 )
      {
        Debug.Log("POZIOM HUMORU DRASTYCZNIE SPADŁ");
        ChangeMoodState();
      }
    }
  }

  private void ResetProgress ()
  {
    this.Front.fillAmount=1.0f;
  }

  private void ChangeMoodState ()
  {
    // Below the last mood the bar refills and the mood moves one step down. The sprites set for
    // the next mood use index plus one before the increment, so Neutral (1) shows sprites[2] and
    // then becomes Angry.
    if ( (int)this.CurrentMood<Enum.GetNames(typeof(MoodState)).Length-1 )
    {
      Debug.Log("CHANGE MOOD STATE");
      this.ResetProgress();
      // In this branch the mood stays Happy and the sleeping callback handles the expiry.
      if ( this.CurrentMood==MoodState.Happy && FinishedSleeping!=null )
      {
        FinishedSleeping.Invoke();
      }
      else
      {
        switch ( CurrentMood )
        {
          case MoodState.Happy:
          case MoodState.Neutral:
            if ( guestController.CurrentState.Equals(GuestController.GuestState.WaitingInQueue) )
            {
              guestController.PlayWaitingAnimation();
            }
            guestController.soundController.PlayWaitingSound();
            Background.GetComponent<Image>().sprite=TextureManager.Instance.backSprites[((int)CurrentMood)+1];
            Front.GetComponent<Image>().sprite=TextureManager.Instance.frontSprites[((int)CurrentMood)+1];
            break;
          case MoodState.Angry:
            this.DoUpdate=false;
            break;
          default:
            break;
        }

        this.CurrentMood=(MoodState)((int)this.CurrentMood+1);
      }
    }
    else
    {
      // When the bar runs out at Angry, the countdown stops and the guest's state decides how they
      // leave: room guests leave the room, queued guests leave the line, and everyone else gets
      // the Irritation trigger, whose end GuestAnimatorState handles.
      DoUpdate=false;
      if ( guestController!=null )
      {
        if ( guestController.CurrentState==GuestController.GuestState.WaitingForBaggage ||
             guestController.CurrentState==GuestController.GuestState.WantToPayForRoom ) /* goście gotowi do zapłaty za pokój */
        {
          guestController.LeaveRoom();
        }
        else if ( guestController.CurrentState==GuestController.GuestState.WaitingInQueue )
        {
          guestController.LeaveFromLine();
        }
        else /* ogólini wcałym menu */
        {
          Debug.Log(">>>Odpalam trigger irytacji");
          guestController.SetTrigger("Irritation");
        }
      }
    }
    // Under HappyMeal the countdown stops at any step once the guest wants to pay.
    if ( Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.HappyMeal) )
    {
      if ( guestController!=null && guestController.WantGuestPay() )
      {
        DoUpdate=false;
      }
    }
  }


  public void ChangeToHappyMood ()
  {
    // Clearing the state delegate freezes the bar until DoUpdate is set to true, as
    // GoodMoodSpellUsed does right after this call.
    this.currentGameState=null;
    this.CurrentMood=MoodState.Happy;
    this.ResetProgress();
    this.SetBackgroundAndFront(this.CurrentMood);
  }

  public void ChangeMoodToUpper ()
  {
    this.currentGameState=null;
    // Raises the mood one step, or keeps it at Happy if it is already there, then refills the bar.
    if ( !this.CurrentMood.Equals(MoodState.Happy) )
    {
      this.CurrentMood=(MoodState)((int)this.CurrentMood-1);
    }
    else
    {
      this.CurrentMood=MoodState.Happy;
    }
    this.ResetProgress();
    this.SetBackgroundAndFront(this.CurrentMood);
  }

  public void SetBackgroundAndFront (MoodState mood)
  {
    // The arrays are indexed directly by the mood, so each needs an entry for every MoodState
    // value.
    this.Background.GetComponent<Image>().sprite=TextureManager.Instance.backSprites[((int)mood)];
    this.Front.GetComponent<Image>().sprite=TextureManager.Instance.frontSprites[(int)mood];
  }

  public void ChangeBubbleStatus (Sprite txtr)
  {
    // Changes the first child named "Dish" under the bubble. Only one earlier sprite is kept, so a
    // second call before RestorePrevStatus replaces the saved sprite.
    foreach ( Transform child in transform.GetChild(0) )
    {
      if ( child.gameObject.name=="Dish" )
      {
        prevStatusSprite=child.gameObject.GetComponent<Image>().sprite;
        child.gameObject.GetComponent<Image>().sprite=txtr;
        break;
      }
    }
  }

  public void RestorePrevStatus ()
  {
    // Restores the saved sprite once and then clears it, so repeated calls do nothing.
    if ( prevStatusSprite!=null )
    {
      foreach ( Transform child in transform.GetChild(0) )
      {
        if ( child.gameObject.name=="Dish" )
        {
          child.gameObject.GetComponent<Image>().sprite=prevStatusSprite;
          break;
        }
      }
      prevStatusSprite=null;
    }
  }

  public void OnClick ()
  {
    Gameplay.Instance.PlayClickSound();

    DebugHelper.Log("[DishWishController.OnClick] guestController.CurrentState = " + guestController.CurrentState);
    switch ( guestController.CurrentState )
    {
      case GuestController.GuestState.Seating:
        if ( AfterTutorial() )
        {
          if ( guestController.GuestType.Equals(GuestController.GuestTypes.Unwanted) )
          {
            // An unwanted guest whose ScaryDish is already ready or on its way sends Quasimodo to
            // the table instead of placing a new order.
            if ( (QuasimodoController.Instance.OrdersReady.Exists(x => x.Request.TypeOfDish.Equals(DishType.ScaryDish))) ||
                 QuasimodoController.Instance.quasimodoMovement.HasScaryDishInGoingList() )
            {
              QuasimodoController.Instance.guestToTakeOrderFromQuasi = this.guestController;
              QuasimodoController.Instance.GoToTable(guestController.Table.MarkerPointTableId);
              break;
            }
          }
          TakeOrder();
        }
        break;
      case GuestController.GuestState.WaitingForOrder:
        if ( AfterTutorialGoToTableWithDish() )
        {
          DebugHelper.Log("[DishWishController.OnClick] QuasimodoController.Instance.OrdersReady.Count = " + 12);
          QuasimodoController.Instance.guestToTakeOrderFromQuasi = this.guestController;
          QuasimodoController.Instance.GoToTable(guestController.Table.MarkerPointTableId);
          // A second click while waiting sends Quasimodo to the table, and the order is cooked
          // again only if Franek has no order of that dish type.
          if ( FranekController.Instance.OrderExists(guestController.Order.TypeOfDish) )
          {
            return;
          }
          CookOrderAgain();
        }
        break;
      case GuestController.GuestState.WantToPay:
        if ( !HideTutorialIfActive(TutorialPlayController.TutorialState.TakeTablePayment) )
        {
          // During the tutorial, taking a table payment spawns the next tutorial guest.
          if ( TutorialPlayController.IsActive )
          {
            GuestQueue.Instance.SpawnTutorialGuest(1);
          }
          QuasimodoController.Instance.GuestWantToPay(guestController.Table.MarkerPointTableId, guestController.stoolIdx);
        }
        break;
      case GuestController.GuestState.WantToPayForRoom:
        if ( !HideTutorialIfActive(TutorialPlayController.TutorialState.TakeRoomPayment) )
        {
          QuasimodoController.Instance.GuestWantToPay(guestController.Room.MarkerPointRoomId, guestController.Room);

        }
        break;
      case GuestController.GuestState.WaitingForBaggage:
        if ( !HideTutorialIfActive(TutorialPlayController.TutorialState.BaggageToDoor) )
        {
          QuasimodoController.Instance.GoToRoom(guestController.Room.MarkerPointRoomId, guestController.Room);
        }
        break;
    }
  }


  private bool AfterTutorialGoToTableWithDish ()
  {
    // True when the tutorial is off or is in any one of the three states. Evaluation stops at the
    // first match, so only that call hides the hand.
    return (!HideTutorialIfActive(TutorialPlayController.TutorialState.GoToTableWithOrder)||!HideTutorialIfActive(TutorialPlayController.TutorialState.GoToVampireWithOrder)||!HideTutorialIfActive(TutorialPlayController.TutorialState.GoToLunaticWithScaryDish));
  }

  private bool AfterTutorial ()
  {
    return (!HideTutorialIfActive(TutorialPlayController.TutorialState.OrderToKitchen)||!HideTutorialIfActive(TutorialPlayController.TutorialState.TakeOrderFromVampire)||!HideTutorialIfActive(TutorialPlayController.TutorialState.TakeOrderFromLunatic));
  }

  /*
   *  Funkcja stwierdza czy Franek może przyjąc zamówienie
   * 
   * Czy nie ma 2 zamowien w aktualnie przyygotowywanyh
   * czy nie ma dwóch zamówień w kolejce
   * czy nie ma jakiegoś zamówienia już w połowie gotowego
   * czy udało się przejąc zamówienie od Quasiego
   */
  private bool CanFranekCookOrder ()
  {
    // The conditions are evaluated left to right, so QuasimodoController.AddOrder is called only
    // after the count and duplicate checks pass. The duplicate checks use this controller's
    // TypeOfDish, which SetOrderAndtexture sets.
    return FranekController.Instance.OrdersReady.Count<2&&(FranekController.Instance.OrdersQueue.Count!=1||FranekController.Instance.OrdersReady.Count!=1)&&!FranekController.Instance.OrdersReady.Exists((Order x) => x.Request.TypeOfDish.Equals(TypeOfDish))&&!QuasimodoController.Instance.OrdersReady.Exists((Order x) => x.Request.TypeOfDish.Equals(TypeOfDish))&&QuasimodoController.Instance.AddOrder(this.guestController.gameObject,this.guestController.Order);
  }

  /**
   * Funkcja sprawdza czy można jescze wypic drinka
   */ 
  private bool CanDrinkAgain()
  {
    // Uses the same ordering as CanFranekCookOrder, so the order is added to Quasimodo only after
    // the drink HUD accepts it.
    return (drinkController!=null && 
            drinkController.CanOrderBeTaken() &&
            drinkController.CanBeCookAgain(guestController.Order)&&
            !QuasimodoController.Instance.OrdersReady.Exists((Order x) => x.Request.TypeOfDish.Equals(TypeOfDish)) &&
            QuasimodoController.Instance.AddOrder(this.guestController.gameObject,this.guestController.Order));
  }

  /**
   * Funkcja w przypadku gdy nie może jedzonko
   */ 
  private void CookOrderAgain()
  {
    if ( this.guestController.Order.TypeOfDish.ToString().Contains("Drink") )
    {
      if ( CanDrinkAgain() )
      {
        // Unlike TakeOrder, re-cooking a drink does not raise the mood.
        guestController.CurrentState=GuestController.GuestState.WaitingForOrder;
        QuasimodoController.Instance.GetAllOrders();
        Debug.Log(">>>Przyjecie zamowienia drinka");
        drinkController.TakeDrinkOrder(guestController.Order);
        this.DoUpdate=true;
      }
    }
    else if ( CanFranekCookOrder() )
    {
      // Every pending order from Quasimodo is offered to Franek, and each one Franek accepts puts
      // this guest into WaitingForOrder.
      List<Order> orders=QuasimodoController.Instance.GetAllOrders();
      foreach ( Order order in orders )
      {
        if ( FranekController.Instance.AddOrder(order) )
        {
          guestController.CurrentState=GuestController.GuestState.WaitingForOrder;
          this.DoUpdate=true;
        }
      }
    }
  }

  private void TakeOrder ()
  {
    Debug.Log(guestController.Order.TypeOfDish);
    if ( guestController.Order.TypeOfDish.ToString().Contains("Drink") )
    {
      if ( drinkController!=null&&drinkController.CanOrderBeTaken()&&QuasimodoController.Instance.AddOrder(this.guestController.gameObject,this.guestController.Order) )
      {
        guestController.CurrentState=GuestController.GuestState.WaitingForOrder;
        QuasimodoController.Instance.GetAllOrders();
        ChangeMoodToUpper();
        Debug.Log(">>>Przyjecie zamowienia drinka");
        drinkController.TakeDrinkOrder(guestController.Order);
        this.DoUpdate=true;
      }
    }
    else
    {
      // Uses the same count rules as CanFranekCookOrder but without the duplicate checks. A
      // successful order raises the mood one step and restarts the countdown.
      if ( FranekController.Instance.OrdersReady.Count<2 )
      {
        if ( FranekController.Instance.OrdersQueue.Count!=1||FranekController.Instance.OrdersReady.Count!=1 )
        {
          if ( QuasimodoController.Instance.AddOrder(this.guestController.gameObject,this.guestController.Order) )
          {
            List<Order> orders=QuasimodoController.Instance.GetAllOrders();
            foreach ( Order order in orders )
            {
              if ( FranekController.Instance.AddOrder(order) )
              {
                guestController.CurrentState=GuestController.GuestState.WaitingForOrder;
                ChangeMoodToUpper();
                this.DoUpdate=true;
              }
            }
          }
        }
      }
    }
  }

  public void ChangeWaitTime (float newWaitTime)
  {
    waitTime=newWaitTime;
  }

  /// <summary>
  /// Returns true only while the tutorial is active and in some other state, which means the click
  /// is blocked. A false result means the click may proceed, and in the matching state the tutorial
  /// hand is hidden first.
  /// </summary>
  private bool HideTutorialIfActive (TutorialPlayController.TutorialState state)
  {
    if ( TutorialPlayController.IsActive )
    {
      TutorialPlayController tutorial=FindObjectOfType<TutorialPlayController>();
      Debug.Log(tutorial.GetTutorialState()+" "+tutorial.GetTutorialState());
      if ( tutorial!=null && tutorial.GetTutorialState().Equals(state) )
      {
        tutorial.HideTutorialHand();
        return false;
      }
      return true;
    }
    return false;

  }

  private void GoodMoodSpellUsed ()
  {
    // Sleeping guests are not affected by the spell.
    if ( !guestController.isSleeping )
    {
      ChangeToHappyMood();
      DoUpdate=true;
    }
  }
}
