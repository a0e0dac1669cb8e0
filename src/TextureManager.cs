/*
 * Stores the scene's shared sprites and materials and looks up textures by key. Room numbers and
 * boosts are found by a linear scan of inspector lists, returning the first match or null. Dish
 * textures come from the two dish lists on ReferenceController, which is captured in Awake, and
 * the human list is searched before the vampire list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureManager : MonoBehaviour
{
	public Sprite[] frontSprites;
	public Sprite[] backSprites;

	// Status sprites
	public Sprite StatusBaggage;
	public Sprite StatusSleeping;
	public Sprite StatusWantToPay;
	public Sprite StatusRestaurant;
	public Sprite StatusRoom;

	public List<RoomNumberTexture> RoomNumbers = new List<RoomNumberTexture>();
	public List<BoostSprite> BoostSprites = new List<BoostSprite>();

	/// <summary>
	/// Each solid material has an alpha counterpart, and MaterialChanger swaps between the two by
	/// name prefix.
	/// </summary>
	public Material diffuseSolnomexAlpha;
	public Material AddonsAlpha;
	public Material diffuseSolnomex;
	public Material Addons;

	public Material AlphasAlpha;
	public Material Alphas;
	public Material entourageAlpha;
	public Material entourage;

	public Material kwiaty;
	public Material kwiaty_alpha;

	public Material dzbany;
	public Material dzbany_alpha;

	public Material pufki;
	public Material pufki_alpha;

	public Material stoly;
	public Material stoly_alpha;

	private ReferenceController referenceController;

	#region Instance
	private static TextureManager _Instance;
	public static TextureManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<TextureManager>();
			}

			return _Instance;
		}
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

		// Cached once, so the dish lookups below depend on Awake having run while a
		// ReferenceController existed.
		referenceController = ReferenceController.Instance;
	}

	#endregion

	#region NumberInRoom
	public Texture GetTextureForRoomNumber(int roomNumber)
	{
		foreach (var numberTexture in RoomNumbers)
		{
			if (numberTexture.Number == roomNumber)
			{
				// With duplicate numbers, the earlier list entry wins.
				return numberTexture.Txtr;
			}
		}

		return null;
	}
	#endregion

	#region BoostButton
	public Sprite GetSpriteForBoost(BoostButton.BoostType typeOfBoost)
	{
		foreach (var boost in BoostSprites)
		{
			if (boost.TypeOfBoost == typeOfBoost)
			{
				return boost.Sprt;
			}
		}
		return null;
	}
	#endregion

	#region Dishes
	public Texture GetTextureForContainer(DishWishController.DishType typeOfDish)
	{
		// Entries without a MeshTexture are passed over, so a human entry that lacks one lets a
		// vampire entry with a texture be returned.
		if (referenceController.DishesForHumans.Exists(x => x.TypeOfDish == typeOfDish && x.MeshTexture != null))
		{
			return referenceController.DishesForHumans.Find(x => x.TypeOfDish == typeOfDish && x.MeshTexture != null).MeshTexture;
		}
		else if (referenceController.DishesForVampires.Exists(x => x.TypeOfDish == typeOfDish && x.MeshTexture != null))
		{
			return referenceController.DishesForVampires.Find(x => x.TypeOfDish == typeOfDish && x.MeshTexture != null).MeshTexture;
		}

		return null;
	}

	public Sprite GetTextureImageForCanvas(DishWishController.DishType typeOfDish)
	{
		// Takes the first human dish of this type; the vampire list is tried only if that dish's
		// Image is null.
		Dish dish = referenceController.DishesForHumans.Find(x => x.TypeOfDish.Equals(typeOfDish));
		if (dish.Image != null)
		{
			return dish.Image;
		}

		dish = referenceController.DishesForVampires.Find(x => x.TypeOfDish.Equals(typeOfDish));
		if (dish.Image != null)
		{
			return dish.Image;
		}

		return null;
	}
	#endregion
}
