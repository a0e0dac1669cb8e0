/*
 * Walks a CharacterController between named scene markers. Callers ask for destinations through
 * the action methods, which act at once when the character already stands idle at the place, and
 * otherwise queue it in goingToList. Each frame, once the current target is reached or nothing is
 * moving, Update advances along MidMarkerPoints. MidMarkerPoints is a path of marker objects that
 * GoToMarkerPoint builds from fixed routes in MarkerPointController.ways. When the path's head is
 * the queued destination, the action controller is told WillStop. AfterStop then removes that
 * destination and clears the path. Motion is a yaw-only turn toward the target plus forward
 * SimpleMove, and stair events swap the speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]
public class QuasimodoMovement : MonoBehaviour
{
    /// <summary>
    /// Floor height; Update snaps the character back to it whenever y drops below zero.
    /// </summary>
    private const float yPosition = 0f;
    /// <summary>
    /// Marker the path last advanced to; it starts at Baggage and is the starting point for every
    /// new route.
    /// </summary>
    private MarkerPointController.MarkerPointType currentMarkerPoint = MarkerPointController.MarkerPointType.Baggage;

    public float speed;
    public float rotationSpeed;

    /// <summary>
    /// Distance on the XZ plane within which a target counts as reached.
    /// </summary>
    public float minDistance = 0.21f;

    /// <summary>
    /// Set by GoToTraschan, GoForBaggage and GoToTheRoom when they queue; AfterStop resets it to
    /// Unknown.
    /// </summary>
    private DestinationPlace _goingTo = DestinationPlace.Unknown;

    public DestinationPlace GoingTo
    {
        get
        {
            return _goingTo;
        }
    }

    /// <summary>
    /// Every scene marker, taken from ReferenceController in Start; markers are looked up by their
    /// Order.
    /// </summary>
    private List<GameObject> MarkerPoints;

    /// <summary>
    /// Path still to walk; index 0 is the marker being headed for or stood on.
    /// </summary>
    private List<GameObject> MidMarkerPoints = new List<GameObject>();

    [HideInInspector]
    public List<RoomController> roomsToCheck = new List<RoomController>();

    public Canvas CanvasIcons;
    private Camera mainCamera;
    private CharacterController controller;
    private QuasimodoController quasimodo;
    private Vector3 _targetPosition;

    /// <summary>
    /// Queue of destinations; index 0 is the current goal and AfterStop removes it.
    /// </summary>
    List<MarkerPointController.MarkerPointType> goingToList = new List<MarkerPointController.MarkerPointType>();

    /// <summary>
    /// False means Update treats the character as arrived and looks for the next step.
    /// </summary>
    private bool isMoving;
    Vector3 blockedPosition;

    private ReferenceController referenceController;
    private QuasimodoActionController quasimodoActionController;

    public static event wrongDecision onWrongClick;

    public delegate void wrongDecision();

    void Start()
    {
        quasimodoActionController = GetComponent<QuasimodoActionController>();

        referenceController      = ReferenceController.Instance;
        MarkerPoints             = referenceController.MarkerPoints;
        mainCamera               = Camera.main;
        controller               = GetComponent<CharacterController>();
        quasimodo                = GetComponent<QuasimodoController>();
        // Starting with the target at the current position makes the first Update count as arrived
        // and go straight to the queue.
        _targetPosition          = transform.position;
    }

    void Update()
    {
        // SimpleMove applies gravity, so any sinking below zero is undone by snapping y back.
        if (transform.position.y < 0)
        {
            transform.position   = new Vector3(transform.position.x, yPosition, transform.position.z);
        }
        var currentPosition      = new Vector2(transform.position.x, transform.position.z);
        var targetPosition       = new Vector2(_targetPosition.x, _targetPosition.z);

        // Only XZ distance counts, so a height difference on stairs does not stop arrival; for
        // example, 0.2 < 0.21 counts as reached.
        if (Vector2.Distance(currentPosition, targetPosition) < minDistance || !isMoving)
        {
            // Fires when the path head is the current destination, passing that destination mapped
            // to a DestinationPlace.
            if (MidMarkerPoints.Count > 0 && goingToList.Count > 0 && MidMarkerPoints[0].GetComponent<MarkerPointController>().Order == goingToList[0])
                quasimodoActionController.WillStop(MarkerPointTypeToDestinationPlace(goingToList[0]));
            GoToNextPointOnUpdate();
        }

        RotateToTarget();

        if (isMoving)
        {
            Move();
        }
        UpdateCanvas();
        var fwd                  = transform.TransformDirection(Vector3.forward);
        DebugHelper.DrawRay(transform.position, fwd * 0.5f, Color.green);
    }

    /// <summary>
    /// Drops the reached head and targets the next marker only while more than one remains and the
    /// head is not the destination. The destination head stays until AfterStop clears the list. For
    /// example, path [Trash, Kitchen] toward Kitchen: at Trash, Trash is removed and Kitchen
    /// targeted; at Kitchen, one point remains and nothing is removed. Reads goingToList[0], so it
    /// relies on a queued destination whenever the path has two or more points.
    /// </summary>
    private void GoToNextPointOnUpdate()
    {
        if (MidMarkerPoints.Count > 1 &&  MidMarkerPoints[0].GetComponent<MarkerPointController>().Order !=  goingToList[0])
        {
            MidMarkerPoints.RemoveAt(0);
            _targetPosition = new Vector3(MidMarkerPoints[0].transform.position.x, gameObject.transform.position.y, MidMarkerPoints[0].transform.position.z);
            isMoving = true;
            currentMarkerPoint = MidMarkerPoints[0].GetComponent<MarkerPointController>().Order;
        }
        // An empty path with a queued goal starts a new route from currentMarkerPoint.
        if (goingToList.Count > 0 && MidMarkerPoints.Count == 0)
            GoToMarkerPoint(goingToList[0]);
    }

    private void UpdateCanvas()
    {
        // Icons are matched by name against QuasimodoController's order, baggage and trash objects
        // and placed 0.55 above the character. ReadyOrder2 is also shifted 0.1 along x.
        if (CanvasIcons != null)
        {
            foreach (Transform child in CanvasIcons.transform)
            {
                if (child.name.Equals(QuasimodoController.Instance.ReadyOrder1.name) ||
                    child.name.Equals(QuasimodoController.Instance.BaggageRoomNumber.name) ||
                    child.name.Equals(QuasimodoController.Instance.Trash.name))
                    child.gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.55f, gameObject.transform.position.z);

                if (child.name.Equals(QuasimodoController.Instance.ReadyOrder2.name))
                    child.gameObject.GetComponent<Image>().transform.position =
                        new Vector3(gameObject.transform.position.x + 0.1f, gameObject.transform.position.y + 0.55f, gameObject.transform.position.z);
            }
        }
    }

    public void LookAtRoom()
    {
        // Picks a marker whose Order name is contained in the current one but differs from it; for
        // example, Room101Entry finds Room101. Targeting it lets RotateToTarget turn the character
        // toward the room.
        GameObject roomCamera = referenceController.MarkerPoints.Find(x =>
                                                                      currentMarkerPoint.ToString().Contains(x.GetComponent<MarkerPointController>().Order.ToString()) &&
                                                                      !x.GetComponent<MarkerPointController>().Order.Equals(currentMarkerPoint));

        if (roomCamera != null)
        {
            _targetPosition = roomCamera.transform.position;
        }

        // Removes the first room to check from DestinationRoom; roomsToCheck itself keeps that
        // entry.
        if (QuasimodoController.Instance.DestinationRoom.Count > 0 && roomsToCheck.Count > 0)
        {
            QuasimodoController.Instance.DestinationRoom.Remove(roomsToCheck[0].GetRoomMarkerPoint());
        }
    }

    /// <summary>
    /// Needs a queued destination, since RemoveAt(0) throws on an empty list. Replacing the path
    /// makes the next destination build a fresh route from currentMarkerPoint.
    /// </summary>
    public void AfterStop()
    {
        quasimodo.SetCurrentAnimationState(QuasimodoController.AnimationState.Standing);
        _goingTo             = DestinationPlace.Unknown;
        goingToList.RemoveAt(0);

        isMoving = false;
        MidMarkerPoints = new List<GameObject>();
    }

    void RotateToTarget()
    {
        // LookRotation needs a non-zero direction, so a zero offset ends the turn here.
        if (_targetPosition - transform.position == Vector3.zero)
        {
            return;
        }

        var targetRotation   = Quaternion.LookRotation(_targetPosition - transform.position);
        // Zeroing x and z leaves a turn about the vertical axis, so the character never pitches
        // toward targets at other heights.
        targetRotation.x     = 0;
        targetRotation.z     = 0;

        // Each frame covers rotationSpeed × deltaTime of the remaining angle; for example, 5 ×
        // 0.02 = 0.1.
        transform.rotation   = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }

    private void Move()
    {
        var currentPosition  = new Vector2(transform.position.x, transform.position.z);
        var targetPosition   = new Vector2(_targetPosition.x, _targetPosition.z);
        if (Vector2.Distance(currentPosition, targetPosition) >= minDistance)
        {
            // Moves along the current facing rather than straight at the target, so the walk
            // curves while the turn catches up. SimpleMove takes units per second.
            controller.SimpleMove(transform.forward * speed);
            // The animation is set only on a change, so the walk state is not re-entered every
            // frame.
            if (quasimodo.currentAnimation != QuasimodoController.AnimationState.Walking)
                quasimodo.SetCurrentAnimationState(QuasimodoController.AnimationState.Walking);
        }
    }

    /// <summary>
    /// Speed from before the stairs, restored on StairExit.
    /// </summary>
    private float prevSpeed;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled character from reacting
        // to stair events.
        EventTrigger.StairEnter += SpeedOnStairs;
        EventTrigger.StairExit += NormalSpeed;
    }

    private void OnDisable()
    {
        EventTrigger.StairEnter -= SpeedOnStairs;
        EventTrigger.StairExit -= NormalSpeed;
    }

    void NormalSpeed()
    {
        speed            = prevSpeed;
    }

    void SpeedOnStairs()
    {
        prevSpeed        = speed;
        speed            = 0.7f;
    }

    #region GetSets

    public MarkerPointController.MarkerPointType GetCurrentMarker()
    {
        return currentMarkerPoint;
    }

    /// <summary>
    /// Maps a room entry marker to its room marker; any other marker is returned unchanged.
    /// </summary>
    public MarkerPointController.MarkerPointType RoomEntryToRoomMarker()
    {
        switch (currentMarkerPoint)
        {
            case MarkerPointController.MarkerPointType.Room201Entry:
                return MarkerPointController.MarkerPointType.Room201;
            case MarkerPointController.MarkerPointType.Room202Entry:
                return MarkerPointController.MarkerPointType.Room202;
            case MarkerPointController.MarkerPointType.Room203Entry:
                return MarkerPointController.MarkerPointType.Room203;
            case MarkerPointController.MarkerPointType.Room101Entry:
                return MarkerPointController.MarkerPointType.Room101;
            case MarkerPointController.MarkerPointType.Room102Entry:
                return MarkerPointController.MarkerPointType.Room102;
            case MarkerPointController.MarkerPointType.Room103Entry:
                return MarkerPointController.MarkerPointType.Room103;
            default:
                return currentMarkerPoint;
        }
    }

    public void GoToMarkerPoint(MarkerPointController.MarkerPointType markerPoint)
    {
        // Throws when no marker has the requested Order, so each requested type must exist in
        // MarkerPoints. Because the current marker heads the path, each AddToMidMarkerPoint call
        // resets currentMarkerPoint to that same value, and the checks below all see the starting
        // point.
        var marker           = MarkerPoints.Find(x => x.GetComponent<MarkerPointController>().Order == markerPoint).GetComponent<MarkerPointController>();

        var currentMarker    = MarkerPoints.Find(x => x.GetComponent<MarkerPointController>().Order == currentMarkerPoint);
        // The current point is first in the path, so GoToNextPointOnUpdate drops it before
        // walking; the target is reset to where the character stands, since a look at a room
        // may have left it on the room marker.
        MidMarkerPoints.Add(currentMarker);
        _targetPosition      = transform.position;

        // Branches on the target's enum name: lower rooms, upper rooms, the dish chest, and
        // everything else.
        if (marker.Order.ToString().StartsWith("Room1"))
        {
            GoToRoomDown(marker);
        }
        else if (marker.Order.ToString().StartsWith("Room2"))
        {
            GoToRoomUp(marker);
        }
        else if(marker.Order.ToString().StartsWith("ScaryDishChest"))
        {
            GoToScaryDishChest(markerPoint);
        }
        else
        {
            // Leaves an upper room by its own route; from Room201Entry the key is
            // DownFromRoom201Entry. A missing key throws KeyNotFoundException.
            if (currentMarkerPoint.ToString().StartsWith("Room2"))
                AddToMidMarkerPoint(MarkerPointController.ways["DownFrom" + currentMarkerPoint]);

            // Room101 and Room102 always go through DownRoomToCenter; Room103 does so only when
            // the target is a table.
            if (currentMarkerPoint.ToString().StartsWith("Room102") || 
                currentMarkerPoint.ToString().StartsWith("Room101") || 
                (currentMarkerPoint.ToString().StartsWith("Room103")
                && marker.Order.ToString().StartsWith("Table")))
                AddToMidMarkerPoint(MarkerPointController.ways["DownRoomToCenter"]);
            // From Room103 to anything but a table, the path goes by the dish chest.
            if (currentMarkerPoint.ToString().StartsWith("Room103")
                && !marker.Order.ToString().StartsWith("Table"))
            {
                List<MarkerPointController.MarkerPointType> list = new List<MarkerPointController.MarkerPointType>();
                list.Add(MarkerPointController.MarkerPointType.ScaryDishChest);
                AddToMidMarkerPoint(list);
            }

            // From the dish chest, the path goes by the kitchen first.
            if (currentMarkerPoint.ToString().StartsWith("ScaryDish"))
            {
                List<MarkerPointController.MarkerPointType> list = new List<MarkerPointController.MarkerPointType>();
                list.Add(MarkerPointController.MarkerPointType.Kitchen);
                AddToMidMarkerPoint(list);
            }
                

            // The destination is appended last, so the path's final point is the one that triggers
            // WillStop.
            List<MarkerPointController.MarkerPointType> endWay = new List<MarkerPointController.MarkerPointType>();
            endWay.Add(markerPoint);
            AddToMidMarkerPoint(endWay);
        }
    }

    /// <summary>
    /// From the lower floor, walks down to the centre and then up. Between upper entries, one
    /// direct route is added and the method returns before CenterToRoomUp. The path ends with the
    /// route's own markers; the target marker is not appended here.
    /// </summary>
    private void GoToRoomUp(MarkerPointController marker)
    {
        if (currentMarkerPoint.ToString().StartsWith("Room1"))
        {
            AddToMidMarkerPoint(MarkerPointController.ways["DownRoomToCenter"]);
            AddToMidMarkerPoint(MarkerPointController.ways["CenterToRoomUp"]);
        }
        else
        {
            if (marker.Order == MarkerPointController.MarkerPointType.Room201Entry &&
                (currentMarkerPoint == MarkerPointController.MarkerPointType.Room202Entry ||
                 currentMarkerPoint == MarkerPointController.MarkerPointType.Room203Entry))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["UpToRoom201"]);
                return;
            }

            else if (marker.Order == MarkerPointController.MarkerPointType.Room203Entry &&
                     (currentMarkerPoint == MarkerPointController.MarkerPointType.Room202Entry ||
                      currentMarkerPoint == MarkerPointController.MarkerPointType.Room201Entry))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["UpToRoom203"]);
                return;
            }

            else if (marker.Order == MarkerPointController.MarkerPointType.Room202Entry &&
                     (currentMarkerPoint == MarkerPointController.MarkerPointType.Room201Entry ||
                      currentMarkerPoint == MarkerPointController.MarkerPointType.Room203Entry))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["UpToRoom203"]);
                return;
            }

            // From the dish chest, the path passes the kitchen before the centre route.
            if (currentMarkerPoint == MarkerPointController.MarkerPointType.ScaryDishChest)
            {
                List<MarkerPointController.MarkerPointType> list = new List<MarkerPointController.MarkerPointType>();
                list.Add(MarkerPointController.MarkerPointType.Kitchen);
                AddToMidMarkerPoint(list);
            }

            AddToMidMarkerPoint(MarkerPointController.ways["CenterToRoomUp"]);
        }
    }

    /// <summary>
    /// From the upper floor, takes the room's way down and then the centre route named after the
    /// target, for example CenterToRoom102Entry. Between lower entries, one BetweenTo route is used
    /// and the method returns early.
    /// </summary>
    private void GoToRoomDown(MarkerPointController marker)
    {
        if (currentMarkerPoint.ToString().StartsWith("Room2"))
        {
            AddToMidMarkerPoint(MarkerPointController.ways["DownFrom" + currentMarkerPoint.ToString()]);
            AddToMidMarkerPoint(MarkerPointController.ways["CenterTo" + marker.Order.ToString()]);
        }
        else
        {
            if (marker.Order == MarkerPointController.MarkerPointType.Room101Entry &&
                (currentMarkerPoint == MarkerPointController.MarkerPointType.Room103Entry ||
                 currentMarkerPoint == MarkerPointController.MarkerPointType.Room102Entry))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["BetweenTo" + marker.Order]);
                return;
            }

            else if (marker.Order == MarkerPointController.MarkerPointType.Room103Entry &&
                     (currentMarkerPoint == MarkerPointController.MarkerPointType.Room102Entry ||
                      currentMarkerPoint == MarkerPointController.MarkerPointType.Room101Entry))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["BetweenTo" + marker.Order]);
                return;
            }

            else if (marker.Order == MarkerPointController.MarkerPointType.Room102Entry &&
                     (currentMarkerPoint == MarkerPointController.MarkerPointType.Room101Entry ||
                      currentMarkerPoint == MarkerPointController.MarkerPointType.Room103Entry))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["BetweenToRoom102Entry"]);
                return;
            }

            // From the dish chest, the path passes the kitchen before the centre route.
            if (currentMarkerPoint == MarkerPointController.MarkerPointType.ScaryDishChest)
            {
                List<MarkerPointController.MarkerPointType> list = new List<MarkerPointController.MarkerPointType>();
                list.Add(MarkerPointController.MarkerPointType.Kitchen);
                AddToMidMarkerPoint(list);
            }

            AddToMidMarkerPoint(MarkerPointController.ways["CenterTo" + marker.Order.ToString()]);
        }
    }

    /// <summary>
    /// Appends the route's markers in order and silently skips any type with no scene marker. It
    /// then targets the head unless the head is the marker already stood on. In that case the
    /// target stays at the character's position, and the next frame drops that head. Throws if the
    /// path is still empty.
    /// </summary>
    private void AddToMidMarkerPoint(List<MarkerPointController.MarkerPointType> list)
    {
        foreach (var marker in list)
        {
            var point            = MarkerPoints.Find(x => x.GetComponent<MarkerPointController>().Order == marker);
            if (point != null)
            {
                MidMarkerPoints.Add(point);
            }
        }

        if (!currentMarkerPoint.Equals(MidMarkerPoints[0].GetComponent<MarkerPointController>().Order))
            _targetPosition  = new Vector3(MidMarkerPoints[0].transform.position.x, gameObject.transform.position.y, MidMarkerPoints[0].transform.position.z);

        isMoving             = true;
        // Sets the current marker to the path head, which in GoToMarkerPoint is the starting
        // marker.
        currentMarkerPoint   = MidMarkerPoints[0].GetComponent<MarkerPointController>().Order;
    }

    public void AddToGoingToList(MarkerPointController.MarkerPointType markerPoint)
    {
        // Ignores requests while the game is paused by timeScale 0.
        if (Time.timeScale == 0)
            return;

        // Drops only a repeat of the last entry: Trash clicked twice queues once, but [Trash,
        // Kitchen, Trash] is allowed.
        if (goingToList.Count > 0 && goingToList[goingToList.Count - 1] == markerPoint)
            return;

        goingToList.Add(markerPoint);
    }

    DestinationPlace MarkerPointTypeToDestinationPlace(MarkerPointController.MarkerPointType markerPoint)
    {
        // Room entries and the listed room markers map to Room, and tables map to Table. Any type
        // not listed gives Unknown.
        switch (markerPoint)
        {
            case MarkerPointController.MarkerPointType.Baggage:
                return DestinationPlace.Baggage;
            case MarkerPointController.MarkerPointType.Kitchen:
                return DestinationPlace.Countertop;
            case MarkerPointController.MarkerPointType.Room201Entry:
            case MarkerPointController.MarkerPointType.Room202Entry:
            case MarkerPointController.MarkerPointType.Room203Entry:
            case MarkerPointController.MarkerPointType.Room101Entry:
            case MarkerPointController.MarkerPointType.Room102Entry:
            case MarkerPointController.MarkerPointType.Room103Entry:
            case MarkerPointController.MarkerPointType.Room101:
            case MarkerPointController.MarkerPointType.Room102:
            case MarkerPointController.MarkerPointType.Room103:
                return DestinationPlace.Room;
            case MarkerPointController.MarkerPointType.Table0:
            case MarkerPointController.MarkerPointType.Table1:
            case MarkerPointController.MarkerPointType.Table2:
                return DestinationPlace.Table;

            case MarkerPointController.MarkerPointType.Trash:
                return DestinationPlace.Trash;

            case MarkerPointController.MarkerPointType.ScaryDishChest:
                return DestinationPlace.ScaryDishChest;

            default:
                return DestinationPlace.Unknown;
        }
    }

    /// <summary>
    /// Turns a room marker into its entry marker, which is what the routing code compares against;
    /// other types pass through unchanged.
    /// </summary>
    private static MarkerPointController.MarkerPointType RoomMarkerToQuasimodoEntryMarker(MarkerPointController.MarkerPointType markerPoint)
    {
        if (markerPoint == MarkerPointController.MarkerPointType.Room101)
            markerPoint = MarkerPointController.MarkerPointType.Room101Entry;
        else if (markerPoint == MarkerPointController.MarkerPointType.Room102)
            markerPoint = MarkerPointController.MarkerPointType.Room102Entry;
        else if (markerPoint == MarkerPointController.MarkerPointType.Room103)
            markerPoint = MarkerPointController.MarkerPointType.Room103Entry;
        else if (markerPoint == MarkerPointController.MarkerPointType.Room201)
            markerPoint = MarkerPointController.MarkerPointType.Room201Entry;
        else if (markerPoint == MarkerPointController.MarkerPointType.Room202)
            markerPoint = MarkerPointController.MarkerPointType.Room202Entry;
        else if (markerPoint == MarkerPointController.MarkerPointType.Room203)
            markerPoint = MarkerPointController.MarkerPointType.Room203Entry;
        return markerPoint;
    }

    public void AddRoomToRoomsCheckList(RoomController roomToCheck)
    {
        roomsToCheck.Add(roomToCheck);
    }

    #endregion

    #region Actions

    public void GoToKitchen(ReadyOrderController readyOrderController)
    {
        // The order is stored first so the action controller has it whether the pickup happens now
        // or on arrival.
        quasimodoActionController.SetReadyOrder(readyOrderController);
        if (currentMarkerPoint == MarkerPointController.MarkerPointType.Kitchen && !isMoving)
            quasimodoActionController.TakeOrders(readyOrderController);
        else
            AddToGoingToList(MarkerPointController.MarkerPointType.Kitchen);
    }

    public void GoToKitchenForDrink(Drink readyDrink)
    {
        quasimodoActionController.SetReadyOrder(readyDrink);
        if (currentMarkerPoint == MarkerPointController.MarkerPointType.Kitchen && !isMoving)
            quasimodoActionController.TakeOrders(readyDrink);
        else
            AddToGoingToList(MarkerPointController.MarkerPointType.Kitchen);
    }
    public void GoToKitchen()
    {
        AddToGoingToList(MarkerPointController.MarkerPointType.Kitchen);
    }

    public void GoToGuestPayment(MarkerPointController.MarkerPointType markerPoint, int stoolIdx)
    {
        // Converting first lets a guest at Room101 match while the character stands idle at
        // Room101Entry.
        markerPoint = RoomMarkerToQuasimodoEntryMarker(markerPoint);
        quasimodoActionController.SetStoolIdx(stoolIdx);
        if (markerPoint == currentMarkerPoint && !isMoving)
            quasimodoActionController.Payments(stoolIdx);
        else
            AddToGoingToList(markerPoint);
    }

    public void GoToCleanTable(MarkerPointController.MarkerPointType markerPoint, TableController table)
    {
        quasimodoActionController.SetStoolIdx(-1);
        quasimodoActionController.SetTableToClean(table);
        if (markerPoint == currentMarkerPoint && !isMoving)
            quasimodoActionController.TakeDishes();
        else
            AddToGoingToList(markerPoint);
    }

    public void GoToTraschan()
    {
        // _goingTo changes only when the trip is queued, not when the drop happens at once.
        if (MarkerPointController.MarkerPointType.Trash == currentMarkerPoint && !isMoving)
            quasimodoActionController.DropDishes();
        else
        {
            AddToGoingToList(MarkerPointController.MarkerPointType.Trash);
            _goingTo = DestinationPlace.Trash;
        }
    }

    public void GoForBaggage()
    {
        if (MarkerPointController.MarkerPointType.Baggage == currentMarkerPoint && !isMoving)
            quasimodoActionController.TakeBaggage();
        else
        {
            AddToGoingToList(MarkerPointController.MarkerPointType.Baggage);
            _goingTo = DestinationPlace.Baggage;
        }
    }

    private void GoToScaryDishChest(MarkerPointController.MarkerPointType markerPoint)
    {
        // Leaves any room first, then walks to the kitchen and from there to the chest.
        if (currentMarkerPoint.ToString().StartsWith("Room2"))
            AddToMidMarkerPoint(MarkerPointController.ways["DownFrom" + currentMarkerPoint]);

        if (currentMarkerPoint.ToString().StartsWith("Room1"))
            AddToMidMarkerPoint(MarkerPointController.ways["DownRoomToCenter"]);

        List<MarkerPointController.MarkerPointType> list = new List<MarkerPointController.MarkerPointType>();
        list.Add(MarkerPointController.MarkerPointType.Kitchen);
        list.Add(markerPoint);
        AddToMidMarkerPoint(list);
    }

    public void GoToTheRoom(MarkerPointController.MarkerPointType markerPoint, RoomController room, bool takeJunk = false)
    {
        // Always queues, even when the character already stands at the entry.
        markerPoint = RoomMarkerToQuasimodoEntryMarker(markerPoint);
        AddToGoingToList(markerPoint);
        _goingTo = DestinationPlace.Room;
    }

    public void GoToPosition(Vector3 pos)
    {
        // Sets a free target without touching the path; once within minDistance, Update resumes
        // normal queue handling.
        _targetPosition = pos;
        isMoving = true;
    }

    public bool HasScaryDishInGoingList()
    {
        return goingToList.Exists(x=>x.Equals(MarkerPointController.MarkerPointType.ScaryDishChest));
    }
    #endregion

    public enum DestinationPlace
    {
        /// <summary>
        /// Unknown is -1, so the remaining values number from 0.
        /// </summary>
        Unknown = -1,
        Table,
        Countertop,
        CookPlace,
        Trash,
        Baggage,
        Room,
        ScaryDishChest
    }
}
