/*
 * Keeps this object across scene loads once its Start has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Utils;

public class PermamentObjectTestController : MonoBehaviour {
	void Start()
	{
		DontDestroyOnLoad(this);
	}

	void Update()
	{

	}
}
