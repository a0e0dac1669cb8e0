/*
 * Spawns and tracks guests for the current level stage. Each frame a state delegate waits until
 * fewer than two guests are in line and the spawn interval has passed since the last spawn. It
 * then instantiates a random guest prefab from the stage list at the spawn point and sends it to
 * the next free waiting marker. GuestsOnScene holds the spawned guests and GuestsInLine those
 * still queuing, and RemoveGuestFromLine moves the remaining guest forward. Spawning stops once
 * Gameplay reports the time is over, while a tutorial is active, or after PauseGame clears the
 * delegate; other controllers query the lists for unwanted guests and for guests in line with the
 * Sen dish type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuestQueue : MonoBehaviour
{

    private static GuestQueue _Instance;
    /// <summary>
    /// Uses the same lazy scene lookup as Gameplay's singleton, and Awake destroys the GameObject
    /// of any duplicate.
    /// </summary>
    public static GuestQueue Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<GuestQueue>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// GuestsInLine is the queuing part of GuestsOnScene. Its count picks the waiting marker for a
    /// new guest.
    /// </summary>
    public List<GameObject> GuestsOnScene = new List<GameObject>();
    public List<GameObject> GuestsInLine = new List<GameObject>();

    public List<GameObject> GuestMarkerPoints = new List<GameObject>();



    /// <summary>
    /// Paused means the state delegate is null; PauseGame sets this and ContinueGame undoes it.
    /// </summary>
    public bool GamePaused
    {
        get
        {
            return currentGameState == null;
        }
    }
    private Vector3 guestInitPosition = new Vector3(1.042f, 0, -1.876f);
    public List<LevelStage> Stages = new List<LevelStage>();

    System.Action currentGameState;

    /// <summary>
    /// Waiting markers by queue slot. A new guest goes to the marker at index GuestsInLine.Count,
    /// so this array needs at least maxGuestsInLine entries.
    /// </summary>
    public GameObject[] guestWaitingPositions = new GameObject[2];

    private int maxGuestsInLine = 2;
    /// <summary>
    /// Set in Start to the guest count of the chosen stage; it bounds the random pick.
    /// </summary>
    private int guestLength = 0;
    private float totalTime = 0f;
    private int currentStage = 0;
    /// <summary>
    /// Seconds between spawns. The value comes from ReferenceController in Awake and is changed by
    /// the Popularity boost and PopularityObjectActivated.
    /// </summary>
    private float timeToNextGuest;
    private float previousTimeGuestAppears = 0f;
    /// <summary>
    /// ToString text of the last spawned prefab. The starting value differs from any GameObject's
    /// ToString text, which includes the type name, so the first spawn is never blocked.
    /// </summary>
    private string previousGuest = "x";

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }

        timeToNextGuest = ReferenceController.Instance.GuestQueue_timeToNextGuest;
    }

    private void Start()
    {
        // Night mode uses the second stage, so Stages needs at least two entries in that case.
        if (GameMode.Instance.NightMode)
        {
            currentStage = 1;
        }

        guestLength = Stages[currentStage].Guests.Count;
        currentGameState = GameStatePlaying;

        // The first guest arrives straight away, without waiting for the spawn interval.
        SpawnFirstGuest();
    }

    private void SpawnFirstGuest()
    {
        // In the tutorial the first guest is a fixed stage entry: index 0 in the first game and 6
        // in the second and third, so the stage needs at least seven guests. Outside the tutorial,
        // index 0 is used.
        if (TutorialPlayController.IsActive)
        {
            if (Gameplay.Instance.FirstGame)
            {
                SpawnTutorialGuest(0);
            }
            if (Gameplay.Instance.SecondGame)
            {
                SpawnTutorialGuest(6);
            }
            if (Gameplay.Instance.ThirdGame)
            {
                SpawnTutorialGuest(6);
            }
        }
        else
        {
            SpawnTutorialGuest(0);
        }
    }

    private void Update()
    {
        if (currentGameState != null)
        {
            currentGameState();
        }
    }

    private void GameStatePlaying()
    {
        // Once the round time is over no more guests spawn, and totalTime stops advancing too.
        if (Gameplay.Instance.TimeIsOver)
        {
            return;
        }

        totalTime += Time.deltaTime;

        // A spawn needs a free slot in the two-guest line and at least timeToNextGuest seconds of
        // totalTime since the last spawn. For example, a last spawn at 12 s with a 5 s interval
        // allows the next at 17 s. During a tutorial, guests come only through SpawnTutorialGuest.
        if (GuestsInLine.Count < maxGuestsInLine && totalTime >= (previousTimeGuestAppears + timeToNextGuest))
        {
            if (!TutorialPlayController.IsActive)
            {
                SpawnGuest();
            }
        }
    }

    #region PUBLIC_PROPERTIES
    public void RemoveGuestFromLine(GameObject guest)
    {
        GuestsInLine.Remove(guest);

        // With two waiting markers this holds only when exactly one guest is left, and that guest
        // walks to marker 0. For example, line [A, B] becomes [B] and B moves forward; an emptied
        // line moves nobody.
        if (GuestsInLine.Count > 0 && GuestsInLine.Count < guestWaitingPositions.Length)
        {
            var minDist = 0.1f;
            if (Application.loadedLevelName.Equals("Level4"))
            {
                minDist = 0.1f;
            }
            GuestsInLine[0].GetComponent<GuestMovement>().MoveForward(guestWaitingPositions[GuestsInLine.Count - 1], minDist);
        }
    }


    /// <summary>
    /// Clears the state delegate, which stops spawning; Gameplay calls this when the round ends.
    /// </summary>
    public void PauseGame()
    {
        currentGameState = null;
    }
    public void ContinueGame()
    {
        currentGameState = GameStatePlaying;
    }
    public float GetTimeForCurrentStage()
    {
        return Stages[currentStage].LevelTime;
    }

    public int GetCurrentStage()
    {
        return currentStage;
    }

    public void ScareUnwantedGuests()
    {
        // The guest count is read once, before the loop starts.
        var guestCount = GuestsOnScene.Count;

        for (int i = 0; i < guestCount; i++)
        {
            var guest = GuestsOnScene[i];
            var guestController = guest.gameObject.GetComponent<GuestController>();

            if (guestController.GuestType.Equals(GuestController.GuestTypes.Unwanted))
            {
                // Unwanted guests that are seated or waiting for an order get the seated scare
                // reaction; unwanted guests in any other state get the standing one.
                if (guestController.CurrentState.Equals(GuestController.GuestState.Seating) ||
                    guestController.CurrentState.Equals(GuestController.GuestState.WaitingForOrder))
                {
                    Debug.Log("seating");
                    guestController.ScarySeatingUnwantedGuest();
                }
                else
                {
                    Debug.Log("standing");
                    guestController.ScaryStandingUnwantedGuest();
                }
            }
        }
    }

    #endregion

    #region PRIVATE_METHODS

    private void SpawnGuest()
    {

        // Integer Random.Range excludes the upper bound, so any index from 0 to guestLength - 1
        // can be drawn.
        var randomGuest = UnityEngine.Random.Range(0, guestLength);
        var guestScript = Stages[currentStage].Guests[randomGuest].Guest.GetComponent<GuestController>();

        var guest = Stages[currentStage].Guests[randomGuest];

        // In the second game an Unwanted pick is redrawn by calling SpawnGuest again, so this path
        // never spawns an Unwanted guest in that game.
        if (Gameplay.Instance.SecondGame)
        {
            if (guestScript != null)
            {
                if (guest.Guest.GetComponent<GuestController>().GuestType.Equals(GuestController.GuestTypes.Unwanted))
                {
                    SpawnGuest();
                    return;
                }
            }
        }

        // A prefab equal to the last one spawns nothing and leaves previousTimeGuestAppears as it
        // was, so the next frame draws again. This keeps the same guest from appearing twice in a
        // row.
        if (guestScript != null && !guest.Guest.ToString().Equals(previousGuest))
        {
            // The spawn time is recorded before the Guard check, so a guest removed by Guard still
            // uses up the interval.
            previousTimeGuestAppears = totalTime;
            previousGuest = guest.Guest.ToString();
            GameObject guestGameObject = Instantiate(guest.Guest);
            guestGameObject.transform.position = ReferenceController.Instance.SpawnPoint.transform.position;
            // The target marker comes from the line length as it is before this guest is added to
            // GuestsInLine.
            guestGameObject.GetComponent<GuestMovement>()._goingTo = guestWaitingPositions[GuestsInLine.Count].GetComponent<MarkerPointController>().Order;

            if (guestGameObject.GetComponent<GuestController>().GuestType == GuestController.GuestTypes.Unwanted)
            {
                // With the Guard boost, an Unwanted guest is destroyed right after it is created
                // and never enters either list.
                if (Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.Guard))
                {
                    Destroy(guestGameObject);
                    if (GuestQueue.Instance != null)
                    {
                        if (GuestQueue.Instance.GuestsOnScene.Count == 0)
                        {
                            if (Gameplay.Instance.GameOver)
                            {
                                Gameplay.Instance.GameOver = true;
                            }
                        }
                    }
                }
                else
                {
                    GuestsOnScene.Add(guestGameObject);
                    GuestsInLine.Add(guestGameObject);
                }
            }
            else
            {
                GuestsOnScene.Add(guestGameObject);
                GuestsInLine.Add(guestGameObject);
            }
        }
    }

    /// <summary>
    /// Spawns a given stage entry instead of a random one, using the same repeat, marker and Guard
    /// rules as SpawnGuest but without the second-game redraw. Callers must keep GuestsInLine.Count
    /// below the marker count and the index within the stage list.
    /// </summary>
    public void SpawnTutorialGuest(int numberOfGuest)
    {

        var guestScript = Stages[currentStage].Guests[numberOfGuest].Guest.GetComponent<GuestController>();

        var guest = Stages[currentStage].Guests[numberOfGuest];

        if (guestScript != null && !guest.Guest.ToString().Equals(previousGuest))
        {
            previousTimeGuestAppears = totalTime;
            previousGuest = guest.Guest.ToString();
            GameObject guestGameObject = Instantiate(guest.Guest);
            guestGameObject.transform.position = ReferenceController.Instance.SpawnPoint.transform.position;
            guestGameObject.GetComponent<GuestMovement>()._goingTo = guestWaitingPositions[GuestsInLine.Count].GetComponent<MarkerPointController>().Order;

            if (guestGameObject.GetComponent<GuestController>().GuestType == GuestController.GuestTypes.Unwanted)
            {
                if (Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.Guard))
                {
                    Destroy(guestGameObject);
                    if (GuestQueue.Instance != null)
                    {
                        if (GuestQueue.Instance.GuestsOnScene.Count == 0)
                        {
                            if (Gameplay.Instance.GameOver)
                            {
                                Gameplay.Instance.GameOver = true;
                            }
                        }
                    }
                }
                else
                {
                    GuestsOnScene.Add(guestGameObject);
                    GuestsInLine.Add(guestGameObject);
                }
            }
            else
            {
                GuestsOnScene.Add(guestGameObject);
                GuestsInLine.Add(guestGameObject);
            }
        }
    }

    public bool IsUnwantedGuestOnScene()
    {
        // Assumes every guest on scene carries a GuestController.
        if (GuestsOnScene.Exists(x => x.GetComponent<GuestController>().GuestType.Equals(GuestController.GuestTypes.Unwanted)))
        {
            return true;
        }
        return false;
    }
    public bool IsGuestWhichNeedRoom()
    {
        // Matches guests in line that are in the WaitingInQueue state and whose TypeOfDish is Sen;
        // guests without a GuestController are skipped.
        return GuestsInLine.Exists(x => x.GetComponent<GuestController>() != null
                && x.GetComponent<GuestController>().CurrentState.Equals(GuestController.GuestState.WaitingInQueue)
                && x.GetComponent<GuestController>().TypeOfDish.Equals(DishWishController.DishType.Sen));
    }
    public GuestController GetGuestWhichNeedRoom()
    {
        if (IsGuestWhichNeedRoom())
        {
            // Returns the first such guest in line order, or null when none match.
            return GuestsInLine.Find(x => x.GetComponent<GuestController>() != null
                && x.GetComponent<GuestController>().CurrentState.Equals(GuestController.GuestState.WaitingInQueue)
                && x.GetComponent<GuestController>().TypeOfDish.Equals(DishWishController.DishType.Sen)).GetComponent<GuestController>();
        }
        return null;
    }

    public bool UnwantedGuestState(GuestController.GuestState state)
    {
        if(IsUnwantedGuestOnScene())
        {
            // True when any Unwanted guest on scene is in the given state.
            return GuestsOnScene.Exists(x =>
                x.GetComponent<GuestController>().GuestType.Equals(GuestController.GuestTypes.Unwanted)
                && x.GetComponent<GuestController>().CurrentState.Equals(state));
        }
        return false;
    }
    public bool UnwantedGuestState(TableController table)
    {
        if (IsUnwantedGuestOnScene() && table != null)
        {
            // True when any Unwanted guest on scene has the given table as its Table; a null table
            // gives false.
            return GuestsOnScene.Exists(x =>
                x.GetComponent<GuestController>().GuestType.Equals(GuestController.GuestTypes.Unwanted)
                && x.GetComponent<GuestController>().Table!=null
                && x.GetComponent<GuestController>().Table.Equals(table));
        }
        return false;
    }

    public void ChangeTimeToNextGuest(float time)
    {
        // Sets an absolute interval, replacing any earlier reductions.
        timeToNextGuest = time;
        Debug.Log("ZMIENILAM CZAS");
    }
    public void PopularityObjectActivated()
    {
        // Each call cuts the interval by 5 percent and the cuts compound. For example, 10 s
        // becomes 9.5 s, then 9.025 s.
        timeToNextGuest = timeToNextGuest * 0.95f;
    }

    #endregion
}
