using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Handles one dining table and its stools. A click on the table first invites the earliest
/// eligible queued guest to a free stool, then sends Quasimodo to the table unless a guest was just
/// invited, then starts cleaning if any dirty dish or cup is showing. A stool stays not free while
/// a guest sits there or dirty dishes remain; a guest leaving frees it only when no dirty dishes
/// are left, and cleaning an empty stool frees it. A RecyclingSpell event cleans the whole table.
/// </summary>
public class TableController : MonoBehaviour {

	public MarkerPointController.MarkerPointType MarkerPointTableId;

	public List<Stool> Stools;
    public GameObject batToScare;

    /// <summary>
    /// The first child tagged LookPosition; stays null if there is none.
    /// </summary>
    public GameObject LookPosition { get; private set; }

    TutorialPlayController tutorial;

    bool guestGoToTable = false;

    void OnEnable()
    {
        RecyclingSpell.onSpellUse += RecyclingSpellUsed;
    }

    void OnDisable()
    {
        RecyclingSpell.onSpellUse -= RecyclingSpellUsed;
    }

	void Start () {
        // The tutorial is looked up once, so one created later is not seen here.
        tutorial = FindObjectOfType<TutorialPlayController>();

        foreach (Transform child in transform)
        {
            if (child.CompareTag("LookPosition"))
            {
                LookPosition = child.gameObject;
                break;
            }
        }
	}
	
