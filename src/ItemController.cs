/*
 * Keeps the current scene's purchase record in a static Level that other scripts share, and
 * handles the play-button click by hiding furniture that is not fully bought and clearing outline
 * layers. The record is keyed by the active scene name. LoadLevelInformation runs in Awake and
 * again when the tutorial raises its event, and BuyItem writes the record back through Information
 * after each purchase. Separately, SimulateParticle collects particle systems that Update steps by
 * hand on unscaled time; after about 3.5 seconds they are switched off and dropped from the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ItemController : MonoBehaviour
{
	/// <summary>
	/// Static, so RoomItem and other scripts read the same record through ItemController.level; it
	/// stays null until LoadLevelInformation has run.
	/// </summary>
	public static Level level;
	/// <summary>
	/// Scene name used as the storage key for level; set only in LoadLevelInformation.
	/// </summary>
	private static string levelName;
	public List<ItemsToHide> itemsToHideIfNotPurchased;
	public List<GameObject> itemsToDisableOutlinerInKitchen;
	public ItemType CurrentItemType = ItemType.None;

	#region Instance
	private static ItemController _Instance;
	public static ItemController Instance
	{
		get
		{
			// Falls back to a scene search when accessed before Awake has assigned the instance.
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<ItemController>();
			}

			return _Instance;
		}
	}

	#endregion

	#region OnEnable && OnDisable
	private void OnEnable()
	{
		// Both handlers run on the same click; OnDisable removes all three subscriptions so a
		// disabled controller stops receiving these static events.
		PlayButton.onPlayButtonClick += HideNotPurchasedObject;
		PlayButton.onPlayButtonClick += HideOutlinerInKitchen;
		TutorialPlayController.onTutorialChangeLevelInformation += LoadLevelInformation;
	}

	private void OnDisable()
	{
		PlayButton.onPlayButtonClick -= HideNotPurchasedObject;
		PlayButton.onPlayButtonClick -= HideOutlinerInKitchen;
		TutorialPlayController.onTutorialChangeLevelInformation -= LoadLevelInformation;
	}

	#endregion

	#region Awake & Start & Update
	void Awake()
	{
		if (_Instance == null)
		{
			_Instance = this;
		}
		else if (this != _Instance)
		{
			Destroy(gameObject);
		}

		LoadLevelInformation();
	}

	void Start()
	{
		// Only for a first-time player in game 0 or 2: every Item child is hidden, and the outline
		// system and raw image are switched off.
		if (UserSettings.Instance.GameNumber == 0 || UserSettings.Instance.GameNumber == 2)
		{
			if (UserSettings.Instance.FirstTimePlayer == true)
			{
				HideAllItems();
				FindObjectOfType<OutlineSystem>().gameObject.SetActive(false);
				FindObjectOfType<RawImage>().gameObject.SetActive(false);
			}
		}
	}

	void Update()
	{
		Simulate();
		Disable();
	}
	#endregion

	public void BuyItem(ItemType typeOfItem)
	{
		// The in-memory record is changed first and then written back under the scene name, so
		// saved data follows every purchase.
		level.BuyItem(typeOfItem);
		Information.Update<Level>(levelName, level);
	}

	private bool CheckIsAlpha(Transform child)
	{
		MeshRenderer mesh = child.gameObject.GetComponent<MeshRenderer>();

		// The match is case-sensitive on the material's string form, so a name containing "Alpha"
		// with a capital A returns false.
		if (mesh != null && mesh.material.ToString().Contains("alpha"))
		{
			return true;
		}

		return false;
	}

	public void HideNotPurchasedObject()
	{
		for (int i = 0; i < particleToSimulate.Count; i++)
		{
			particleToSimulate[i].gameObject.SetActive(false);
		}

		// When a saved record exists, it replaces the one in memory before the visibility check.
		if (Information.HasInformation(levelName))
		{
			level = Information.Load<Level>(levelName);
			Debug.Log("przypisanie");
		}

		for (int i = 0, n = itemsToHideIfNotPurchased.Count; i < n; i++)
		{
			ItemType itemType = itemsToHideIfNotPurchased[i].TypeOfItem;
			// An item stays visible only at its maximum level; for example, a Door at level 3 of 5
			// is hidden, as is any other type still at 0 of 1.
			if (level.CheckItemLevel(itemType) != level.MaxItemLevel(itemType))
			{
				itemsToHideIfNotPurchased[i].itemToHide.SetActive(false);
			}
		}

		OutlineSystem outlineSystem = FindObjectOfType<OutlineSystem>();
		RawImage rawImage = FindObjectOfType<RawImage>();

		if (outlineSystem != null)
		{
			outlineSystem.gameObject.SetActive(false);
		}

		if (rawImage != null)
		{
			rawImage.gameObject.SetActive(false);
		}
	}

	public void HideOutlinerInKitchen()
	{
		// Only the object and its direct children move to layer 0; deeper descendants keep their
		// layers.
		for (int i = 0, n = itemsToDisableOutlinerInKitchen.Count; i < n; i++)
		{
			itemsToDisableOutlinerInKitchen[i].gameObject.layer = 0;
			foreach (Transform child in itemsToDisableOutlinerInKitchen[i].transform)
			{
				child.gameObject.layer = 0;
			}
		}
	}

	List<ParticleSystem> particleToSimulate = new List<ParticleSystem>();

	public void SimulateParticle(GameObject particleObj)
	{
		// Restarts the 3.5 second countdown that Disable reads; systems already in the list stay
		// and keep being stepped.
		time = 0;
		runTime = true;
		AddParticleToSimulate(particleObj);
	}

	private void AddParticleToSimulate(GameObject particleObj)
	{
		for (int i = 0, n = particleObj.transform.childCount; i < n; i++)
		{
			ParticleSystem particle = particleObj.transform.GetChild(i).GetComponent<ParticleSystem>();

			// A child with a ParticleSystem is taken whole and not searched further; a child
			// without one is searched recursively.
			if (particle != null)
			{
				particleToSimulate.Add(particle);
			}
			else
			{
				AddParticleToSimulate(particleObj.transform.GetChild(i).gameObject);
			}
		}

		runTime = true;
	}

	private void Simulate()
	{
		for (int i = 0, n = particleToSimulate.Count; i < n; i++)
		{
			// Stepped by hand with unscaled time, so the effect plays even while Time.timeScale is
			// 0; dividing by 1.3 runs it at about 77% speed.
			particleToSimulate[i].Simulate(Time.unscaledDeltaTime / 1.3f, true, false);
		}
	}

	bool exitLoop;
	bool runTime;
	float time;

	private void Disable()
	{
		if (runTime)
		{
			time += Time.unscaledDeltaTime;
		}

		// time is not reset here, so once it passes 3.5, each later frame deactivates and removes
		// the first system in the list until the list is empty. Setting runTime to false only
		// stops the counting.
		if (time > 3.5f)
		{
			for (int i = 0, n = particleToSimulate.Count; i < n; i++)
			{
				particleToSimulate[i].gameObject.SetActive(false);
				particleToSimulate.RemoveAt(i);
				Debug.Log("WYCHODZE Z LOOPA");
				runTime = false;
				break;
			}
		}
	}

	public enum ItemType
	{
		None,
		Pot,
		Furnace,
		LeftItem,
		RightItem,
		Picture,
		NextToDoor,
		BigItem,
		Other,
		Door,
		Table1,
		Table2,
		Chair0,
		Chair1,
		Chair2,
	}

	/// <summary>
	/// Loads the saved record for the active scene or starts an empty one, so level is not null
	/// after this runs.
	/// </summary>
	private void LoadLevelInformation()
	{
		levelName = SceneManager.GetActiveScene().name;

		if (Information.HasInformation(levelName))
		{
			level = Information.Load<Level>(levelName);
			Debug.Log("przypisanie");
		}
		else
		{
			level = new Level(levelName);
		}
	}

	private void HideAllItems()
	{
		// Only direct children that carry an Item component are hidden.
		for (int i = 0; i < transform.childCount; i++)
		{
			Item item = transform.GetChild(i).GetComponent<Item>();

			if (item != null)
			{
				item.gameObject.SetActive(false);
			}
		}
	}
}
