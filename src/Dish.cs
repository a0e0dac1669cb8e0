using UnityEngine;
using System;

/// <summary>
/// Specyfikator dania.
/// </summary>
[System.Serializable]
public struct Dish
{
    /// <summary>
    /// Zdjęcie dania.
    /// </summary>
    public Sprite Image;

    /// <summary>
    /// Tekstura
    /// </summary>
    public Texture MeshTexture;

    /// <summary>
    /// Typ dania (kotłek, risotto, makaron, placki, noga, zupa)
    /// </summary>
    public DishWishController.DishType TypeOfDish;

    /// <summary>
    /// Suwak na obecność czosnku w daniu.
    /// </summary>
    [HideInInspector()]
    public bool hasGarlic;

    /// <summary>
    /// Typ pojemnika.
    /// </summary>
    public DishWishController.DishContainer TypeOfContainer
    {
        get
        {
            switch (this.TypeOfDish)
            {
                // Soups, risottos and the other listed dishes are served in a bowl; every other
                // type, including any added later, gets a plate.
                case DishWishController.DishType.Risotto3:
                case DishWishController.DishType.Salamandry3:
                case DishWishController.DishType.RisottoSkorpionowe3:
                case DishWishController.DishType.Glut3:
                case DishWishController.DishType.Krewetki4:
                case DishWishController.DishType.Zur1:
                case DishWishController.DishType.Rosol1:
                case DishWishController.DishType.Pomidorowa1:
                case DishWishController.DishType.Barszcz1:
                    return DishWishController.DishContainer.Bowl;

                default:
                    return DishWishController.DishContainer.Plate;
            }
        }
    }
}
