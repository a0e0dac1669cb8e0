using UnityEngine;
using System.Collections;


/// <summary>
/// Klasa z metodami pomocnymi przy debugowaniu.
/// </summary>
public class DebugHelper
{
	/// <summary>
	/// Typy logowania.
	/// </summary>
	public enum DebugLevel
	{
		Update,
		FixedUpdate,
		State,
		Misc,
		VariableState
	}

	private static DebugHelper _Instance;

	/// <summary>
	/// Levels are boxed here; IndexOf matches them with Equals, so entries compare by enum value.
	/// </summary>
	private ArrayList _EnabledDebugLevels = new ArrayList();

	/// <summary>
	/// Wartość mówiąca czy jest w trybie debug.
	/// </summary>
	public bool RaysEnabled;

	/// <summary>
	/// Konstruktor
	/// </summary>
	private DebugHelper()
	{
	}

	/// <summary>
	/// Singleton.
	/// </summary>
	public static DebugHelper Instance
	{
		get { 
			// Created on first access, so every static method works without setup.
			if (_Instance == null)
			{
				_Instance = new DebugHelper();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// Dodaje poziom logowania do logowania.
	/// </summary>
	/// <param name="debugLevel">Poziom logowania</param>
	public static void AddDebugLevel(DebugLevel debugLevel)
	{
		// Each level is stored at most once, so the single RemoveAt in RemoveDebugLevel fully
		// disables it. Adding a level twice has no effect.
		if (Instance._EnabledDebugLevels.IndexOf(debugLevel) == -1)
		{
			Instance._EnabledDebugLevels.Add(debugLevel);
		}
	}

	/// <summary>
	/// Usuwa poziom logowania do logowania
	/// </summary>
	/// <param name="debugLevel">Poziom logowania</param>
	public static void RemoveDebugLevel(DebugLevel debugLevel)
	{
		int index = Instance._EnabledDebugLevels.IndexOf(debugLevel);
		if (index != -1)
		{
			Instance._EnabledDebugLevels.RemoveAt(index);
		}
	}

	/// <summary>
	/// Wysyła wiadomość o błędzie
	/// </summary>
	public static void Log(object message)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("--- " + message);
		}
	}

	/// <summary>
	/// Wysyła wiadomość o błędzie z okreslonego poziomu debuga.
	/// </summary>
	/// <param name="message">Wiadomość</param>
	/// <param name="debugLevel">Poziom debuga</param>
	public static void Log(object message, DebugLevel debugLevel)
	{
		// Both filters apply: the level must be enabled, and Log still drops everything outside
		// debug builds.
		if (Instance._EnabledDebugLevels.IndexOf(debugLevel) != -1)
			Log(message);
	}

	/// <summary>
	/// A debug-only version of Debug.DrawRay.
	/// </summary>
	/// <param name="start">The point in 3D space where the ray originates.</param>
	/// <param name="dir">The direction of the ray.</param>
	/// <param name="color">The color of the ray.</param>
	public static void DrawRay(Vector3 start, Vector3 dir, Color color)
	{
		if (Debug.isDebugBuild)
		{
			Debug.DrawRay(start, dir, color);
		}
	}
}
