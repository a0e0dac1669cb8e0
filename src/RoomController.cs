/*
 * Represents one hotel room: its status, its guest and its junk bag, and turns clicks on the room
 * into actions by Quasimodo. Each room raycasts in its own Update on mouse release and reacts only
 * when a hit has the same name as this room. The checks run in a fixed order: a free room with a
 * waiting guest takes that guest; an occupied room while Quasimodo carries baggage gets a
 * delivery; junk is picked up; a room that wants to pay is paid; otherwise Quasimodo walks to
 * rooms below 200. A RecyclingSpell event clears rooms that have junk, and the room is subscribed
 * only while it is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RoomController : MonoBehaviour
{
    /// <summary>
    /// This class sets FreeRoom, WaitingForBaggage and CleanUp itself; WantToPay is only read here.
    /// </summary>
    public enum GuestRoomStatus
    {
        FreeRoom,
        WaitingForBaggage,
        Sleeping,
        WantToPay,
        CleanUp,
    }

    [HideInInspector]
    public GameObject particle { get; private set; }

    [HideInInspector]
    public GameObject wood { get; private set; }

    public int RoomNumber;
    public GuestRoomStatus CurrentStatus;
    public GuestController Guest;
	public MarkerPointController.MarkerPointType MarkerPointRoomId;
    /// <summary>
    /// Tracked apart from CurrentStatus: GuestLeaveRoomAngry sets IsFree while the status stays
    /// CleanUp, so such a room can take a new guest.
    /// </summary>
    public bool IsFree = true;

    /// <summary>
    /// Depends on SetRoomItems having found a child named worekSmieci.
    /// </summary>
    public bool HasJunk { get { return junk.activeSelf; } }

    GameObject markerPoint;
    GameObject junk;

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so disabled or destroyed rooms do not get spell
        // calls.
        RecyclingSpell.onSpellUse += RecyclingSpellUsed;
    }

    void OnDisable()
    {
        RecyclingSpell.onSpellUse -= RecyclingSpellUsed;
    }

    void Awake()
    {
        SetRoomItems();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) && GuestQueue.Instance != null && !GuestQueue.Instance.GamePaused)
        {
            if (!(EventSystem.current.IsPointerOverGameObject()))
            {
                Ray myRay = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(myRay);

                foreach (RaycastHit hit in hits)
                {
                    // Layer 5 is Unity's built-in UI layer; any hit on it cancels the click for
                    // this room.
                    if (hit.collider.gameObject.layer == 5)
                    {
                        return;
                    }
                }

                for (int i = 0; i < hits.Length; i++)
                {
                    RaycastHit hit = hits[i];
                    // Matching is by name, so rooms that share a name all react to the same click.
                    if (hit.collider.gameObject.name == this.name)
                    {
                        if (GuestQueue.Instance.GuestsInLine.Count > 0 && IsFree && GuestQueue.Instance.IsGuestWhichNeedRoom())
                        {
                            TutorialPlayController tutorialPlayController = FindObjectOfType<TutorialPlayController>();

                            // During the tutorial only room 101 accepts guests; the break leaves
                            // the loop with no action.
                            if (TutorialPlayController.IsActive && tutorialPlayController != null && RoomNumber != 101)
                            {
                                break;
                            }

                            GuestController guestWhichNeedRoom = GuestQueue.Instance.GetGuestWhichNeedRoom();

                            if (guestWhichNeedRoom != null)
                            {
                                // A true result means the tutorial is waiting for a different
                                // step, so the click is ignored.
                                if (!IfTutorialIsActiveHideHand(TutorialPlayController.TutorialState.Door))
                                {
                                    Gameplay.Instance.PlayClickSound();
                                    TakeGuestToRoom(guestWhichNeedRoom);
                                }

                                break;
                            }
                        }
                        else if (!IsFree && QuasimodoController.Instance.HasBaggage)
                        {
                            if (!IfTutorialIsActiveHideHand(TutorialPlayController.TutorialState.BaggageToDoor))
                            {
                                Gameplay.Instance.PlayClickSound();
                                DebugHelper.Log("# 2");
                                QuasimodoController.Instance.GoToRoom(GetRoomMarkerPoint(), this);
                            }
                        }
                        else if (HasJunk)
                        {
                            if (!IfTutorialIsActiveHideHand(TutorialPlayController.TutorialState.TakeTrash))
                            {
                                Gameplay.Instance.PlayClickSound();
                                DebugHelper.Log("# 3");
                                QuasimodoController.Instance.TakeJunkFromRoom(GetRoomMarkerPoint(), this);
                            }
                        }
                        else if (CurrentStatus == GuestRoomStatus.WantToPay)
                        {
                            if (!IfTutorialIsActiveHideHand(TutorialPlayController.TutorialState.TakeRoomPayment))
                            {
                                Gameplay.Instance.PlayClickSound();
                                DebugHelper.Log("# 4");
                                QuasimodoController.Instance.GuestWantToPay(GetRoomMarkerPoint(), this);
                            }
                        }
                        else
                        {
                            Gameplay.Instance.PlayClickSound();
                            DebugHelper.Log("# 5");
                            // Rooms numbered 200 and up only play the click sound in this
                            // fallback.
                            if(RoomNumber < 200)
                            {
                                QuasimodoController.Instance.GoToRoom(GetRoomMarkerPoint(), this);
                            }
                        }

                        break;
                    }
                }
            }
        }
    }

    void SetRoomItems()
    {
        foreach (Transform child in transform)
        {
            // Children are sorted by tag or exact name; if several match, the last one wins.
            if (child.gameObject.tag == "RoomMarkerPoints")
            {
                markerPoint = child.gameObject;
            }
            else if (child.gameObject.name == "worekSmieci")
            {
                junk = child.gameObject;
            }
            else if (child.gameObject.name == "dechy")
            {
                wood = child.gameObject;
            }
            else if (child.gameObject.name == "particle_smieci")
            {
                particle = child.gameObject;
                // The junk particle starts hidden until ShowJunk runs.
                particle.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Marks the room taken and moves it to WaitingForBaggage in the same step as the guest leaves
    /// the queue.
    /// </summary>
    void TakeGuestToRoom(GuestController guest)
    {
        AchievementsController.Instance.AddAchievementOccurence("RentRoomXTimes");
        guest.GoToRoom(this, 0.1f);
        GuestQueue.Instance.RemoveGuestFromLine(guest.gameObject);
        IsFree = false;
        CurrentStatus = GuestRoomStatus.WaitingForBaggage;
        Guest = guest;
    }

    public void ShowJunk()
    {
        particle.SetActive(true);
        junk.SetActive(true);
    }

    public void HideJunk()
    {
        particle.SetActive(false);
        junk.SetActive(false);
    }

    public void LeaveGuestBaggage()
    {
        if (Guest != null)
        {
            Guest.GoSleep();
        }
    }

    public void NeedToCleanUp()
    {
        ShowJunk();
        CurrentStatus = GuestRoomStatus.CleanUp;
    }

    /// <summary>
    /// Clears the status, the free flag and the junk together.
    /// </summary>
    public void SetFree()
    {
        CurrentStatus = GuestRoomStatus.FreeRoom;
        IsFree = true;
        HideJunk();
    }

    public void GuestLeaveRoomAngry()
    {
        CurrentStatus = GuestRoomStatus.CleanUp;
        IsFree = true;
    }

    /// <summary>
    /// Funkcja zwraca enuma MarkerPointType na podstawie numeru pokoju
    /// Funkcja potrzebna do poruszania się lokacji do danych markerów
    /// </summary>
    public MarkerPointController.MarkerPointType GetRoomMarkerPoint()
    {
        // Any number not listed, for example 104, falls back to Room101.
        switch (RoomNumber)
        {
            case 101:
                return MarkerPointController.MarkerPointType.Room101;
            case 102:
                return MarkerPointController.MarkerPointType.Room102;
            case 103:
                return MarkerPointController.MarkerPointType.Room103;
            case 201:
                return MarkerPointController.MarkerPointType.Room201;
            case 202:
                return MarkerPointController.MarkerPointType.Room202;
            case 203:
                return MarkerPointController.MarkerPointType.Room203;
            default:
                return MarkerPointController.MarkerPointType.Room101;
        }
    }


    public void OpeningOrClosingDoorSound()
    {
        DoorSoundManager door = transform.parent.GetComponent<DoorSoundManager>();

        int soundsCount = door.doorSounds.Count;
        // The int overload of Random.Range leaves out the upper bound, so roll runs from 0 to
        // Count-1.
        int roll = Random.Range(0,soundsCount);
        GetComponent<AudioSource>().PlayOneShot(door.doorSounds[roll]);
    }

    /// <summary>
    /// Returns true only when the tutorial is active in a state other than state; in that state it
    /// hides the hand and returns false, and with no active tutorial it returns false.
    /// </summary>
    private bool IfTutorialIsActiveHideHand(TutorialPlayController.TutorialState state)
    {
        TutorialPlayController tutorialPlayController = FindObjectOfType<TutorialPlayController>();

        if (TutorialPlayController.IsActive && tutorialPlayController != null && tutorialPlayController.GetTutorialState().Equals(state))
        {
            tutorialPlayController.HideTutorialHand();
            return false;
        }
        else if (TutorialPlayController.IsActive && tutorialPlayController != null && !tutorialPlayController.GetTutorialState().Equals(state))
        {
            return true;
        }

        return false;
    }

    private void RecyclingSpellUsed()
    {
        // Rooms without junk are left alone; rooms with junk become fully free.
        if (HasJunk)
        {
            SetFree();
        }
    }
}
