/*
 * Shows one cooking order as an icon with a radial fill bar. SetIcon loads the sprite and
 * duration, StartCooking starts the timer, and Update counts the time down while raising the fill
 * so that it reaches about full when the time runs out, then calls EndCooking. ChangeOrderNumber
 * passes this order's duration and sprite to the linked order1, which starts cooking at once
 * through SetSecondOrder.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookingOrderHUDController : MonoBehaviour {

    Image imageToFill;
    Image orderImage;

    [SerializeField]
	private CookingOrderHUDController order1;

    private float time;
    private float waitTime;
    private bool cookingEnabled;
    
    void Awake()
    {
        imageToFill = transform.FindChild("toFill").GetComponent<Image>();
        orderImage = transform.FindChild("order").GetComponent<Image>();
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (time > 0 && cookingEnabled)
        {
            time = time - Time.deltaTime;
            // The fill grows by deltaTime/waitTime: with waitTime 4, each second adds 0.25.
            imageToFill.fillAmount = imageToFill.fillAmount + (1 / waitTime) * Time.deltaTime;
        }
        // Checked apart from cookingEnabled, so any time at or below zero ends cooking on every
        // frame the object is active.
        if (time <= 0)
        {
            EndCooking();
        }
    }

    public void StartCooking()
    {
        cookingEnabled = true;
    }

    public void EndCooking()
    {
        cookingEnabled = false;
        // The HUD stays visible while FranekController's Order2 is still showing.
        if (!FranekController.Instance.Order2.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetIcon(float time, Sprite imageOfOrder)
    {
        imageToFill.enabled = true;
        imageToFill.fillAmount = 0;
        this.orderImage.sprite = imageOfOrder;
        this.time = time;
        waitTime = time;
    }
    public void SetSecondOrder(float time, Sprite imageOfOrder)
    {
        gameObject.SetActive(true);
        imageToFill.enabled = true;
        imageToFill.fillAmount = 0;
        this.orderImage.sprite = imageOfOrder;
        this.time = time;
        waitTime = time;
        cookingEnabled = true;
    }
    public void ChangeOrderNumber()
    {
        // Passes the full waitTime, not the time left, so order1 restarts from zero fill.
        order1.SetSecondOrder(waitTime, orderImage.sprite);
    }
}