	void Update () {
        if (Input.GetMouseButtonUp(0) && GuestQueue.Instance != null && !GuestQueue.Instance.GamePaused)
        {
                Ray myRay = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(myRay);

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                if (hit.collider.gameObject.name == this.name && HasFreeStools())
                {
                    InviteGuestToTable();
                }


                if (hit.collider.gameObject.name == this.name)
                {
                    // Only this branch checks for a pointer over UI; inviting and cleaning still
                    // run in that case.
                    if (!guestGoToTable && !EventSystem.current.IsPointerOverGameObject())
                    {
                        // Clears any pending guest order target before walking to the table.
                        QuasimodoController.Instance.guestToTakeOrderFromQuasi = null;
                        QuasimodoController.Instance.GoToTable(MarkerPointTableId);
                    }
                }

                if (hit.collider.gameObject.name == gameObject.name &&
                         HasAnyDirtyDishes())
                {
                    CleanDirtyTable();
                }

                // Reset after every hit, so the flag only holds back the walk for the hit that
                // invited a guest.
                guestGoToTable = false;
            }
        }
    }

    void CleanDirtyTable()
    {
        // The hand is hidden only in TakeDirtyDish; cleaning still runs in other tutorial states.
        if (TutorialPlayController.IsActive && tutorial != null && tutorial.GetTutorialState().Equals(TutorialPlayController.TutorialState.TakeDirtyDish))
        {
            tutorial.HideTutorialHand();
        }
        Gameplay.Instance.PlayClickSound();
        QuasimodoController.Instance.CleanTable(MarkerPointTableId, this);
    }

    void InviteGuestToTable()
	{
		if (GuestQueue.Instance.GuestsInLine.Count > 0 &&
			HasFreeStools()) 
		{
			// Takes the first free stool in list order.
			Stool stoolToInvite = Stools.Find(x => x.Free);
			foreach (var guest in GuestQueue.Instance.GuestsInLine)
			{
				GuestController guestController = guest.GetComponent<GuestController>();

                // Only guests in WaitingInQueue whose dish is not Sen qualify, and earlier guests
                // in the line come first.
                if (guestController != null && guestController.CurrentState == GuestController.GuestState.WaitingInQueue && guestController.TypeOfDish != DishWishController.DishType.Sen)
				{
                    // In the tutorial only Table0 seats a guest; other tables break out without
                    // inviting anyone.
                    if (TutorialPlayController.IsActive && tutorial != null)
                    {
                        Debug.Log("CHOWA RACZKE TUTKA");
                        if (MarkerPointTableId.Equals(MarkerPointController.MarkerPointType.Table0))
                        {
                            tutorial.HideTutorialHand();
                        }
                        else
                        {
                            break;
                        }
                    }
                    Gameplay.Instance.PlayClickSound();
					stoolToInvite.Free = false;
					stoolToInvite.Guest = guest;

					guest.GetComponent<GuestController>().GoToSeat(gameObject, stoolToInvite.StoolId, 0.3f);
					GuestQueue.Instance.RemoveGuestFromLine(guest);
                    guestGoToTable = true;
					// Seats at most one guest per click.
					break;
				}
            }
		}
	}

    public bool HasFreeStools()
    {
        Debug.Log(Stools);
        return Stools.Exists(x => x != null && x.Free);
    }

    public bool HasAnyDirtyDishes()
    {
        return Stools.Exists(x => x.DirtyDish.activeSelf || x.DirtyCup.activeSelf);
    }

	bool HasAnyStoolHaveThisGuest (GameObject guest)
	{
		return guest != null 
			&& Stools.Exists(x => x.Guest != null 
			        && x.Guest.Equals(guest));
	}

	Stool FindStoolOfGuest (GameObject guest)
	{
        return Stools.Find(x => x.Guest != null 
			        && x.Guest.Equals(guest));
	}

	/// <summary>
	/// Hides the plate meshes; the stool is freed only when no dirty dish or cup remains.
	/// </summary>
	public void LeaveTable (GameObject guest)
	{
		if (HasAnyStoolHaveThisGuest(guest)) 
		{
			Stool stool = FindStoolOfGuest(guest);
			stool.Guest = null;
            stool.Diner.GetComponent<PlateController>().LeaveDirtyDish();
            if (!HasDirtyDishes(stool))
            {
                stool.Free = true;
            }
		}
	}

    bool HasDirtyDishes(Stool stool)
    {
        return stool.DirtyDish.activeSelf || stool.DirtyCup.activeSelf;
    }

    /// <summary>
    /// Unlike LeaveTable, leaves the Diner plate untouched.
    /// </summary>
    public void LeaveTableAndLeaveDirtyDish(GameObject guest)
    {
        Debug.Log(guest);
        if (HasAnyStoolHaveThisGuest(guest))
        {
            Stool stool = FindStoolOfGuest(guest);
            stool.Guest = null;

            stool.Free = !HasDirtyDishes(stool);
        }
    }

    public void EatingEnd(GuestController guest)
    {
        if (HasAnyStoolHaveThisGuest(guest.gameObject))
        {
            Stool stool = FindStoolOfGuest(guest.gameObject);
            stool.Diner.SetActive(false);
			// Dish types whose names contain Drink leave a dirty cup, and all others leave a dirty
			// dish.
			if(!guest.Order.TypeOfDish.ToString().Contains("Drink"))
            stool.DirtyDish.SetActive(true);
			if(guest.Order.TypeOfDish.ToString().Contains("Drink"))
            stool.DirtyCup.SetActive(true);
		}
    }
    

    Stool CreateStool(Stool oldStool)
    {
        Stool stool= new Stool();

        

        return stool;

    }

    /// <summary>
    /// Returns true when something was cleared. An empty stool is cleared and freed; an occupied
    /// stool is cleared only if its guest WantGuestPay, and it stays taken.
    /// </summary>
    bool CleanStool (Stool stool)
    {
        Debug.Log("Clean STOOL");
        if (HasDirtyDishes(stool))
        {
            if (stool.Guest == null)
            {
                stool.DirtyDish.SetActive(false);
                stool.DirtyCup.SetActive(false);
                stool.Guest = null;
                // Both dishes were just hidden, so this sets Free to true.
                stool.Free = !HasDirtyDishes(stool);
                return true;
            }
            else if (stool.Guest.GetComponent<GuestController>().WantGuestPay())
            {
                stool.DirtyDish.SetActive(false);
                stool.DirtyCup.SetActive(false);
                return true;
            }
        }
        return false;
    }

	public bool CleanTable () 
	{
	    bool anyCleaned = false;
	    // Every stool is cleaned; the else branch keeps cleaning after the first success without
	    // losing the true result.
	    Stools.ForEach(x => {
            if (!anyCleaned)
            {
                anyCleaned = CleanStool(x);
            }
            else
            {
                CleanStool(x);
            }
        });
	    return anyCleaned;
	}

    public void ShowBatToScareLunatic()
    {
        batToScare.SetActive(true);
        // Hides the bat after 5 seconds; each call schedules its own hide.
        Invoke("HideBat",5f);
    }

    void HideBat()
    {
        batToScare.SetActive(false);
    }

    private void RecyclingSpellUsed()
    {
        CleanTable();
    }
}
