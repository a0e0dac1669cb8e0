/*
 * Drives one falling object: it registers itself as the newest spawn so the factory can space
 * spawns, moves down each frame at the shared Speed, and destroys itself on any trigger contact.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class JedzenieController : MonoBehaviour
{
    public FoodItemType TypeOfFoodItem;

    private void Start()
    {        
        KociolekController.Instance.SetLastGeneratedFood(this.gameObject);
    }

    private void Update()
    {
        // Speed is read every frame, so when pausing sets it to 0 the object stops in place.
        transform.position = new Vector3(transform.position.x, transform.position.y - KociolekController.Instance.Speed * Time.deltaTime, transform.position.z);
    }

    /// <summary>
    /// Przeciążenie na wylot obiektu, w tym miejscu sprawdza prawiwdnośc tego co widzi
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Only a Food object touching a collider whose tag contains MiniGameFoodFire ends the
        // round; Item and Bomb objects just disappear there.
        if (TypeOfFoodItem == FoodItemType.Food)
        {
            if (other.tag.IndexOf("MiniGameFoodFire") != -1)
            {                
                KociolekController.Instance.PlayerFailedToCatchFoodItem();
            }
        }        
        Destroy(gameObject);
    }
    public enum FoodItemType
    {
        Food,
        Item,
        Bomb
    }
}
