/*
 * Destroys the parent game object of whatever object holds this component.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

    public void DestroyThisGameObject()
    {
        Destroy(transform.parent.gameObject);
    }
}
