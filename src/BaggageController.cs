/*
 * Keeps a list of room numbers for guest baggage waiting to be delivered, shows the first one on a
 * child Text, and shows one child object per bag under the day or night baggage container.
 * AddBaggage appends a number and turns on the child at index Count-1; the removal methods turn
 * off the child at the current last index before shrinking the list, so the visible children
 * follow the list length rather than particular rooms. The static roomNumberToDelivery holds the
 * room Quasimodo is currently meant to deliver to. Start must run before any add or remove,
 * because it resolves the containers and the Text and then hides the panel until the first bag
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BaggageController : MonoBehaviour
{
    public List<int> baggages = new List<int>();
    /// <summary>
    /// Static, so every caller shares one target room whether or not it holds the instance.
    /// </summary>
    public static int roomNumberToDelivery;

    GameObject humanBaggages;
    GameObject vampireBaggages;
    GameObject currentBaggages;



    Text roomNumberText;

    public static BaggageController _Instance;

    public static BaggageController Instance
    {
        // Falls back to a scene search when this is read before Awake has set the field.
        get
        {
            // jest nullem
            if (_Instance == null)
            {
                // szukamy w hierarchii
                _Instance = FindObjectOfType<BaggageController>();
            }
            return _Instance;
        }
    }

    void Awake()
    {
        // The first instance to wake claims the static field, and any later one destroys its own
        // GameObject.
        if (_Instance == null)
        {
            // instancja pusta, wiec to ustawiam
            _Instance = this;
        }
        else
        {
            // inna instancja juz istnieje - usuwam obiekt
            if (this != _Instance)
            {
                Destroy(this.gameObject);
            }
        }
    }

    void Start()
    {
        humanBaggages = ReferenceController.Instance.humanBaggages;
        vampireBaggages = ReferenceController.Instance.vampireBaggages;
        roomNumberText = transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();

        // The container is chosen once here, so a later change to NightMode does not switch it.
        if (GameMode.Instance.NightMode)
        {
            currentBaggages = vampireBaggages;
        }
        else
        {
            currentBaggages = humanBaggages;
        }

        this.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    public void OnClick() {
        // A true result means a tutorial step other than TakeBaggage is running, and the click is
        // ignored.
        if (!IfTutorialIsActiveHideHand()) {
            Gameplay.Instance.PlayClickSound();
            QuasimodoController.Instance.TakeBaggage();
        }
    }

    public void RemoveBaggage() {
        // Hiding runs while the old count is still in place: with 3 bags, child 2 is hidden and
        // then the list drops to 2.
        if (baggages.Count > 0) {
            DisableBaggage();
        }
        baggages.Remove(baggages[0]);
        if (baggages.Count > 0) {
            roomNumberText.text = baggages[0].ToString();
        }
    }

    public void RemoveBaggage(int roomNumber) {
        // Only the first entry matching roomNumber is removed; the child that is hidden is still
        // the last one by count.
        if (baggages.Exists(x => x == roomNumber) && baggages.Count > 0)
        {
            DisableBaggage();
            baggages.Remove(baggages.Find(x => x == roomNumber));
        }
     
        if (baggages.Count > 0)
        {
            roomNumberText.text = baggages[0].ToString();
        }
    }

    public void ChangeNumber() {
        // Reads through the static instance; an empty list leaves the previous target room in
        // place.
        if (_Instance.baggages.Count > 0) {
            roomNumberToDelivery = _Instance.baggages[0];
        }
    }

    public void FirstBaggage() {
        this.gameObject.SetActive(true);
        // Expects at least one entry, since it shows index 0.
        roomNumberText.text = baggages[0].ToString();
    }

    public void EnableBaggage() {
        Debug.Log(baggages.Count-1);
        // With 1 bag the index is 0, so the container needs at least as many children as there can
        // be bags.
        currentBaggages.transform.GetChild(baggages.Count - 1).gameObject.SetActive(true);
    }

    public void DisableBaggage() {
        // Removing the only remaining bag also hides the whole panel.
        if (baggages.Count - 1 == 0) {
            this.gameObject.SetActive(false);
        }
        currentBaggages.transform.GetChild(baggages.Count - 1).gameObject.SetActive(false);
    }

    public void AddBaggage(int roomNumber) {
        if (baggages.Count == 0) {
            // If Quasimodo already holds a bag, roomNumberToDelivery keeps its current room
            // instead of taking the new one.
            if (!QuasimodoController.Instance.HasBaggage) {
                baggages.Add(roomNumber);
                roomNumberToDelivery = roomNumber;
                FirstBaggage();
            } else {
                baggages.Add(roomNumber);
                FirstBaggage();
            }
        } else {
            baggages.Add(roomNumber);
        }
        EnableBaggage();
    }


    /// <summary>
    /// Returns true only while the tutorial is active in a state other than TakeBaggage; in that
    /// state it hides the hand and returns false, and with no active tutorial it returns false.
    /// </summary>
    private bool IfTutorialIsActiveHideHand()
    {
        TutorialPlayController tutorialPlayController = FindObjectOfType<TutorialPlayController>();

        if (TutorialPlayController.IsActive && tutorialPlayController != null && tutorialPlayController.GetTutorialState().Equals(TutorialPlayController.TutorialState.TakeBaggage))
        {
            tutorialPlayController.HideTutorialHand();
            return false;
        }
        else if (TutorialPlayController.IsActive && tutorialPlayController != null && !tutorialPlayController.GetTutorialState().Equals(TutorialPlayController.TutorialState.TakeBaggage))
        {
            return true;
        }

        return false;
    }
}
