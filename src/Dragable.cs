/*
 * When Active, slides the object sideways from the horizontal input axis and clamps its world x to
 * the range -0.78 to 0.72.
 */
using UnityEngine;

public class Dragable : MonoBehaviour
{
    public bool Active = false;

    Vector3 mousePosition;
    private float duration = 20.0f;

    // Use this for initialization
    void Start()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            // At full input and 60 frames per second this moves 0.15 / 60 = 0.0025 units per frame
            // along the local x axis.
            float direction = Input.GetAxis("Horizontal") * 0.15f;

            float moveImage = (Time.deltaTime * direction);
            transform.Translate(moveImage, 0, 0);
            if (transform.position.x > 0.72)
            {
                transform.position = new Vector3(0.72f, transform.position.y, 0);
            }

            if (transform.position.x < -0.78)
            {
                transform.position = new Vector3(-0.78f, transform.position.y, 0);
            }
        }
    }
}
