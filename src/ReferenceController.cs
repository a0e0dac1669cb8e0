/*
 * Holds scene references set in the Inspector, such as dish and drink lists, UI canvases, tables,
 * rooms and item sprites, and exposes them through one static instance. Instance finds the object
 * on first use if Awake has not run yet, and a second copy destroys itself in Awake. Awake also
 * builds MarkerPoints from the MarkerPoint hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReferenceController : MonoBehaviour
{
    public List<Dish> DishesForHumans = new List<Dish>();
    public List<Dish> DishesForVampires = new List<Dish>();
    public List<Dish> DrinksForVampires = new List<Dish>();
    public List<Dish> DrinksForHumans = new List<Dish>();
    public float GuestQueue_timeToNextGuest;
    public GameObject ReadyOrderInKitchen1;
    public GameObject ReadyOrderInKitchen2;
    public GameObject CanvasDialogNotEnoughCash;
    public NotEnoughCashWIndowController CanvasNotEnoughCashCanvas;
    public OptionWindowController CanvasOptions;
    public Canvas CanvasHUD;
    public GameObject DebugCanvas;
    public GameObject BoostWindowCanvas;
    public Text LblMoney;
    public Text TimeLeftText;
    public List<TableController> Tables;
    public List<RoomController> Rooms;
    public GameObject MarkerPoint;
    /// <summary>
    /// Filled at runtime from the hierarchy rather than in the Inspector, and kept in hierarchy
    /// order.
    /// </summary>
    [HideInInspector]
    public List<GameObject> MarkerPoints = new List<GameObject>();
    public GameObject SpawnPoint;
    public GameObject UICamera;
    public GameObject nietoperzDracula;
    public GameObject humanBaggages;
    public GameObject vampireBaggages;
    public GameObject WindowView;
    public List<ParticleSystem> particleEndGameToSimulate = new List<ParticleSystem>();
    public Sprite Furnace;
    public Sprite Pot;
    public Sprite LeftDrink;
    public Sprite RightDrink;
    public Sprite BigItem;
    public Sprite NextToDoor;
    public Sprite Pictures;
    public Sprite Other;
    public Sprite Door;
    public Sprite Table;
    private static ReferenceController _Instance;

    public static ReferenceController Instance { get { if (_Instance == null){_Instance = FindObjectOfType<ReferenceController>();}return _Instance;}}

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

        SetAllMidMarkerPoints();
    }

    private void SetAllMidMarkerPoints()//wszystkie punkty przerywane na rzadanie miejsca w barze, podpiete sa pod ReferenceController
    {
        // Scans two levels only, and MarkerPoint must be assigned because its transform is read
        // directly. A direct child with a MarkerPointController is added itself; otherwise, any of
        // its own children that have one are added. Deeper objects are skipped. For example, a
        // group holding three points adds those three points but not the group.
        for(int childCount=MarkerPoint.transform.childCount, k =0; k < childCount; k++)
        {
            GameObject child = MarkerPoint.transform.GetChild(k).gameObject;
            if(child.GetComponent<MarkerPointController>() != null)
            {
                MarkerPoints.Add(child);
            }
            else
            {
                for (int j = 0; j < child.transform.childCount; j++)
                {
                    GameObject grandchild = child.transform.GetChild(j).gameObject;
                    if (grandchild.GetComponent<MarkerPointController>() != null)
                    {
                        MarkerPoints.Add(grandchild);
                    }
                }
            }
        }
    }

}
