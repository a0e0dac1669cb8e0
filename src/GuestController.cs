/*
 * Runs one guest's visit as a small state machine. Other code sends the guest to a table or room
 * with GoToSeat or GoToRoom and queues a step with SetNextState, which Action then applies. Eating
 * runs from EatingStart to EatingEnd, which then chooses another order, a drink, paying or
 * leaving. Hotel guests hide in their room and sleep until dishWish calls WantToPayForRoom, then
 * come out through LeaveRoom. The wish bubble is a DishWishController under the child
 * DishWishCanvas, and most transitions also move an active tutorial forward.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;
using System;

/// <summary>
/// Unity keeps a CharacterController on this object; Awake stores it in controller, and the room
/// hide and show methods turn it off and on.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class GuestController : MonoBehaviour {

	public GuestTypes GuestType;

	private NeedTypes guestNeed;
	/// <summary>
	/// Setting Hotel also shows the Bagage item. Setting Restaurant leaves the held items as they
	/// are.
	/// </summary>
	public NeedTypes GuestNeed
	{
		get => guestNeed;
		set
		{
			if (value.Equals(NeedTypes.Hotel))
			{
				EnableItem(ItemDescription.ItemType.Bagage);
			}

			guestNeed = value;
		}
	}
	/// <summary>
	/// Order and TypeOfDish read straight through dishWish, so they work only after Awake has
	/// assigned it.
	/// </summary>
	public Dish Order
	{
		get{
			return dishWish.Order;
		}
	}
	public DishWishController.DishType TypeOfDish
	{
		get{
			return dishWish.Order.TypeOfDish;
		}
	}
	public GuestSoundController soundController { get; private set; } = null;
	/// <summary>
	/// GoSleep passes this to dishWish.ChangeWaitTime, so it sets how long a hotel guest sleeps
	/// before wanting to pay.
	/// </summary>
	private float sleepTime = 20f;

	public GuestRaces GuestRace;
	/// <summary>
	/// Held props that SwitchItemStatus shows or hides by item type; 7 is only the starting
	/// capacity.
	/// </summary>
	public List<ItemDescription> Equipment = new List<ItemDescription>(7);
	public GuestState CurrentState = GuestState.Incoming;
	/// <summary>
	/// Looked up again from destTable on every read, and null until GoToSeat stores a table.
	/// </summary>
	public TableController Table
	{
		get{
			if(destTable != null){
				return destTable.GetComponent<TableController>();
			}
			return null;
		}
	}

	public RoomController Room
	{
		get{
			if (destRoom != null ) {
				return destRoom.GetComponent<RoomController>();
			}
			return null;
		}
	}
	/// <summary>
	/// Read once in Start; WantToPay uses it to decide whether the bubble keeps updating.
	/// </summary>
	private bool HappyMealBoostEnabled;
	
	private CharacterController controller;
	private Animator animator;
	private GameObject destTable;
	private RoomController destRoom;
	[HideInInspector]
	public DishWishController dishWish;
	private GameObject DishWishCanvas;
	private SphereCollider sphereCollider;
	private GameObject modelGameObj;
	public int stoolIdx;
	/// <summary>
	/// Pending transition stored by SetNextState. Action acts on it, and its Seating and
	/// WaitingForBaggage cases set it back to Null.
	/// </summary>
	private GuestState nextState = GuestState.Null;
	private ParticleSystem particleMoney;
	private GuestMovement guestMovement;
	private bool isEating;

	public enum GuestRaces
	{
		Human,
		Vampire
	}

	public enum GuestState
	{
		Null,
		Incoming,
		WaitingInQueue,
		Walking,
		Seating,
		Destroy,
		WaitingForOrder,
		WantToPay,
		WaitingForBaggage,
		InsideRoom,
		WantToPayForRoom
	}

	public enum NeedTypes
	{
		Restaurant,
		Hotel,
	}

	public enum GuestTypes
	{
		Wanted, 
		Unwanted
	}

	void Awake()
	{
		soundController = GetComponent<GuestSoundController>();
		particleMoney = transform.GetComponentInChildren<ParticleSystem>();
		guestMovement = GetComponent<GuestMovement>();
		controller = GetComponent<CharacterController>();
		animator = transform.GetComponentInChildren<Animator>();
		sphereCollider = GetComponent<SphereCollider>();
		// Needs a direct child named DishWishCanvas that holds the DishWishController.
		DishWishCanvas = gameObject.transform.Find("DishWishCanvas").gameObject;
		dishWish = DishWishCanvas.transform.GetComponentInChildren<DishWishController>();
	}

	void Start()
	{
		if(particleMoney != null)
		{
			var emission = particleMoney.emission;
			emission.enabled = false;
		}
		gameObject.layer = LayerMask.NameToLayer("Guest");
		HappyMealBoostEnabled = Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.HappyMeal);
		
		// Checks only the direct children of the Animator's transform; the first one tagged
		// ModelRenderer is what HideGuestIntoRoom and ShowGuestOutsideTheRoom switch on and off.
		foreach (Transform child in transform.GetComponentInChildren<Animator>().transform)
		{
			if (child.gameObject.tag == "ModelRenderer")
			{
				modelGameObj = child.gameObject;
				break;
			}
		}

		// Applies each item's own Visible flag before anything else changes the props.
		SetItemsInHand();

		DishWishCanvas.GetComponent<Canvas>().worldCamera = Camera.main;
		DishWishCanvas.GetComponent<Canvas>().sortingLayerName = "Guest";

		// During some tutorial steps the wish is set for the tutorial; in all other cases
		// dishWish.SetAction picks it. Either way the bubble stays hidden until Action shows it.
		if(!TutorialISActiveAndSetActions())
		{
			dishWish.SetAction();
		}
		dishWish.gameObject.SetActive(false);
	}

	void Update()
	{
		// In every state, each bubble image is put 0.66 units above the guest's position every
		// frame. Each child of DishWishCanvas must have an Image.
		if (DishWishCanvas != null)
		{
			if (CurrentState != GuestState.InsideRoom 
				&& CurrentState != GuestState.WaitingForBaggage 
				&& CurrentState != GuestState.WantToPayForRoom)
			{
				foreach (Transform child in DishWishCanvas.transform)
				{
					child.gameObject.GetComponent<Image>().transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.66f, gameObject.transform.position.z);
				}
			}
			else
			{
				foreach (Transform child in DishWishCanvas.transform)
				{
					child.gameObject.GetComponent<Image>().transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.66f, gameObject.transform.position.z);
				}
			}
		}
	}

	/// <summary>
	/// Shows the bubble and restarts its updates before acting on the queued state.
	/// </summary>
	public void Action() {
		dishWish.gameObject.SetActive(true);
		dishWish.DoUpdate = true;

		switch (nextState) {
			case GuestState.Seating:
				CurrentState = nextState;
				nextState = GuestState.Null;
				
				animator.SetTrigger("SitAtTheTable");

				Vector3 destPosition = Vector3.zero;
				if(destTable != null)
				{ 
					// Finds the stool whose StoolId equals stoolIdx and takes its height as 0. If
					// the stool has no seat position, destPosition stays Vector3.zero and the
					// guest is placed there.
					var seatPosition = destTable.GetComponent<TableController>().Stools.Find(x => x.StoolId == stoolIdx).SeatPosition;
					if (seatPosition != null)
					{ 
						destPosition = seatPosition.transform.position;
						destPosition.y = 0;
						transform.LookAt(destPosition);
					}
					transform.position = destPosition;
					var lookposition = destTable.GetComponent<TableController>().LookPosition;
					if (lookposition != null)
					{
						transform.LookAt(lookposition.transform.position);
						// Drops the vertical part of the look direction so the guest stays
						// upright; for example, forward (0.6, -0.8, 0) becomes a flat (0.6, 0, 0)
						// heading.
						transform.rotation = Quaternion.LookRotation(new Vector3(transform.forward.x, 0, transform.forward.z));
					}

					//Sprawdź czy jest aktywny tutorial - jak tak poinformuj tutorial o zmianie stanu
					IfTutorialIsActiveChangeTutorialState();
				}
				break;
			case GuestState.Destroy:
				// The guest is removed from the list before the count is checked, so the last
				// guest to leave sets GameOver.
				GuestQueue.Instance.GuestsOnScene.Remove(this.gameObject);
				Destroy(gameObject);

				if(GuestQueue.Instance.GuestsOnScene.Count == 0)
				{
					Gameplay.Instance.GameOver = true;
				}

				// The tutorial moves on for a vampire restaurant guest in the second game, and for
				// any hotel guest or unwanted guest.
				if(GuestNeed.Equals(GuestController.NeedTypes.Restaurant) && GuestRace.Equals(GuestRaces.Vampire) && Gameplay.Instance.SecondGame)
				{
					IfTutorialIsActiveChangeTutorialState();
				}
				else if (!GuestNeed.Equals(GuestController.NeedTypes.Restaurant) || GuestType.Equals(GuestTypes.Unwanted))
				{
					IfTutorialIsActiveChangeTutorialState();
				}
				break;
			case GuestState.WaitingForBaggage:
				DebugHelper.Log("Dotarl do pokoju");
				// A guest who is already asleep keeps its state and bubble, but is still hidden
				// into the room.
				if (!isSleeping)
				{
					CurrentState = nextState;
					dishWish.ChangeBubbleStatus(TextureManager.Instance.StatusBaggage);
				}

				nextState = GuestState.Null;
				HideGuestIntoRoom();

				//Sprawdź czy jest aktywny tutorial - jak tak poinformuj tutorial o zmianie stanu
				IfTutorialIsActiveChangeTutorialState();
				break;
			case GuestState.Null:
				//Sprawdź czy jest aktywny tutorial - jak tak poinformuj tutorial o zmianie stanu
				IfTutorialIsActiveChangeTutorialState();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Stores the table and stool for Action's Seating case and for the Table property.
	/// </summary>
	public void GoToSeat(GameObject destTable, int stoolIdx, float minDist = 0.1f) {
		dishWish.ChangeRestaurantStatusToDish();
		guestMovement.GoToSeat(destTable, stoolIdx, minDist);
		this.destTable = destTable;
		this.stoolIdx = stoolIdx;
		dishWish.ChangeMoodToUpper();
		dishWish.gameObject.SetActive(false);
	}
 
	private void ShowJunk()
	{
		if(destRoom != null)
		{
			destRoom.ShowJunk();
		}
	}

	/// <summary>
	/// Called through dishWish.FinishedSleeping, which GoSleep sets; the callback is cleared here.
	/// Without a room, only isSleeping changes.
	/// </summary>
	private void WantToPayForRoom()
	{
		isSleeping = false;
		DebugHelper.Log($"[WantToPayForRoom] destRoom: {destRoom}");
		if(destRoom != null)
		{
			IfTutorialIsActiveChangeTutorialState();
			dishWish.FinishedSleeping = null;
			CurrentState = GuestState.WantToPayForRoom;
			dishWish.ChangeBubbleStatus(TextureManager.Instance.StatusWantToPay);
			dishWish.DoUpdate = true;
			destRoom.CurrentStatus = RoomController.GuestRoomStatus.WantToPay;
			destRoom.HideJunk();
		}
	}

	/// <summary>
	/// The baggage leaves the guest's hand and is registered with BaggageController under the room
	/// number; LeaveRoom removes it again.
	/// </summary>
	public void GoToRoom(RoomController roomController, float minDist = 0.1f) {
		guestMovement.GoToRoom(roomController, minDist);
		destRoom = roomController;
		dishWish.ChangeMoodToUpper();
		dishWish.gameObject.SetActive(false);
		DisableItem(ItemDescription.ItemType.Bagage);
		BaggageController.Instance.AddBaggage(roomController.RoomNumber);
	}
 
	public void LeaveFromLine() {
		guestMovement.LeaveFromLine();
	}
 
	public void EnableItems(List<ItemDescription.ItemType> itemTypes)
	{
		foreach (var item in itemTypes)
		{
			SwitchItemStatus(item, true);
		}
	}

	public void EnableItem(ItemDescription.ItemType itemType)
	{
		SwitchItemStatus(itemType, true);
	}

	public void DisableItems(List<ItemDescription.ItemType> itemTypes)
	{
		foreach (var item in itemTypes)
		{
			SwitchItemStatus(item, false);
		}
	}

	public void DisableItem(ItemDescription.ItemType itemType)
	{
		SwitchItemStatus(itemType, false);
	}
 
	public bool IsEating() {
		return isEating;
	}
 
	/// <summary>
	/// A dish counts as a drink when its enum name contains "Drink". Drinks show the Cup, and other
	/// dishes show the Knife and Fork. Orders with garlic do not raise the mood.
	/// </summary>
	public void EatingStart(bool isOrderWithGarlic) {
		isEating = true;
		if(Order.TypeOfDish.ToString().Contains("Drink"))
		{
			animator.SetTrigger("Drinking");
			if(Equipment.Exists(x => x.Item.Equals(ItemDescription.ItemType.Cup)))
			{
				Equipment.Find(x => x.Item.Equals(ItemDescription.ItemType.Cup)).GameObj.SetActive(true);
			}
		}
		else
		{
			animator.SetBool("Eating", true);
			soundController.PlayPrzezuwanieSound();
			soundController.PlaySztucceSound();
			foreach (var item in Equipment)
			{
				if(item.GameObj != null)
				{
					if(item.Item == ItemDescription.ItemType.Knife || item.Item == ItemDescription.ItemType.Fork)
					item.GameObj.SetActive(true);
				}
			}
		}
		if(!isOrderWithGarlic)
		{
			dishWish.ChangeMoodToUpper();
		}
		dishWish.gameObject.SetActive(false);
	}

	public void EatingEnd() {
		isEating = false;
		soundController.StopPrzezuwanieAndSztucceSound();
		soundController.PlayBekanieSound();
		animator.SetBool("Eating", false);
		// The int overload returns 0 to 299. A Wanted guest with a result of 151 to 299 asks for a
		// drink after food (outside the tutorial) and otherwise pays. The later branches are
		// reached only by Unwanted guests. For example, an unwanted vampire with a result of 220,
		// while time is not over and no tutorial runs, wants a drink.
		var result = UnityEngine.Random.Range(0,300);

		if (GuestType.Equals(GuestTypes.Wanted))
		{
			if(result>150)
			{
				if(!Order.TypeOfDish.ToString().Contains("Drink") && !TutorialPlayController.IsActive)
				{
					WantDrink();
				}
				else
				{
					WantToPay();
				}
			}
			else
			{
				WantToPay();	
			}
		}
		else if (GuestType.Equals(GuestTypes.Unwanted) && Gameplay.Instance.TimeIsOver)
		{
			Table.EatingEnd(this);
			LeaveScene();
		}
		else if(!GuestRace.Equals(GuestRaces.Human) && result > 200 && !TutorialPlayController.IsActive)
		{
			WantDrink();
		}
		else
		{
			UnwantedWantAnotherOrder();
		}

		//Sprawdź czy jest aktywny tutorial - jak tak poinformuj tutorial o zmianie stanu
		IfTutorialIsActiveChangeTutorialState();
	}

	/// <summary>
	/// Sets the state back to Seating so the guest waits at the table for the drink.
	/// </summary>
	private void WantDrink()
	{	
		HideItemsAndSetDirtyDish();

		dishWish.ChooseDrink();
		dishWish.DoUpdate = true;
		CurrentState = GuestState.Seating;
	}

	private void UnwantedWantAnotherOrder()
	{
		dishWish.SetAction();
		dishWish.ChangeRestaurantStatusToDish();
		HideItemsAndSetDirtyDish();
		dishWish.DoUpdate = true;
		CurrentState = GuestState.Seating;
	}

	/// <summary>
	/// With the HappyMeal boost on, the bubble stops updating while the guest waits to pay.
	/// </summary>
	private void WantToPay()
	{
		HideItemsAndSetDirtyDish();
		if (HappyMealBoostEnabled)
		{
			dishWish.DoUpdate = false;
		}
		else
		{
			dishWish.DoUpdate = true;
		}
		dishWish.ChangeBubbleStatus(TextureManager.Instance.StatusWantToPay);
		CurrentState = GuestState.WantToPay;
		// Invoke finds the method by its name, so renaming CashSound would stop the sound.
		Invoke("CashSound", .7f);
	}

	void CashSound()
	{
		soundController.PlayCashHandler();
	}

	/// <summary>
	/// Requires a table, because it reports the end of eating through Table.
	/// </summary>
	private void HideItemsAndSetDirtyDish()
	{
		List<ItemDescription.ItemType> items = new List<ItemDescription.ItemType>();
		items.Add(ItemDescription.ItemType.Fork);
		items.Add(ItemDescription.ItemType.Knife);
		items.Add(ItemDescription.ItemType.Cup);
		DisableItems(items);

		Table.EatingEnd(this);
		dishWish.gameObject.SetActive(true);
	}

	/// <summary>
	/// LeaveScene runs before the payout. The money comes from dishWish.CurrentMood, read after
	/// ChangeMoodToUpper.
	/// </summary>
	public void PayForOrder(bool fromHotel) {

		AchievementsController.Instance.AddAchievementOccurence("ServeXGuests");
		if (GuestType.Equals(GuestTypes.Wanted) && GuestRace.Equals(GuestRaces.Vampire))
		{
			AchievementsController.Instance.AddAchievementOccurence("ServeXVampires");
		}
		if(GuestType.Equals(GuestTypes.Wanted) && GuestRace.Equals(GuestRaces.Human))
		{
			AchievementsController.Instance.AddAchievementOccurence("ServeXHumans");
		}

		dishWish.ChangeMoodToUpper();
		dishWish.gameObject.SetActive(false);
		
		LeaveScene();

		var money = Gameplay.Instance.GetMoneyForClient(dishWish.CurrentMood, fromHotel);
		SpawnMoney(money);
	}

	private void SpawnMoney(int money)
	{
		GameObject go = Instantiate(Gameplay.Instance.PrefabPointsOverlay);

		if (go != null)
		{
			go.GetComponentInChildren<Text>().text = money.ToString();
			go.transform.SetParent(ReferenceController.Instance.CanvasHUD.transform);
			if (DishWishCanvas != null)
			{
				// The loop stops after its first pass, so the overlay is placed once, at the
				// guest's x and z and a height of 0.66, and only if the canvas has a child.
				foreach (Transform child in DishWishCanvas.transform)
				{
					go.transform.localScale = new Vector3(1, 1, 1);
					go.transform.position = new Vector3(gameObject.transform.position.x, 0.66f, gameObject.transform.position.z);
					break;
				}
			}
		}

		var emission = particleMoney.emission;
		emission.enabled = true;
		particleMoney.Play();

	}

	/// <summary>
	/// Turns off the controller and collider so the hidden guest does not collide with anything.
	/// Room must be set.
	/// </summary>
	public void HideGuestIntoRoom() {
		Room.OpeningOrClosingDoorSound();
		controller.enabled = false;
		sphereCollider.enabled = false;
		Debug.Log(modelGameObj);
		modelGameObj.SetActive(false);
		dishWish.DoUpdate = true;
	}
 
	public void ShowGuestOutsideTheRoom() {
		Room.OpeningOrClosingDoorSound();
		dishWish.gameObject.SetActive(false);
		controller.enabled = true;
		sphereCollider.enabled = true;
		modelGameObj.SetActive(true);
		dishWish.gameObject.SetActive(false);
		EnableItem(ItemDescription.ItemType.Bagage);
	}

	/// <summary>
	/// Set by GoSleep and cleared by WantToPayForRoom; Action checks it before showing the baggage
	/// status.
	/// </summary>
	public bool isSleeping { get; private set; }
	public void GoSleep() {
		IfTutorialIsActiveChangeTutorialState();
		isSleeping = true;
		soundController.PlayZiewanieSound();
		dishWish.ChangeToHappyMood();
		// Registers the callback before the wait time is set, so the end of the sleep timer leads
		// to WantToPayForRoom.
		dishWish.FinishedSleeping = WantToPayForRoom;
		dishWish.ChangeWaitTime(sleepTime);
		dishWish.ChangeBubbleStatus(TextureManager.Instance.StatusSleeping);
		dishWish.DoUpdate = true;
	}
	
	private void SwitchItemStatus(ItemDescription.ItemType itemType, bool visible)
	{
		foreach (ItemDescription item in Equipment)
		{
			if(item.GameObj != null && item.Item == itemType)
			{
				item.GameObj.SetActive(visible);
			}
		}
	}
 
	/// <summary>
	/// Clears the baggage for the room. A guest still in WaitingForBaggage frees the room; a guest
	/// in WantToPayForRoom leaves it through GuestLeaveRoomAngry.
	/// </summary>
	public void LeaveRoom() {
		BaggageController.Instance.RemoveBaggage(Room.RoomNumber);
		QuasimodoActionController.DisableBaggage(Room.RoomNumber);
		ShowGuestOutsideTheRoom();
		if (CurrentState.Equals(GuestState.WaitingForBaggage))
		{
			Room.SetFree();
		}
		if(CurrentState.Equals(GuestState.WantToPayForRoom))
		{
			Room.GuestLeaveRoomAngry();
		}
		LeaveScene();
	}
 
	public void LeaveScene() {
		// The table seat is released first, while destTable can still be looked up.
		if(Table != null)
		{
			Table.LeaveTableAndLeaveDirtyDish(this.gameObject);
		}
		dishWish.gameObject.SetActive(false);
		guestMovement.LeaveScene();
	}
 
	public void ScarySeatingUnwantedGuest() {
		if (GuestRace.Equals(GuestRaces.Vampire))
			AchievementsController.Instance.AddAchievementOccurence("ScaryVampiresXTimes");
		else
			AchievementsController.Instance.AddAchievementOccurence("ScaryLunaticsXTimes");
		AchievementsController.Instance.AddAchievementOccurence("ExpelXUnwantedGuests");
		soundController.PlayScarySound();
		// The scary icon is a sibling of the bubble, found under dishWish's parent.
		Transform scaryIcon = dishWish.transform.parent.FindChild("scary");
		if (scaryIcon != null)
		{
			scaryIcon.GetComponent<Image>().enabled = true;
		}
		guestMovement.ChangeSpeed(1.2f);
		dishWish.gameObject.SetActive(false);
		animator.SetTrigger("ScaryUnwanted");
	}
 
	public void ScaryStandingUnwantedGuest() {
		AchievementsController.Instance.AddAchievementOccurence("ExpelXUnwantedGuests");
		soundController.PlayScarySound();
		Transform scaryIcon = dishWish.transform.parent.FindChild("scary");
		if (scaryIcon != null)
		{
			scaryIcon.GetComponent<Image>().enabled = true;
		}
		dishWish.gameObject.SetActive(false);
		animator.SetTrigger("ScaryFromQueque");
		guestMovement.ChangeSpeed(1.2f);
		LeaveFromLine();
	}
 
	public void PlayWaitingAnimation()
	{
		animator.SetTrigger("Waiting");
	}

	private void SetItemsInHand()
	{
		foreach (var item in Equipment)
		{
			if(item.GameObj != null)
		{
			item.GameObj.SetActive(item.Visible);
		}
		}

	}

	public void SetNextState(GuestState state) {
		nextState = state;
	}

	/// <summary>
	/// The 0.3 height check means StairsUp fires only when entering from below, and StairsDown only
	/// when entering from above.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("GuestController: OnTriggerEnter: " + other.gameObject.name);

		if (other.gameObject.name == "schodyup")
		{
			if (animator != null)
			{
				if (gameObject.transform.position.y < 0.3f)
				{	
					animator.SetTrigger("StairsUp");
				}
			}
		}
		if (other.gameObject.name == "schodydown")
		{
			if (animator != null)
			{
				if (gameObject.transform.position.y > 0.3f)
				{
					animator.SetTrigger("StairsDown");
				}
			}
		}
	}
 
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "schodyup" || other.gameObject.name == "schodydown")
		{
			if (animator != null)
			{
				animator.SetTrigger("StopStairs");
			}
		}
	}

	public void PauseAudio(bool paused)
	{
		soundController.PauseAudio(paused);
	}

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means only enabled guests pause their
		// audio.
		HomeButton.gamePausedPropertyChanged += PauseAudio;
	}

	void OnDisable()
	{
		HomeButton.gamePausedPropertyChanged -= PauseAudio;
	}

	private bool TutorialISActiveAndSetActions()
	{
		var tutorial = FindObjectOfType<TutorialPlayController>();

		// The && parts bind before ||. Restaurant is preset in state None, or in VampireGuest
		// during the second game; Hotel is preset in TakeTablePayment.
		if (TutorialPlayController.IsActive && tutorial.GetTutorialState().Equals(TutorialPlayController.TutorialState.None) || TutorialPlayController.IsActive && tutorial.GetTutorialState().Equals(TutorialPlayController.TutorialState.VampireGuest) && Gameplay.Instance.SecondGame)
		{
			dishWish.TutorialSetAction(NeedTypes.Restaurant);
			return true;
		}
		else if (TutorialPlayController.IsActive && tutorial.GetTutorialState().Equals(TutorialPlayController.TutorialState.TakeTablePayment))
		{
			dishWish.TutorialSetAction(NeedTypes.Hotel);
			return true;
		}
		return false;
	}

	private void IfTutorialIsActiveChangeTutorialState()
	{
		if (TutorialPlayController.IsActive)
		{
			var tutorial = FindObjectOfType<TutorialPlayController>();

			if (tutorial.GetTutorialState().Equals(TutorialPlayController.TutorialState.GoToVampireWithOrder))
			{
				DeactivateTwoTutorial();
				// The count goes up only from 1 to 2 here, and from 2 to 3 below, so a repeat call
				// does not skip a value.
				if(UserSettings.Instance.Level1PlayedGames == 1)
				{
					UserSettings.Instance.Level1PlayedGames += 1;
				}
			}
			else if (tutorial.GetTutorialState().Equals(TutorialPlayController.TutorialState.GoToLunaticWithScaryDish))
			{
				DeactivateThirdTutorial();
				if(UserSettings.Instance.Level1PlayedGames == 2)
				{
					UserSettings.Instance.Level1PlayedGames += 1;
				}
			}
			else{
				tutorial.ChangeState();
			}
		}
	}
 
	private void DeactivateTwoTutorial()
	{
		Gameplay.Instance.TutorialTwoDeactivate();
		var tutorial = FindObjectOfType<TutorialPlayController>();
		tutorial.DeactivateTutorial();
	}

	private void DeactivateThirdTutorial()
	{
		Gameplay.Instance.TutorialThirdDeactivate();
		var tutorial = FindObjectOfType<TutorialPlayController>();
		tutorial.DeactivateTutorial();

	}

	public void SetTrigger(string trigger)
	{
		animator.SetTrigger(trigger);
	}

	public bool IsLunatic()
	{
		// True only for an Unwanted Human.
		return GuestRace.Equals(GuestRaces.Human) && GuestType.Equals(GuestTypes.Unwanted);
	}

	public bool WantGuestPay()
	{
		return CurrentState.Equals(GuestState.WantToPay);
	}
}
