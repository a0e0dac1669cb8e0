/*
 * Holds an intro prop as a static Instance, which CameraManager.HideDirtyItems repositions through
 * MoveToCleanPosition.
 */
using UnityEngine;

public class TrumnaIntro : MonoBehaviour {

    private static TrumnaIntro _Instance;

    public static TrumnaIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TrumnaIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            // Cached in Awake, so Instance needs no scene search later.
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

    void Start () {
		
	}
	
	void Update () {
		
	}

	public void MoveToCleanPosition (){
		// Only the x coordinate is set, to 2 in world space, and y and z keep their current
		// values.
		gameObject.transform.position = new Vector3 ( 2, 
                                                        gameObject.transform.position.y,
                                                        gameObject.transform.position.z);
	}
}
