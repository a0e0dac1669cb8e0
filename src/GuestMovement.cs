/*
 * Moves a guest between named marker points with a CharacterController and drives its walking,
 * reminder and stairs animations. A public GoTo call sets a final destination in _goingTo and
 * turns movement on. Update then builds a route of marker objects through GoToMarkerPoint and
 * walks it one waypoint at a time. When the front of the route is the destination, Action stops
 * the guest, hands control to GuestController and clears the route. Seating and queue time are
 * counted per frame from the guest's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class GuestMovement : MonoBehaviour
{
    public enum DestinationPlace { Unknown = -1, Table, Room };
    public int Timeout = 5;
    public int SeatingReminderTimeout = 5;
    public int SleepingTimeout = 10;
    /// <summary>
    /// Planar arrival distance for the current waypoint; every GoTo call overwrites it with its
    /// minDist argument.
    /// </summary>
    float minDistance = 0.1f;
    public float speed;
    public float rotationSpeed;
    /// <summary>
    /// Every marker in the scene, taken from ReferenceController; routes are found by searching it
    /// for the marker whose Order matches.
    /// </summary>
    private List<GameObject> MarkerPoints;
    /// <summary>
    /// Route still to be walked. Index 0 is the marker the guest is walking to or has just reached,
    /// and the GoTo calls and Action replace it with an empty list.
    /// </summary>
    private List<GameObject> MidMarkerPoints = new List<GameObject>();
    private CharacterController controller;
    private Animator animator;
    /// <summary>
    /// Seconds since the last Reminder trigger while seated; it goes back to 0 each time the
    /// trigger fires.
    /// </summary>
    private float seatingTimeout = 0;
    private float timeInQueue = 0;
    public int stoolIdx;
    private bool move = false;
    private GuestController guestController;
    /// <summary>
    /// Order of the marker last made the target; the leave routing and GetUp use it as the guest's
    /// current place.
    /// </summary>
    private MarkerPointController.MarkerPointType currentMarkerPoint;
    /// <summary>
    /// Final destination of the current trip; None means no trip is pending.
    /// </summary>
    public MarkerPointController.MarkerPointType _goingTo;

    #region Vectors
    /// <summary>
    /// Current waypoint. Its Y is copied from the guest's own height when set, and arrival is
    /// judged in X and Z only.
    /// </summary>
    public Vector3 _targetPosition;

    #endregion

    // Use this for initialization
    void Awake()
    {
        rotationSpeed = 15;
        guestController = this.GetComponent<GuestController>();
        MarkerPoints = ReferenceController.Instance.MarkerPoints;
        controller = this.GetComponent<CharacterController>();
        animator = transform.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        StayOnGround();
        // Distance is measured in the XZ plane, so height on stairs does not block arrival. For
        // example, a guest at (1, 0.5, 2) and a target at (1.05, 0, 2) are 0.05 apart, which is
        // under the default 0.1.
        Vector2 gameObjectPosition = new Vector2(transform.position.x, transform.position.z);
        Vector2 targetPosition = new Vector2(_targetPosition.x, _targetPosition.z);

        // The route moves on only on arrival or while stopped. After a GoTo call the route is
        // empty and the target is usually the guest's own position, left there by Action, so this
        // block then routes the new destination.
        if (Vector2.Distance(gameObjectPosition, targetPosition) < minDistance || move == false)
        {
            // Arrival at the destination. Action empties the route and sets _goingTo to None, so
            // both checks below then find nothing to do.
            if (MidMarkerPoints.Count >0 && _goingTo != MarkerPointController.MarkerPointType.None && MidMarkerPoints[0].GetComponent<MarkerPointController>().Order == _goingTo)
            {
                Action();
            }
            // With more than one marker left, the reached marker is dropped and the next one
            // becomes the target. The last marker stays at index 0 until Action clears the route.
            if (MidMarkerPoints.Count > 1)
            {
                Debug.Log("MOVING TO WITH MIDMARKER: " + MidMarkerPoints[0]);

                MidMarkerPoints.RemoveAt(0);
                _targetPosition = new Vector3(MidMarkerPoints[0].transform.position.x,
                                        gameObject.transform.position.y,
                                        MidMarkerPoints[0].transform.position.z);
                move = true;
                currentMarkerPoint = MidMarkerPoints[0].GetComponent<MarkerPointController>().Order;
            }
            // Builds the route only when none exists, so each destination set by a GoTo call is
            // routed once.
            if (_goingTo != MarkerPointController.MarkerPointType.None && MidMarkerPoints.Count == 0)
            {
                Debug.Log("MOVING TO: " + _goingTo);
                GoToMarkerPoint(_goingTo);
            }
        }

        // Keeps walking toward _targetPosition every frame until the arrival check moves on to the
        // next waypoint or Action clears move.
        if (move)
        {
            Move();

            DebugHelper.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 0.5f, Color.green);
        }

        // Per-state timers. A seated guest fires Reminder every SeatingReminderTimeout seconds;
        // with 5 seconds at 60 fps that is about every 300 frames. Queue time only adds up.
        switch (guestController.CurrentState)
        {
            case GuestController.GuestState.Seating:
                seatingTimeout += Time.deltaTime;
                if (seatingTimeout >= SeatingReminderTimeout)
                {
                    animator.SetTrigger("Reminder");
                    seatingTimeout = 0;
                }
                break;
            case GuestController.GuestState.WaitingInQueue:
                timeInQueue += Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// Stops the guest at its destination. The state is set to WaitingInQueue before
    /// guestController.Action runs. The target becomes the current position with Y 0, so the next
    /// Update sees it as reached, and clearing _goingTo and the route prevents any new routing.
    /// </summary>
    private void Action()
    {
        animator.SetBool("Walking", false);

        guestController.CurrentState = GuestController.GuestState.WaitingInQueue;

        guestController.Action();

        move = false;

        _targetPosition = this.transform.position;
        _targetPosition.y = 0;
        _goingTo = MarkerPointController.MarkerPointType.None;

        MidMarkerPoints = new List<GameObject>();
    }

    /// <summary>
    /// Turns toward the target and moves forward. The slerp fraction is rotationSpeed times
    /// deltaTime, so 15 at 60 fps closes about a quarter of the remaining angle each frame.
    /// SimpleMove treats speed as units per second, applies gravity and ignores the vertical part
    /// of the velocity.
    /// </summary>
    private void Move()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        // Unity compares Vector3 values approximately with ==, so this check only stops movement
        // when the guest is almost exactly on the target.
        if (transform.position != _targetPosition)
        {
            var q = Quaternion.LookRotation(_targetPosition - transform.position);
            // Zeroing the X and Z parts of the look rotation keeps only the turn about the
            // vertical axis, so the guest does not tilt toward a target that is higher or lower.
            q.x = 0.0f;
            q.z = 0.0f;
            transform.rotation = Quaternion.Slerp(transform.rotation, q, rotationSpeed * Time.deltaTime);
            controller.SimpleMove(transform.forward * speed);

            animator.SetBool("Walking", true);
        }
    }

    #region GoTo
    /// <summary>
    /// Sends the guest to a stool. The state becomes Walking with Seating as the next state, and
    /// the route is cleared. _goingTo becomes the stool's marker, so Update later routes it through
    /// the Table branch of GoToMarkerPoint.
    /// </summary>
    public void GoToSeat(GameObject destTable, int stoolIdx, float minDist = 0.1f)
    {
        guestController.CurrentState = GuestController.GuestState.Walking;
        guestController.SetNextState(GuestController.GuestState.Seating);
        MidMarkerPoints = new List<GameObject>();

        _goingTo = WhichStool(stoolIdx, destTable.GetComponent<TableController>().MarkerPointTableId);
        minDistance = minDist;

        animator.SetBool("Walking", true);
        move = true;
    }

    /// <summary>
    /// Joins the table marker's enum name and the stool index into one name. For example, a table
    /// marker named Table1 with index 2 gives "Table12", which maps to Table12.
    /// </summary>
    private MarkerPointController.MarkerPointType WhichStool(int stoolIndex, MarkerPointController.MarkerPointType markerTable)
    {
        string target = markerTable + stoolIndex.ToString();
        switch (target)
        {
            case "Table01": return MarkerPointController.MarkerPointType.Table01;
            case "Table02": return MarkerPointController.MarkerPointType.Table02;
            case "Table11": return MarkerPointController.MarkerPointType.Table11;
            case "Table12": return MarkerPointController.MarkerPointType.Table12;
            case "Table21": return MarkerPointController.MarkerPointType.Table21;
            case "Table22": return MarkerPointController.MarkerPointType.Table22;
            // Any other pair gives None, so Update sets up no route for this trip.
            default: return MarkerPointController.MarkerPointType.None;
        }
    }

    /// <summary>
    /// Picks a route by the prefix of the destination's enum name. Room1 and Room2 destinations use
    /// the predefined ways looked up by name, and tables go through Center. Leave destinations
    /// start from the place named by currentMarkerPoint. Markers are appended to the route, so
    /// callers clear MidMarkerPoints first.
    /// </summary>
    public void GoToMarkerPoint(MarkerPointController.MarkerPointType markerPoint)
    {
        // The destination must exist in MarkerPoints; there is no fallback when Find returns null.
        MarkerPointController metaPoint = MarkerPoints.Find(x => x.GetComponent<MarkerPointController>().Order == markerPoint).GetComponent<MarkerPointController>();
        if (metaPoint.Order.ToString().StartsWith("Room1"))
        {
            // The key is built from the destination's name: a destination named Room12 uses the
            // key "CenterToRoom12".
            AddToMidMarkerPoint(MarkerPointController.ways["CenterTo" + markerPoint.ToString()]);
        }
        else if (metaPoint.Order.ToString().StartsWith("Room2"))
        {
            AddToMidMarkerPoint(MarkerPointController.ways["GuestCenterTo" + markerPoint.ToString()]);
        }
        else if (metaPoint.Order.ToString().StartsWith("Table"))
        {
            Debug.Log("DO STOLIKA");
            AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType> { MarkerPointController.MarkerPointType.Center, markerPoint });
        }
        else if (metaPoint.Order.ToString().StartsWith("Leave"))
        {
            // Leaving starts from the last targeted marker. From a Room2 marker the route is that
            // room's Exit way, then FromUpToLeave, then the exit. From a Room1 marker it is
            // DownRoomToCenter and then the exit.
            if (currentMarkerPoint.ToString().StartsWith("Room2"))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["Exit" + currentMarkerPoint.ToString()]);
                AddToMidMarkerPoint(MarkerPointController.ways["FromUpToLeave"]);
                AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType> { markerPoint });
            }
            else if(currentMarkerPoint.ToString().StartsWith("Room1"))
            {
                AddToMidMarkerPoint(MarkerPointController.ways["DownRoomToCenter"]);
                AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType> { markerPoint });
            }
            else if (currentMarkerPoint.ToString().StartsWith("Table") || currentMarkerPoint.ToString().StartsWith("Queue"))
            {
                
                // Tables 01, 02 and 11 go through their TableExit marker and Center. Tables 12, 21
                // and 22 go from their TableExit marker straight to the exit. Both queue places
                // pass Center. Any other Table or Queue name adds nothing to the route.
                switch (currentMarkerPoint)
                {
                    case MarkerPointController.MarkerPointType.Table01:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                        MarkerPointController.MarkerPointType.TableExit01, MarkerPointController.MarkerPointType.Center, markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Table02:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                         MarkerPointController.MarkerPointType.TableExit02, MarkerPointController.MarkerPointType.Center , markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Table11:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                        MarkerPointController.MarkerPointType.TableExit11, MarkerPointController.MarkerPointType.Center , markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Table12:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                         MarkerPointController.MarkerPointType.TableExit12, markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Table22:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                        MarkerPointController.MarkerPointType.TableExit22, markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Table21:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                         MarkerPointController.MarkerPointType.TableExit21, markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Queue1:

                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                        MarkerPointController.MarkerPointType.Center ,markerPoint
                    });
                        break;
                    case MarkerPointController.MarkerPointType.Queue2:
                        AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType>
                    {
                        MarkerPointController.MarkerPointType.Center, markerPoint
                    });
                        break;
                }
            }
            else
            {
                // From any other starting point the guest walks straight to the exit marker.
                AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType> { markerPoint });
            }
        }
        else
        {
            Debug.Log("DEFAULT");
            // Destinations with no known prefix, such as queue places, are walked to directly.
            AddToMidMarkerPoint(new List<MarkerPointController.MarkerPointType> { markerPoint });
        }
    }

    /// <summary>
    /// Adds the marker found for each type and skips types that have no marker. It then targets
    /// MidMarkerPoints[0], which is the first marker of the whole route, not of this list. At least
    /// one marker must have been found for that index to exist.
    /// </summary>
    private void AddToMidMarkerPoint(List<MarkerPointController.MarkerPointType> list)
    {
        foreach(MarkerPointController.MarkerPointType marker in list)
        {
            GameObject nextMidMarker = MarkerPoints.Find(x => x.GetComponent<MarkerPointController>().Order == marker);
            if (nextMidMarker != null)
                MidMarkerPoints.Add(nextMidMarker);
        }
        _targetPosition = new Vector3(MidMarkerPoints[0].transform.position.x,
                                    gameObject.transform.position.y,
                                    MidMarkerPoints[0].transform.position.z);
        move = true;
        currentMarkerPoint = MidMarkerPoints[0].GetComponent<MarkerPointController>().Order;
    }

    /// <summary>
    /// Works like GoToSeat for a room: the destination is the room's marker, and the state becomes
    /// Walking with WaitingForBaggage as the next state.
    /// </summary>
    public void GoToRoom(RoomController roomController, float minDist = 0.1f)
    {
        MidMarkerPoints = new List<GameObject>();
        _goingTo = roomController.MarkerPointRoomId;
        minDistance = minDist;

        animator.SetBool("Walking", true);
        guestController.CurrentState = GuestController.GuestState.Walking;
        move = true;

        guestController.SetNextState(GuestController.GuestState.WaitingForBaggage);
    }

    /// <summary>
    /// Sends the guest to the given marker object. Unlike the other GoTo calls, it sets the state
    /// to Incoming and leaves the Walking animation flag as it is. The next state is
    /// WaitingInQueue.
    /// </summary>
    public void MoveForward(GameObject destPosition, float minDist = 0.1f)
    {
        MidMarkerPoints = new List<GameObject>();
        _goingTo = destPosition.GetComponent<MarkerPointController>().Order;
        minDistance = minDist;

        guestController.CurrentState = GuestController.GuestState.Incoming;
        move = true;

        guestController.SetNextState(GuestController.GuestState.WaitingInQueue);
    }

    /// <summary>
    /// Takes the guest out of GuestQueue's line first, then runs the full leave sequence.
    /// </summary>
    public void LeaveFromLine()
    {
        GuestQueue.Instance.RemoveGuestFromLine(gameObject);
        LeaveScene();
    }

    /// <summary>
    /// Moves the guest at once in X and Z to the exit marker of its last table and keeps its
    /// height. For any marker that is not a table, pointType stays currentMarkerPoint, so the guest
    /// jumps to that marker instead.
    /// </summary>
    public void GetUp()
    {
        MarkerPointController.MarkerPointType pointType = currentMarkerPoint;
        switch(currentMarkerPoint)
        {
            case MarkerPointController.MarkerPointType.Table01:
                pointType = MarkerPointController.MarkerPointType.TableExit01;
                break;
            case MarkerPointController.MarkerPointType.Table02:
                pointType = MarkerPointController.MarkerPointType.TableExit02;
                break;
            case MarkerPointController.MarkerPointType.Table11:
                pointType = MarkerPointController.MarkerPointType.TableExit11;
                break;
            case MarkerPointController.MarkerPointType.Table12:
                pointType = MarkerPointController.MarkerPointType.TableExit12;
                break;
            case MarkerPointController.MarkerPointType.Table22:
                pointType = MarkerPointController.MarkerPointType.TableExit22;
                break;
            case MarkerPointController.MarkerPointType.Table21:
                pointType = MarkerPointController.MarkerPointType.TableExit21;
                break;
        }
        Vector3 position = ReferenceController.Instance.MarkerPoints.Find(x => x.GetComponent<MarkerPointController>().Order.Equals(pointType)).gameObject.transform.position;
        gameObject.transform.position = new Vector3(position.x, transform.position.y, position.z);
    }

    /// <summary>
    /// The order matters. GetUp first moves the guest off the stool, and clearing the route lets
    /// GoToMarkerPoint build the leave path from currentMarkerPoint. _goingTo is then set so Update
    /// calls Action at LeaveScene. The next state is Destroy, and the dishWish object is hidden.
    /// </summary>
    public void LeaveScene()
    {
        animator.SetTrigger("GetUp");
        GetUp();
        animator.SetBool("Walking", true);
        animator.SetBool("Eating", false);
        MidMarkerPoints = new List<GameObject>();
        
        GoToMarkerPoint(MarkerPointController.MarkerPointType.LeaveScene);
        _goingTo = MarkerPointController.MarkerPointType.LeaveScene;

        guestController.CurrentState = GuestController.GuestState.Walking;
        move = true;
        guestController.SetNextState(GuestController.GuestState.Destroy);
        guestController.dishWish.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called first in every Update, so a guest below 0 is lifted to 0 before the distance check.
    /// </summary>
    void StayOnGround()
    {
        if (transform.position.y < 0f)
        {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
    }
    #endregion

    /// <summary>
    /// Stairs triggers are matched by object name. The 0.3 height picks the starting level:
    /// StairsUp fires only when entering schodyup below 0.3, and StairsDown only when entering
    /// schodydown above it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("GuestController: OnTriggerEnter: " + other.gameObject.name);

        if (other.gameObject.name == "schodyup" && animator != null)
        {
            if(gameObject.transform.position.y < 0.3f)
            { animator.SetTrigger("StairsUp"); }   
        }
        if (other.gameObject.name == "schodydown" && animator != null)
        {
            if(gameObject.transform.position.y > 0.3f)
            {animator.SetTrigger("StairsDown");        }
            
        }
    }

    /// <summary>
    /// Leaving either stairs trigger fires StopStairs whatever the guest's height.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "schodyup" || other.gameObject.name == "schodydown")
        {
            if(animator != null)
            {animator.SetTrigger("StopStairs");}
            
        }
    }

    /// <summary>
    /// Move reads speed every frame, so the new value applies from the next Update.
    /// </summary>
    public void ChangeSpeed(float newSpeed)
    {
        speed = newSpeed;
    }


    public void PlayWaitingAnimation()
    {
        animator.SetTrigger("Waiting");
    }

}
