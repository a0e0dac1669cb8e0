/*
 * Shows or hides an intro fog object by toggling its own GameObject, which is reached through a
 * static Instance.
 */
using UnityEngine;

public class CleaningFogIntro : MonoBehaviour {

    private static CleaningFogIntro _Instance;

    public static CleaningFogIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<CleaningFogIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            // Caching here lets calls still reach the object after DisableFog deactivates it,
            // since FindObjectOfType skips inactive objects.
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

	public void EnableFog(){
		Debug.Log ("WERA MGLA");
		gameObject.SetActive ( true );
	}
	public void DisableFog(){
		gameObject.SetActive ( false );
	}
}
