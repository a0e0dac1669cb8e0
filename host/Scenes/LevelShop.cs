/*
 * Builds a level's shop at scene-build time. First comes the boost purchase UI on the HUD, driven
 * by LevelBoostPrices. Then come the store upgrades, driven by LevelItemPrices: each button gets
 * an Item tied to the world object a purchase reveals and, for kitchen items, the object it
 * replaces. A Door upgrade covering every room, the store confirmation window and the
 * not-enough-cash dialog follow. The Tables, Kitchen and Rooms come from the LevelWorldParts that
 * LevelWorld fills, results reach runtime scripts through ReferenceController fields, and
 * LevelTutorial later finds several of these objects by the names given here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The boosts on sale before and during a round: (type, price).</summary>
    private static readonly (BoostButton.BoostType type, int price)[] LevelBoostPrices =
    {
        (BoostButton.BoostType.Tips, 300), (BoostButton.BoostType.Guard, 300), (BoostButton.BoostType.FastFood, 400),
        (BoostButton.BoostType.Patience, 400), (BoostButton.BoostType.Popularity, 500), (BoostButton.BoostType.HappyMeal, 500),
    };

    /// <summary>The store upgrades of a level: (item, price).</summary>
    private static readonly (ItemController.ItemType type, int price)[] LevelItemPrices =
    {
        (ItemController.ItemType.Pot, 1000), (ItemController.ItemType.Furnace, 1500), (ItemController.ItemType.LeftItem, 800),
        (ItemController.ItemType.RightItem, 800), (ItemController.ItemType.Picture, 600), (ItemController.ItemType.NextToDoor, 100),
        (ItemController.ItemType.BigItem, 1200), (ItemController.ItemType.Other, 500), (ItemController.ItemType.Table1, 2000),
        (ItemController.ItemType.Table2, 3000),
    };

    /// <summary>The shop: the boost window with its six boosts, their confirmation and the boosts' info window, the
    /// "Boosts" icons of the HUD, the store upgrades (ItemController with its Items and the rooms' RoomItem) with their
    /// confirmation window.</summary>
    private static void LevelShop(ReferenceController reference, Transform hud, LevelWorldParts world)
    {
        // Boosts
        GameObject boostConfirmation = SceneKit.Object("BoostConfirmation", hud);
        // The confirmation window is made before the boost buttons because each BoostButton stores
        // it. Its Yes and No buttons are wired by method name to BuyBoost and HideWindow on the
        // ConfirmationWindow.
        ConfirmationWindow confirmation = boostConfirmation.AddComponent<ConfirmationWindow>();
        confirmation.BoostNameText = SceneKit.Text("BoostName", boostConfirmation.transform);
        SceneKit.Button("Yes", boostConfirmation.transform, confirmation, "BuyBoost");
        SceneKit.Button("No", boostConfirmation.transform, confirmation, "HideWindow");

        // The boost window gets its own AudioSource alongside buyBoostSound, and
        // ReferenceController exposes its GameObject as BoostWindowCanvas.
        BoostWindow boostWindow = SceneKit.Add<BoostWindow>("BoostWindow", hud);
        boostWindow.gameObject.AddComponent<AudioSource>();
        boostWindow.buyBoostSound = SceneKit.Art<AudioClip>("buyBoost");
        reference.BoostWindowCanvas = boostWindow.gameObject;
        // One button per price entry, named from the enum: Tips gives a "TipsBoost" button priced
        // 300 with the label key "boostTips". The Price text under each button is created empty.
        foreach ((BoostButton.BoostType type, int price) in LevelBoostPrices)
        {
            Button button = SceneKit.Button(type + "Boost", boostWindow.transform);
            BoostButton boost = button.gameObject.AddComponent<BoostButton>();
            boost.ConfirmationWindow = boostConfirmation;
            boost.TypeOfBoost = type;
            boost.Price = price;
            SceneKit.Text("Price", button.transform);
            MenuText("Label", button.transform, "boost" + type);
        }
        // The info panel is a child of the boost window. Its Close button and the window's
        // InfoButton hide and show it through BoostInfoWIndowController.
        GameObject boostInfo = SceneKit.Object("BoostInfo", boostWindow.transform);
        BoostInfoWIndowController infoWindow = boostInfo.AddComponent<BoostInfoWIndowController>();
        MenuText("Text", boostInfo.transform, "boostsInfo");
        SceneKit.Button("Close", boostInfo.transform, infoWindow, "HideWindow");
        SceneKit.Button("InfoButton", boostWindow.transform, infoWindow, "ShowWindow");

        GameObject boostIcons = SceneKit.Object("Boosts", hud);
        // One disabled Image per boost entry, Boost1 to Boost6 for the six listed, so the icon
        // count follows LevelBoostPrices.Length.
        for (int i = 0; i < LevelBoostPrices.Length; i++)
            SceneKit.Add<Image>("Boost" + (i + 1), boostIcons.transform).enabled = false;

        // Store upgrades. The project's outline layers: MaterialChanger puts an unbought object on 12 and the hovered
        // one on 13, which OutlineSystem outlines in white or green.
        LayerMask.SetLayerName(12, "Outline");
        LayerMask.SetLayerName(13, "OutlineGreen");
        reference.Pot = SceneKit.Art<Sprite>("Pot");
        reference.Furnace = SceneKit.Art<Sprite>("Furnace");
        reference.LeftDrink = SceneKit.Art<Sprite>("LeftDrink");
        reference.RightDrink = SceneKit.Art<Sprite>("RightDrink");
        reference.BigItem = SceneKit.Art<Sprite>("BigItem");
        reference.NextToDoor = SceneKit.Art<Sprite>("NextToDoor");
        reference.Pictures = SceneKit.Art<Sprite>("Pictures");
        reference.Other = SceneKit.Art<Sprite>("Other");
        reference.Door = SceneKit.Art<Sprite>("Door");
        reference.Table = SceneKit.Art<Sprite>("Table");

        // The Shop canvas hosts ItemController; both of its lists start empty and are filled by
        // the loop below.
        Canvas shop = SceneKit.Add<Canvas>("Shop");
        shop.gameObject.AddComponent<AudioSource>();
        ItemController items = shop.gameObject.AddComponent<ItemController>();
        items.itemsToHideIfNotPurchased = new List<ItemsToHide>();
        items.itemsToDisableOutlinerInKitchen = new List<GameObject>();
        // Each upgrade becomes a "<type>Item" button with an Item holding its id and price, so Pot
        // becomes "PotItem" at 1000. LevelTutorial relies on this naming when it looks up
        // "Shop/NextToDoorItem".
        foreach ((ItemController.ItemType type, int price) in LevelItemPrices)
        {
            Button button = SceneKit.Button(type + "Item", shop.transform);
            Item item = button.gameObject.AddComponent<Item>();
            item.ItemId = type;
            item.ItemPrice = price;
            SceneKit.Text("Price", button.transform);
            // shown is what a purchase reveals and hidden is what it replaces; hidden stays null
            // except for kitchen items.
            GameObject shown, hidden = null;
            if (type == ItemController.ItemType.Table1 || type == ItemController.ItemType.Table2)
            {
                // Tables are not built here. Table1 and Table2 reuse world.Tables[1] and
                // world.Tables[2], and world.Tables[0] is never sold.
                shown = world.Tables[type == ItemController.ItemType.Table1 ? 1 : 2].gameObject;
            }
            else
            {
                // Types whose enum value is at or below RightItem are kitchen upgrades: their mesh
                // goes under world.Kitchen with the "Addons" material. All other types get no
                // parent and the "entourage" material.
                Transform place = type <= ItemController.ItemType.RightItem ? world.Kitchen : null;
                shown = LevelMesh(type.ToString(), place, type <= ItemController.ItemType.RightItem ? "Addons" : "entourage");
                if (type <= ItemController.ItemType.RightItem)
                {
                    // A kitchen type X also gets an "XOld" mesh that stays visible, while the new
                    // "X" mesh is switched off. The old mesh is added to
                    // itemsToDisableOutlinerInKitchen.
                    hidden = LevelMesh(type + "Old", place, "Addons");
                    shown.SetActive(false);
                    items.itemsToDisableOutlinerInKitchen.Add(hidden);
                }
            }
            // Types at or above Picture in enum order get a MaterialChanger (see the outline
            // layers above) and an entry in itemsToHideIfNotPurchased. Which items take this
            // branch depends only on enum order.
            if (type >= ItemController.ItemType.Picture)
            {
                MaterialChanger changer = shown.AddComponent<MaterialChanger>();
                // The renderer comes from a child named "Mesh" when there is one, as on
                // LevelTable's tables. Otherwise it comes from the object itself, as on meshes
                // made by LevelMesh.
                Transform mesh = shown.transform.Find("Mesh");
                changer.meshesToChangeMaterial = new List<MeshRenderer> { (mesh != null ? mesh.gameObject : shown).GetComponent<MeshRenderer>() };
                items.itemsToHideIfNotPurchased.Add(new ItemsToHide { TypeOfItem = type, itemToHide = shown });
            }
            // objectToShow and objectToHide are filled by field name through SceneKit.Set;
            // objectToHide is null for every non-kitchen item.
            SceneKit.Set(item, "objectToShow", shown);
            SceneKit.Set(item, "objectToHide", hidden);
            // Each item's sparkle particles sit under the revealed object and start inactive.
            item.particleObj = SceneKit.Object("Particles", shown.transform);
            SceneKit.Object("Sparkle", item.particleObj.transform).AddComponent<ParticleSystem>();
            item.particleObj.SetActive(false);
        }

        // Door is sold outside LevelItemPrices, as a RoomItem at a fixed 2500 that spans every
        // room of the level.
        Button doorButton = SceneKit.Button("DoorItem", shop.transform);
        RoomItem door = doorButton.gameObject.AddComponent<RoomItem>();
        door.ItemId = ItemController.ItemType.Door;
        door.ItemPrice = 2500;
        SceneKit.Text("Price", doorButton.transform);
        door.roomsInformation = new List<RoomItem.RoomInformation>();
        door.roomsIconMarkers = SceneKit.Object("RoomsIconMarkers", shop.transform);
        door.particleObj = SceneKit.Object("RoomsParticles");
        // roomLevel is the room's index in world.Rooms. LevelRooms adds rooms in the order 101,
        // 102, 103, 201, 202, 203, so Room101 gets 0 and Room203 gets 5. Each room also gets an
        // icon marker and an inactive particle object at its position, both named after the room.
        for (int level = 0; level < world.Rooms.Count; level++)
        {
            RoomController room = world.Rooms[level];
            door.roomsInformation.Add(new RoomItem.RoomInformation { Room = room, roomLevel = level });
            SceneKit.Object(room.name, door.roomsIconMarkers.transform, room.transform.position);
            GameObject particle = SceneKit.Object(room.name, door.particleObj.transform, room.transform.position);
            particle.AddComponent<ParticleSystem>();
            particle.SetActive(false);
        }

        // LevelTutorial's GameObject.Find path to Upgrades/Yes follows this nesting
        // (Shop/StoreDialogs/ConfirmationWindowGameStore/Panel/Upgrades), so renaming any level of
        // it breaks that lookup.
        GameObject store = SceneKit.Object("ConfirmationWindowGameStore", SceneKit.Object("StoreDialogs", shop.transform).transform);
        ConfirmationWindowGameStore storeWindow = store.AddComponent<ConfirmationWindowGameStore>();
        storeWindow.itemBoughtSound = SceneKit.Art<AudioClip>("itemBought");
        Transform panel = SceneKit.Object("Panel", store.transform).transform;
        StoreUpgradesWindow upgrades = SceneKit.Object("Upgrades", panel).AddComponent<StoreUpgradesWindow>();
        // The upgrade panel starts with the Pot texts, "upgradePot" and "PotDescription". Its Yes
        // and No buttons get no listeners here.
        upgrades.Name = MenuText("Name", upgrades.transform, "upgradePot");
        upgrades.Description = MenuText("Description", upgrades.transform, "PotDescription");
        upgrades.price = SceneKit.Text("Price", upgrades.transform);
        upgrades.image = SceneKit.Add<Image>("Image", upgrades.transform);
        upgrades.yes = SceneKit.Button("Yes", upgrades.transform);
        upgrades.no = SceneKit.Button("No", upgrades.transform);
        storeWindow.upgrades = upgrades;
        // StaticItems is a second Yes/No pair under the same panel, kept apart from the upgrade
        // panel's pair.
        storeWindow.staticItems = SceneKit.Object("StaticItems", panel);
        storeWindow.yesStaticItemButton = SceneKit.Button("Yes", storeWindow.staticItems.transform);
        storeWindow.noStaticItemButton = SceneKit.Button("No", storeWindow.staticItems.transform);

        // The not-enough-cash dialog is a separate canvas whose GameObject ReferenceController
        // keeps. MoreMoney calls ShowNotEnoughtCashCanvas and Close calls HideWindow.
        Canvas dialog = SceneKit.Add<Canvas>("DialogNotEnoughCash");
        DialogWindowNotEnoughCash notEnough = dialog.gameObject.AddComponent<DialogWindowNotEnoughCash>();
        SceneKit.Button("MoreMoney", dialog.transform, notEnough, "ShowNotEnoughtCashCanvas");
        SceneKit.Button("Close", dialog.transform, notEnough, "HideWindow");
        reference.CanvasDialogNotEnoughCash = dialog.gameObject;
    }
}
