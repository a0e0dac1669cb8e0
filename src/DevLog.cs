/*
 * Shows queued debug messages one at a time on a text label. Each message fades out over maxTime
 * seconds. The object destroys itself outside debug builds, so Add only queues messages in debug
 * builds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DevLog : MonoBehaviour {
	public Text LblOutput;
	
	float time = 0;
	const float maxTime = 2;
	bool showMessage = false;	
	
	private List<string> Logs = new List<string>();
	
	private static DevLog _Instance;
	
	public static DevLog Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<DevLog>();
			}
			return _Instance;
		}
	}
	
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
	
	// Use this for initialization
	void Start () {
		if(!Debug.isDebugBuild)
		{
			Destroy(this.gameObject);
		}	
		if(LblOutput!=null)
		{
			LblOutput.text = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Debug.isDebugBuild)
		{
			// A new message is taken from the front of the queue only after the previous one has
			// finished fading.
			if(Logs.Count > 0 && LblOutput != null && showMessage == false)
			{
				LblOutput.text = Logs[0];
				showMessage = true;	
				Logs.RemoveAt(0);
			}
			if(showMessage)
			{
				time += Time.deltaTime;
				// Alpha falls linearly from 1 to 0. For example, after 1 of the 2 seconds the
				// alpha is 0.5.
				LblOutput.color = new Color(1,1,1,1-time/maxTime);
				if(time>maxTime)
				{
					// The text is cleared only when nothing is queued; otherwise the next message
					// replaces it on the following frame.
					if(Logs.Count == 0 && LblOutput != null){
						LblOutput.text = string.Empty;		
					}					
					time = 0;
					LblOutput.color = Color.white;
					showMessage = false;
				}
			}
		}
	}
	
	public void Add(string msg)
	{
		Logs.Add(msg);
	}
}
