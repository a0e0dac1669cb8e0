/*
 * Keeps one GameMode object alive across scene loads, holding the NightMode flag.
 */
using UnityEngine;

public class GameMode : MonoBehaviour {
	
	private static GameMode _Instance;
	public bool NightMode;
	
	public static GameMode Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<GameMode>();
				// Marks the object as persistent even when it is found through Instance before its
				// own Awake has run.
				DontDestroyOnLoad(_Instance.gameObject);
			}
			return _Instance;
		}
	}
	
	void Awake() {
		if (_Instance == null)
		{
			_Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if (this != _Instance)
		{			
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
