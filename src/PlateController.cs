using UnityEngine;

/// <summary>
/// Shows the dish served at a stool, either the bowl child or the plate child, using a texture
/// chosen for the dish type. Awake finds both children and hides the object; SetActive with true
/// sets the container and texture before showing it. LeaveDirtyDish hides both meshes but leaves
/// the object itself active.
/// </summary>
public class PlateController : MonoBehaviour {

    GameObject Bowl;
    GameObject Plate;

	void Awake () {
        Bowl = transform.FindChild("zupa").gameObject;
        Plate = transform.FindChild("2danie").gameObject;
        gameObject.SetActive(false);
	}
	
	public void SetActive (bool activeState, Order order) {

        if (activeState)
        {
            // The texture comes from the dish type, while the bowl or plate choice comes from the
            // container type.
            Texture textureForContainerOrDish = TextureManager.Instance.GetTextureForContainer(order.Request.TypeOfDish);
            SetContainerAndTexture(order.Request.TypeOfContainer, textureForContainerOrDish);
        }

        gameObject.SetActive(activeState);

	}

    void SetContainerAndTexture(DishWishController.DishContainer container, Texture t)
    {
        // A container value other than Bowl or Plate leaves both children as they were.
        switch (container)
        {
            case DishWishController.DishContainer.Bowl:
                Bowl.SetActive(true);
                Plate.SetActive(false);

                // A null texture keeps whatever texture the material already has.
                if (t != null)
                {
                    // Reading .material gives this renderer its own material instance, so other
                    // objects that share the material keep their texture.
                    Bowl.GetComponent<MeshRenderer>().material.mainTexture = t;
                }
                break;
            case DishWishController.DishContainer.Plate:
                Bowl.SetActive(false);
                Plate.SetActive(true);

                if (t != null)
                {
                    Plate.GetComponent<MeshRenderer>().material.mainTexture = t;
                }
                break;
        }
    }

    public void LeaveDirtyDish()
    {
        Bowl.SetActive(false);
        Plate.SetActive(false);
    }
}
