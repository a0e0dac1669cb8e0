/*
 * Spawns falling objects for the cauldron minigame while KociolekController allows it. Each frame
 * it adds elapsed time. Once FoodInitTimeout has passed and the last spawned object has dropped to
 * y 0.5 or lower, it creates a prefab at a random x and height 1.8 under itemsParent. After five
 * regular spawns it spawns the bomb prefab and starts counting again. On the controller's
 * game-over event it destroys every child of itemsParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FabrykaJedzeniaController : MonoBehaviour
{
    public List<GameObject> foods; //przedmioty do utworzenia

    [SerializeField]
    private GameObject itemsParent; //rodzic nowopowstałych obiektów

    private float timeout = 0;

    private KociolekController kociolek;

    /// <summary>
    /// Counts regular spawns since the last bomb: values 0 to 4 spawn a regular prefab, and
    /// reaching 5 makes the next spawn a bomb and resets the count to 0.
    /// </summary>
    private int notBombCntr = 0;

    /// <summary>
    /// Na początek bierze instancje KociolekController
    /// </summary>
    private void Start()
    {
        kociolek = KociolekController.Instance;
    }

    private void Update()
    {
        if (KociolekController.Instance.CreateNewItems)
        {
            timeout += Time.deltaTime;
            // GetLastGeneratedFoodYPos returns 0 when no object is tracked, so the first spawn is
            // not held back; later spawns wait until the previous one has fallen 1.3 units from
            // 1.8.
            if (timeout >= kociolek.FoodInitTimeout && kociolek.GetLastGeneratedFoodYPos() <= 0.5f)
            {
                if (notBombCntr < 5)//BOMBY MAJA CZĘSTOTLIWOŚĆ 1 NA 5 SPADAJĄCYCH OBIEKTÓW
                {
                    int foodIndex = UnityEngine.Random.Range(0, foods.Count - 1);
                    GameObject food = Instantiate(foods[foodIndex]);
                    food.transform.position = new Vector3(XPos(), 1.8f, 0);                    
                    food.transform.SetParent(itemsParent.transform);
                    notBombCntr++;
                }
                else
                {
                    notBombCntr = 0;
                    // Find takes the first prefab whose JedzenieController type is Bomb, so every
                    // entry before it in foods needs that component.
                    GameObject bomb = Instantiate(foods.Find(x => x.GetComponent<JedzenieController>().TypeOfFoodItem.Equals(JedzenieController.FoodItemType.Bomb)));
                    bomb.transform.position = new Vector3(XPos(), 1.8f, 0);
                    bomb.transform.SetParent(itemsParent.transform);
                }
                timeout = 0;
            }
        }
    }

    /// <summary>
    /// Losuje połozenie przedmiotu TYLKO wzdłuż szerokości pozimoej garnka
    /// </summary>
    private float XPos()
    {
        float step = 0.1f;
        // Range gives a float from -5.5 to 5.5, Convert.ToInt32 rounds it to a whole number of
        // steps, and multiplying by 0.1 snaps it to the grid; for example 3.7 rounds to 4 and
        // yields 0.4.
        float x = Convert.ToInt32(UnityEngine.Random.Range(-0.55f / step, 0.55f / step)) * step;
        DebugHelper.Log("rnd: " + x);
        return x;
    }

    private void OnEnable()
    {
        // Subscribes to the static game-over event only while enabled and unsubscribes on disable,
        // so a disabled or destroyed factory is not called.
        KociolekController.onGameOverState += DestroyItems;
    }

    private void OnDisable()
    {
        KociolekController.onGameOverState -= DestroyItems;
    }

    /// <summary>
    /// Niszczy dzieci z danego setu przedmiotów
    /// </summary>
    private void DestroyItems(int points)
    {
        // childCount is read once, and Destroy takes effect only at the end of the frame, so the
        // child indexes stay valid for the whole loop.
        for (int i = 0, j = itemsParent.transform.childCount; i < j; i++)
        {
            Destroy(itemsParent.transform.GetChild(i).gameObject);
        }
    }
}
