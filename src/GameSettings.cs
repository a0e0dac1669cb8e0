/*
 * Holds gameplay tuning values in one scene-level instance. Both values default to 20, and unlike
 * GameMode the object is not kept across scene loads.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour {
	private static GameSettings _Instance;
	
	public float MoodDecreaseLevel = 20;
	
	public float timeforOneStatusBuble = 20 ;
	
	void Awake() {
		if (_Instance == null)
		{
			_Instance = this;						
		}
		else if (this != _Instance)
		{			
			Destroy(gameObject);
		}
	}
	
	public static GameSettings Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<GameSettings>();
			}
			return _Instance;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
