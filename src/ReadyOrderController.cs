/*
 * Shows one finished dish as a 3D bowl or plate plus a clickable UI image, and hands it to
 * Quasimodo when that image is clicked. SetActive(bool, Order) fills the container and image from
 * TextureManager for the order's dish type and moves an active tutorial forward. TakeOrder passes
 * this controller to QuasimodoController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ReadyOrderController : MonoBehaviour {
    private GameObject Bowl;
    private GameObject Plate;
    public Image OrderToShow;

    public DishWishController.DishType typeOfDish;

	void Start () {
		OrderToShow.GetComponent<Button>().onClick.AddListener(() =>{TakeOrder();});
        // The children "zupa" and "2danie" are looked up before the object deactivates itself, so
        // SetContainerAndTexture can use them later.
        Bowl = transform.FindChild("zupa").gameObject;
        Plate = transform.FindChild("2danie").gameObject;
		gameObject.SetActive( false );
	}
	
	void Update () {
	}

    public void SetActive(bool activeState, Order order){
        // The dish type is recorded even when hiding, so it reflects the last order passed in.
        typeOfDish = order.Request.TypeOfDish;
        if (activeState)
        {
            var meshTexture = TextureManager.Instance.GetTextureForContainer(order.Request.TypeOfDish);
            var sprite = TextureManager.Instance.GetTextureImageForCanvas(order.Request.TypeOfDish);
            SetContainerAndTexture(order.Request.TypeOfContainer, meshTexture);
            if (sprite != null)
            {
                OrderToShow.gameObject.SetActive(true);
                OrderToShow.transform.FindChild("Order").GetComponent<Image>().sprite = sprite;
            }
        }
        gameObject.SetActive(activeState);
        // On activation the image follows activeState whether or not a sprite was found, so a null
        // sprite only leaves the previous sprite in place.
        OrderToShow.gameObject.SetActive(activeState);
        IfTutorialIsActiveChangeTutorialState();
    }

	public void TakeOrder(){
        IfTutorialIsActiveHideHand();
        Gameplay.Instance.PlayClickSound ();
		Debug.Log ( name );
		QuasimodoController.Instance.TakeOrderFromKitchen ( this );
	}

    private void IfTutorialIsActiveChangeTutorialState()
    {
        if (TutorialPlayController.IsActive)
        {
            var tutorial = FindObjectOfType<TutorialPlayController>();
            tutorial.ChangeState(); 
        }
    }

    private void IfTutorialIsActiveHideHand()
    {
        if (TutorialPlayController.IsActive)
        {
            var tutorial = FindObjectOfType<TutorialPlayController>();
            tutorial.HideTutorialHand();
        }
    }

    private void SetContainerAndTexture(DishWishController.DishContainer container, Texture t)
    {
        switch (container)
        {
            case DishWishController.DishContainer.Bowl:
                Bowl.SetActive(true);
                Plate.SetActive(false);
                // A null texture keeps whatever texture the material already had.
                if(t != null)
                    Bowl.GetComponent<Renderer>().material.mainTexture = t; 
                break;
            case DishWishController.DishContainer.Plate:
                Bowl.SetActive(false);
                Plate.SetActive(true);
                if (t != null)
                    Plate.GetComponent<Renderer>().material.mainTexture = t;
                break;
        }
    }
}
