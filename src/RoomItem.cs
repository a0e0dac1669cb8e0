/*
 * Acts as the clickable price hitbox for a multi-level purchase that opens rooms one by one, built
 * on Item. roomsInformation ties each item level to a RoomController, and the hitbox sits on the
 * icon marker of the next room to unlock. A click passes the tutorial gate and opens the store
 * confirmation window, which is handed this object. Buy then takes the money, records the purchase
 * through ItemController, refreshes which rooms are open, and plays the unlock particle. It hides
 * the hitbox once the item reaches its maximum level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomItem : Item
{
	[System.Serializable]
	public struct RoomInformation
	{
		public RoomController Room;
		/// <summary>
		/// 1-based: the entry with roomLevel n opens once the item's level reaches n.
		/// </summary>
		public int roomLevel;
	}

	public List<RoomInformation> roomsInformation;
	public GameObject roomsIconMarkers;

	#region Instance
	private static RoomItem _Instance;
	public static RoomItem Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<RoomItem>();
			}

			return _Instance;
		}
	}
	#endregion

	void Awake()
	{
		if (_Instance == null)
		{
			_Instance = this;
		}
		else if (this != _Instance)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		// Ustawiamy cenę na hitboxie
		gameObject.GetComponentInChildren<Text>().text = ItemPrice.ToString();

		// Without a loaded record, the hitbox keeps its scene position and the rooms stay as
		// authored.
		if (ItemController.level != null)
		{
			itemLevel = ItemController.level.CheckItemLevel(ItemId);
			if (itemLevel >= 0)
			{
				ActivateObject();
				EnableFunctionality();
			}

			// A fully bought item needs no hitbox.
			if (itemLevel == ItemController.level.MaxItemLevel(ItemId))
			{
				gameObject.SetActive(false);
			}
		}

		// Ustawiamy HitBox na odpowiednim pokoju
		if (ItemController.level != null && itemLevel != ItemController.level.MaxItemLevel(ItemId))
		{
			gameObject.GetComponent<RectTransform>().localPosition = GetPositionInformation(itemLevel);
		}

		GetComponent<Button>().onClick.AddListener(() => ShowConfirmation());
	}

	public Vector2 GetPositionInformation(int itemLevel)
	{
		// Looks up the room one above the given level, then the marker under roomsIconMarkers
		// named after that room; level 2 yields the marker of the roomLevel 3 room. When no entry
		// matches, List.Find returns a default struct whose Room is null.
		return roomsIconMarkers.transform.FindChild(roomsInformation.Find(x => x.roomLevel == itemLevel + 1).Room.gameObject.name).GetComponent<RectTransform>().localPosition;
	}

	public GameObject GetParticle(string doorName)
	{
		return particleObj.transform.Find(doorName).gameObject;
	}

	public void ActivateObject()
	{
		// For an item at level 2 of 5, rooms 1 and 2 are enabled with their wood hidden. Rooms 3
		// to 5 are disabled, show wood and have their particle turned off.
		for (int i = 1; i <= ItemController.level.MaxItemLevel(ItemId); i++)
		{
			if (i > ItemController.level.CheckItemLevel(ItemId))
			{
				var room = roomsInformation.Find(x => x.roomLevel == i);
				room.Room.enabled = false;
				room.Room.wood.SetActive(true);
				room.Room.particle.SetActive(false);
			}
			else
			{
				var room = roomsInformation.Find(x => x.roomLevel == i);
				room.Room.enabled = true;
				room.Room.wood.SetActive(false);
			}
		}
	}

	public void Buy()
	{
		// Does nothing when money falls short; no message is shown here.
		if (UserSettings.Instance.Money >= ItemPrice)
		{
			AchievementsController.Instance.AddAchievementOccurence("SpendXMoneyOnFurnitures", ItemPrice);
			AchievementsController.Instance.AddAchievementOccurence("FirstRoom");

			ItemPurchased = true;
			// Read before BuyItem, so itemLevel holds the level from before this purchase.
			itemLevel = ItemController.level.CheckItemLevel(ItemId);

			UserSettings.Instance.SubtractMoney(ItemPrice);
			ItemController.Instance.BuyItem(ItemId);

			ActivateObject();

			if (ItemController.level.CheckItemLevel(ItemId) == ItemController.level.MaxItemLevel(ItemId))
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.GetComponent<RectTransform>().localPosition = GetPositionInformation(ItemController.level.CheckItemLevel(ItemId));
			}

			//Activate
			var unlockedRoom = roomsInformation.Find(x => x.roomLevel == ItemController.level.CheckItemLevel(ItemController.ItemType.Door));
			// The room picked is the one whose roomLevel equals the Door level, whatever ItemId
			// is. Its particle is shown and then handed to ItemController, which plays it and
			// switches it off later.
			GetParticle(unlockedRoom.Room.gameObject.name).SetActive(true);
			ItemController.Instance.SimulateParticle(GetParticle(unlockedRoom.Room.gameObject.name));

			if (ItemController.level.AllTablesWasBought())
			{
				AchievementsController.Instance.AddAchievementOccurence("AllRooms" + ItemController.level.levelName);
			}
		}
	}

	public void ShowConfirmation()
	{
		if (IfTutorialUiIsActiveChangeState())
		{
			Gameplay.Instance.PlayClickSound();
			ConfirmationWindowGameStore.Instance.ChangePosition(GetComponent<RectTransform>().localPosition);
			ConfirmationWindowGameStore.Instance.gameObject.SetActive(true);
			ConfirmationWindowGameStore.Instance.roomItem = this;
			// item is cleared so the window acts on this room purchase alone.
			ConfirmationWindowGameStore.Instance.item = null;
			ConfirmationWindowGameStore.Instance.ShowPanel();
		}
	}

	private bool IfTutorialUiIsActiveChangeState()
	{
		// Outside the tutorial every click passes. During the tutorial, only the NextToDoor item
		// in the BuyItem step passes, and that click also advances the tutorial.
		if (TutorialUI.IsActive)
		{
			TutorialUI tutorialUI = FindObjectOfType<TutorialUI>();

			if (tutorialUI != null && tutorialUI.GetTutorialState().Equals(TutorialUI.TutorialUIState.BuyItem) && ItemId.Equals(ItemController.ItemType.NextToDoor))
			{
				tutorialUI.ChangeState();
				return true;
			}

			return false;
		}

		return true;
	}

}
