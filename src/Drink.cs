using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ready drink waiting at its drink place. A click sends Quasimodo to fetch it; handing its
/// order over frees the place and removes the drink.
/// </summary>
public class Drink : MonoBehaviour
{
    private Order order;
    private DrinkHUDController drinkController;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { TakeDrink(); });
    }

    public void SetOrder(Order readyOrder, DrinkHUDController controller)
    {
        order = readyOrder;
        drinkController = controller;
        GetComponent<Image>().sprite = readyOrder.Request.Image;
    }

    public void TakeDrink()
    {
        Gameplay.Instance.PlayClickSound();
        QuasimodoController.Instance.TakeOrderFromKitchen(this);
    }

    public Order GetOrder()
    {
        drinkController.DrinkTaken(this);
        Destroy(gameObject);
        return order;
    }
}
