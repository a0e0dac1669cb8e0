using UnityEngine;

/// <summary>
/// Prepares the guests' drinks at two places, left and right. A finished drink appears at its
/// place as a Drink for Quasimodo to fetch; the place is busy until he takes it. A bought LeftItem
/// or RightItem shortens the preparation at its place.
/// </summary>
public class DrinkHUDController : MonoBehaviour
{
    public float PreparingTime = 4f;
    public GameObject DrinkPrefab;
    public Transform LeftDrinkPlace;
    public Transform RightDrinkPlace;

    private DrinkPlace left = new DrinkPlace();
    private DrinkPlace right = new DrinkPlace();

    void Update()
    {
        Prepare(left, LeftDrinkPlace);
        Prepare(right, RightDrinkPlace);
    }

    public bool CanOrderBeTaken()
    {
        return left.IsFree || right.IsFree;
    }

    /// <summary>
    /// False while a drink of this type is being prepared or waits at a place.
    /// </summary>
    public bool CanBeCookAgain(Dish drink)
    {
        return !left.Holds(drink.TypeOfDish) && !right.Holds(drink.TypeOfDish);
    }

    public void TakeDrinkOrder(Dish drink)
    {
        DrinkPlace place = left.IsFree ? left : right;
        place.Request = drink;
        place.Preparing = true;
        // The same 0.9 as the Furnace and Pot upgrades of the kitchen.
        place.TimeLeft = place.Boost ? PreparingTime * 0.9f : PreparingTime;
    }

    public void EnableLeftDrinkBoost()
    {
        left.Boost = true;
    }

    public void EnableRightDrinkBoost()
    {
        right.Boost = true;
    }

    public void DrinkTaken(Drink drink)
    {
        if (left.ReadyDrink == drink)
        {
            left.ReadyDrink = null;
        }
        if (right.ReadyDrink == drink)
        {
            right.ReadyDrink = null;
        }
    }

    private void Prepare(DrinkPlace place, Transform placeTransform)
    {
        if (!place.Preparing)
        {
            return;
        }

        place.TimeLeft -= Time.deltaTime;
        if (place.TimeLeft <= 0)
        {
            place.Preparing = false;
            GameObject go = Instantiate(DrinkPrefab);
            go.transform.SetParent(placeTransform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
            place.ReadyDrink = go.GetComponent<Drink>();
            place.ReadyDrink.SetOrder(new Order { Request = place.Request }, this);
        }
    }

    private class DrinkPlace
    {
        public bool Boost;
        public bool Preparing;
        public float TimeLeft;
        public Dish Request;
        public Drink ReadyDrink;

        public bool IsFree
        {
            get
            {
                return !Preparing && ReadyDrink == null;
            }
        }

        public bool Holds(DishWishController.DishType typeOfDish)
        {
            return !IsFree && Request.TypeOfDish.Equals(typeOfDish);
        }
    }
}
