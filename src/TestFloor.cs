using UnityEngine;

/// <summary>
/// Debug click-to-walk helper: clicking this floor sends Quasimodo toward the clicked point.
/// </summary>
public class TestFloor : MonoBehaviour
{
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUp(){
		Debug.Log ("hello");
		var movingController = QuasimodoController.Instance.gameObject.GetComponent<QuasimodoMovement> ();

		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		// The x axis is mirrored and y is flattened to the floor.
		movingController.GoToPosition (new Vector3 ((-1)*worldPoint.x , 0, worldPoint.z));
	}
}
