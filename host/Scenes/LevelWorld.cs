/*
 * Builds a level's restaurant and hotel and returns the pieces the shop, spell and tutorial
 * builders need. LevelWorld first puts the level's dishes and drinks on ReferenceController and
 * lays out marker points from LevelMarkerPlaces. It then builds the kitchen, Quasimodo, three
 * tables and six rooms from those markers, so the markers must come first. Helpers create boxes,
 * meshes, animator controllers and components, and several fields are filled by name through
 * SceneKit.Set. The four guest kinds end up as prefabs via Engine.MakePrefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What the rest of a level's builders take from its world.</summary>
    private class LevelWorldParts
    {
        /// <summary>
        /// Prefabs made by LevelGuest, one per guest kind.
        /// </summary>
        public GameObject Human, Vampire, Unwanted, UnwantedVampire;
        /// <summary>
        /// The Queue1 and Queue2 marker objects, in that order.
        /// </summary>
        public GameObject[] QueuePositions;
        /// <summary>
        /// Tables in index order 0 to 2: LevelShop sells 1 and 2, and the tutorial points at 0.
        /// </summary>
        public List<TableController> Tables = new List<TableController>();
        /// <summary>
        /// Rooms in the order 101, 102, 103, 201, 202, 203; a room's index here becomes its
        /// roomLevel in the Door upgrade.
        /// </summary>
        public List<RoomController> Rooms = new List<RoomController>();
        /// <summary>
        /// Set by LevelKitchen; LevelShop puts the kitchen upgrade meshes under it.
        /// </summary>
        public Transform Kitchen;
    }

    /// <summary>Where each marker point stands on the floor (x, z): the kitchen on the left, tables in
    /// the middle, the door and queue on the right, rooms down the right side and up the stairs.</summary>
    private static readonly Dictionary<MarkerPointController.MarkerPointType, (float x, float z)> LevelMarkerPlaces =
        new Dictionary<MarkerPointController.MarkerPointType, (float, float)>
    {
        { MarkerPointController.MarkerPointType.Baggage, (6f, 1f) },
        { MarkerPointController.MarkerPointType.Trash, (-1f, 2f) },
        { MarkerPointController.MarkerPointType.Kitchen, (-6f, 2f) },
        { MarkerPointController.MarkerPointType.ScaryDishChest, (-3f, 2f) },
        { MarkerPointController.MarkerPointType.Center, (3f, -2f) },
        { MarkerPointController.MarkerPointType.Queue1, (6f, -4f) },
        { MarkerPointController.MarkerPointType.Queue2, (7.5f, -5.5f) },
        { MarkerPointController.MarkerPointType.LeaveScene, (9f, -8f) },
        { MarkerPointController.MarkerPointType.Table0, (0f, -3f) },
        { MarkerPointController.MarkerPointType.Table01, (-0.8f, -4f) },
        { MarkerPointController.MarkerPointType.Table02, (0.8f, -4f) },
        { MarkerPointController.MarkerPointType.TableExit01, (-0.8f, -3f) },
        { MarkerPointController.MarkerPointType.TableExit02, (0.8f, -3f) },
        { MarkerPointController.MarkerPointType.Table1, (-4f, -3f) },
        { MarkerPointController.MarkerPointType.Table11, (-4.8f, -4f) },
        { MarkerPointController.MarkerPointType.Table12, (-3.2f, -4f) },
        { MarkerPointController.MarkerPointType.TableExit11, (-4.8f, -3f) },
        { MarkerPointController.MarkerPointType.TableExit12, (-3.2f, -3f) },
        { MarkerPointController.MarkerPointType.Table2, (-8f, -3f) },
        { MarkerPointController.MarkerPointType.Table21, (-8.8f, -4f) },
        { MarkerPointController.MarkerPointType.Table22, (-7.2f, -4f) },
        { MarkerPointController.MarkerPointType.TableExit21, (-8.8f, -3f) },
        { MarkerPointController.MarkerPointType.TableExit22, (-7.2f, -3f) },
        { MarkerPointController.MarkerPointType.RoomDownEntry, (8f, 0f) },
        { MarkerPointController.MarkerPointType.Room101Entry, (9f, 1f) },
        { MarkerPointController.MarkerPointType.Room101, (10f, 1f) },
        { MarkerPointController.MarkerPointType.Room102Entry, (9f, 3f) },
        { MarkerPointController.MarkerPointType.Room102, (10f, 3f) },
        { MarkerPointController.MarkerPointType.Room103Entry, (9f, 5f) },
        { MarkerPointController.MarkerPointType.Room103, (10f, 5f) },
        { MarkerPointController.MarkerPointType.MidStairs, (4f, 3f) },
        { MarkerPointController.MarkerPointType.Stairs, (4f, 5f) },
        { MarkerPointController.MarkerPointType.Upstairs, (4f, 7f) },
        { MarkerPointController.MarkerPointType.Room201Entry, (6f, 8f) },
        { MarkerPointController.MarkerPointType.Room201, (6f, 9f) },
        { MarkerPointController.MarkerPointType.Room202Entry, (8f, 8f) },
        { MarkerPointController.MarkerPointType.Room202, (8f, 9f) },
        { MarkerPointController.MarkerPointType.Room203Entry, (10f, 8f) },
        { MarkerPointController.MarkerPointType.Room203, (10f, 9f) },
    };

    /// <summary>Each level's own dishes: the first four of its eight are for humans, the last four for vampires.</summary>
    private static List<Dish> LevelDishes(int number, bool vampires)
    {
        var dishes = new List<Dish>();
        for (int i = 0; i < 4; i++)
        {
            // Dish types are taken by position in DishWishController.DishType, with a block of
            // eight per level and humans first. Level 1 for humans gives types 0 to 3, and level 2
            // for vampires gives (2 - 1) * 8 + 4 + i, types 12 to 15. Sprite and texture are both
            // loaded by the type's name.
            var type = (DishWishController.DishType)((number - 1) * 8 + (vampires ? 4 : 0) + i);
            dishes.Add(new Dish { TypeOfDish = type, Image = SceneKit.Art<Sprite>(type.ToString()), MeshTexture = SceneKit.Art<Texture>(type.ToString()) });
        }
        return dishes;
    }

    private static List<Dish> LevelDrinks(params DishWishController.DishType[] types)
    {
        var drinks = new List<Dish>();
        foreach (DishWishController.DishType type in types)
            drinks.Add(new Dish { TypeOfDish = type, Image = SceneKit.Art<Sprite>(type.ToString()) });
        return drinks;
    }

    /// <summary>The restaurant and hotel: marker points, kitchen with Franek, Quasimodo, tables, rooms,
    /// trash, baggage and the scary-dish chest, and the three guest prefabs.</summary>
    private static LevelWorldParts LevelWorld(int number, ReferenceController reference, Transform hud)
    {
        var parts = new LevelWorldParts();
        reference.DishesForHumans = LevelDishes(number, false);
        reference.DishesForVampires = LevelDishes(number, true);
        reference.DrinksForHumans = LevelDrinks(DishWishController.DishType.DrinkWater, DishWishController.DishType.DrinkJuice);
        reference.DrinksForVampires = LevelDrinks(DishWishController.DishType.DrinkBlood, DishWishController.DishType.DrinkGlut);

        // Marker points
        GameObject markers = SceneKit.Object("MarkerPoints");
        var markerObjects = new Dictionary<MarkerPointController.MarkerPointType, GameObject>();
        foreach (var place in LevelMarkerPlaces)
        {
            // Each marker stands at height 0 at its (x, z), is named "<type>Point" and records its
            // type in Order. markerObjects lets later steps look markers up by type.
            GameObject marker = SceneKit.Object(place.Key + "Point", markers.transform, new Vector3(place.Value.x, 0, place.Value.z));
            marker.AddComponent<MarkerPointController>().Order = place.Key;
            markerObjects[place.Key] = marker;
        }
        reference.MarkerPoint = markers;
        parts.QueuePositions = new[] { markerObjects[MarkerPointController.MarkerPointType.Queue1], markerObjects[MarkerPointController.MarkerPointType.Queue2] };
        // SpawnPoint sits at (10, 0, -8), one unit in +x of the LeaveScene marker at (9, -8).
        reference.SpawnPoint = SceneKit.Object("SpawnPoint", null, new Vector3(10f, 0, -8f));

        // The order of these calls matters. LevelKitchen sets parts.Kitchen and
        // ReadyOrderInKitchen1, LevelQuasimodo starts at the Baggage marker, and LevelTable and
        // LevelRooms read marker positions.
        LevelKitchen(reference, parts);
        LevelQuasimodo(markerObjects[MarkerPointController.MarkerPointType.Baggage].transform.position);
        for (int t = 0; t < 3; t++)
            parts.Tables.Add(LevelTable(t, markerObjects));
        reference.Tables = parts.Tables;
        LevelRooms(parts, markerObjects);
        reference.Rooms = parts.Rooms;

        // The trashcan stands one unit in +z of the Trash marker, (-1, 3) against (-1, 2).
        // LevelTutorial finds it by the name "Trashcan".
        GameObject trashcan = LevelBox("Trashcan", null, new Vector3(-1f, 0, 3f), Vector3.one);
        trashcan.AddComponent<TrashcanController>();

        // The stairs box sits on the Stairs marker and is two units tall. It is a trigger, so
        // walkers pass through while its EventTrigger reacts to them.
        GameObject stairs = LevelBox("schodyup", null, new Vector3(4f, 0, 5f), new Vector3(1f, 2f, 1f));
        stairs.GetComponent<BoxCollider>().isTrigger = true;
        stairs.AddComponent<EventTrigger>();

        reference.WindowView = SceneKit.Object("WindowView", null, new Vector3(0, 0, 10f));
        reference.WindowView.AddComponent<MeshRenderer>().material = SceneKit.Art<Material>("WindowView");

        // Baggage waiting at the reception, the baggage button and the scary-dish chest of the HUD
        reference.humanBaggages = LevelBaggages("HumanBaggages", new Vector3(6.5f, 0, 1.5f));
        reference.vampireBaggages = LevelBaggages("VampireBaggages", new Vector3(6.5f, 0, 1.5f));
        // The HUD buttons "Baggage" and "ScaryOrder" are found by name in LevelTutorial, and each
        // calls its own component's OnClick.
        Button baggage = SceneKit.Button("Baggage", hud);
        baggage.onClick.AddPersistentListener(baggage.gameObject.AddComponent<BaggageController>(), "OnClick");
        SceneKit.Text("RoomNumber", baggage.transform);
        Button scary = SceneKit.Button("ScaryOrder", hud);
        ScaryOrder scaryOrder = scary.gameObject.AddComponent<ScaryOrder>();
        // ScaryOrder's garlic and bat art is set by field name, once as a sprite and once as a
        // texture each.
        SceneKit.Set(scaryOrder, "garlicSprite", SceneKit.Art<Sprite>("garlic"));
        SceneKit.Set(scaryOrder, "batSprite", SceneKit.Art<Sprite>("bat"));
        SceneKit.Set(scaryOrder, "garlicTxtr", SceneKit.Art<Texture>("garlic"));
        SceneKit.Set(scaryOrder, "batTxtr", SceneKit.Art<Texture>("bat"));
        scary.onClick.AddPersistentListener(scaryOrder, "OnClick");
        SceneKit.Add<Image>("scaryDish", scary.transform);

        DrinkHUDController drinks = SceneKit.Add<DrinkHUDController>("Drinks", hud);
        drinks.LeftDrinkPlace = SceneKit.Object("LeftDrinkPlace", drinks.transform).transform;
        drinks.RightDrinkPlace = SceneKit.Object("RightDrinkPlace", drinks.transform).transform;
        // The drink button is built with no parent and turned into DrinkHUDController's prefab.
        // The left and right drink places are children of the Drinks object.
        Button drink = SceneKit.Button("Drink", null);
        drink.gameObject.AddComponent<Drink>();
        drinks.DrinkPrefab = Engine.MakePrefab(drink.gameObject);

        // Lunatic is an unwanted human and UnwantedVampire an unwanted vampire. Each name also
        // names the guest's animator controller.
        parts.Human = LevelGuest("Human", GuestController.GuestRaces.Human, GuestController.GuestTypes.Wanted);
        parts.Vampire = LevelGuest("Vampire", GuestController.GuestRaces.Vampire, GuestController.GuestTypes.Wanted);
        parts.Unwanted = LevelGuest("Lunatic", GuestController.GuestRaces.Human, GuestController.GuestTypes.Unwanted);
        parts.UnwantedVampire = LevelGuest("UnwantedVampire", GuestController.GuestRaces.Vampire, GuestController.GuestTypes.Unwanted);
        return parts;
    }

    private static void LevelKitchen(ReferenceController reference, LevelWorldParts parts)
    {
        GameObject kitchen = SceneKit.Object("Kitchen");
        parts.Kitchen = kitchen.transform;
        // The counter, the two cook places and the DinerLeaveTable point sit between x -8 and -6
        // at the back of the kitchen. Only the Counter carries a CountertopController.
        LevelBox("Counter", kitchen.transform, new Vector3(-6.5f, 0, 3f), new Vector3(3f, 1f, 0.5f), "Countertop").AddComponent<CountertopController>();
        GameObject fireplace = LevelBox("Fireplace1", kitchen.transform, new Vector3(-8f, 0, 6f), Vector3.one, "CookPlace");
        GameObject oven = LevelBox("Piec", kitchen.transform, new Vector3(-6f, 0, 6f), Vector3.one, "CookPlace");
        GameObject counterPlace = SceneKit.Object("DinerLeaveTable", kitchen.transform, new Vector3(-6.5f, 0, 4f));
        // The two ready-order slots stand one unit apart in front of the counter; the tutorial
        // points at the first one.
        reference.ReadyOrderInKitchen1 = LevelReadyOrder("ReadyOrderInKitchen1", kitchen.transform, new Vector3(-7f, 0, 3.5f));
        reference.ReadyOrderInKitchen2 = LevelReadyOrder("ReadyOrderInKitchen2", kitchen.transform, new Vector3(-6f, 0, 3.5f));

        GameObject franek = SceneKit.Object("Franek", null, new Vector3(-7f, 0, 5f));
        franek.AddComponent<AudioSource>();
        franek.AddComponent<SFXAudio>();
        franek.AddComponent<CharacterController>();
        FranekController cook = franek.AddComponent<FranekController>();
        SceneKit.Set(cook, "foodIsReadySound", SceneKit.Art<AudioClip>("foodIsReady"));
        SceneKit.Set(cook, "cooking1Sound", SceneKit.Art<AudioClip>("cooking1"));
        SceneKit.Set(cook, "cooking2Sound", SceneKit.Art<AudioClip>("cooking2"));
        SceneKit.Set(cook, "cooking3Sound", SceneKit.Art<AudioClip>("cooking3"));
        var controller = new RuntimeAnimatorController { name = "Franek" };
        // Franek's animator has two looping states. The StartCooking trigger moves Idle to Stop,
        // and TakeDiner moves Stop back to Idle; Stop carries a FranekAnimatorState.
        controller.State("Idle", 1f).On("StartCooking", "Stop").loop = true;
        controller.State("Stop", 1f, new FranekAnimatorState()).On("TakeDiner", "Idle").loop = true;
        // The Animator sits on the FranekModel child, not on Franek himself, and Diner is a child
        // that starts hidden.
        SceneKit.Object("FranekModel", franek.transform).AddComponent<Animator>().runtimeAnimatorController = controller;
        cook.Diner = SceneKit.Object("Diner", franek.transform);
        cook.Diner.SetActive(false);

        Canvas icons = SceneKit.Add<Canvas>("FranekIcons");
        Transform orders = SceneKit.Object("Orders", icons.transform).transform;
        cook.Order1 = LevelCookingOrder("Order1", orders);
        cook.Order2 = LevelCookingOrder("Order2", orders);
        // Order2's order1 field points at Order1's CookingOrderHUDController, linking the two
        // order icons.
        SceneKit.Set(cook.Order2.GetComponent<CookingOrderHUDController>(), "order1", cook.Order1.GetComponent<CookingOrderHUDController>());

        FranekMovement movement = franek.AddComponent<FranekMovement>();
        // FranekMovement gets speed 1, rotation speed 10, the counter point, both cook places and
        // the icons canvas.
        movement.speed = 1f;
        movement.rotationSpeed = 10f;
        movement.DinerLeaveTable = counterPlace;
        movement.Fireplace1 = fireplace;
        movement.Piec = oven;
        movement.CanvasIcons = icons;
    }

    private static Image LevelCookingOrder(string name, Transform parent)
    {
        // An order icon: a CookingOrderHUDController on the image, with "toFill" and "order" image
        // children.
        Image order = SceneKit.Add<Image>(name, parent);
        order.gameObject.AddComponent<CookingOrderHUDController>();
        SceneKit.Add<Image>("toFill", order.transform);
        SceneKit.Add<Image>("order", order.transform);
        return order;
    }

    private static GameObject LevelReadyOrder(string name, Transform parent, Vector3 position)
    {
        // A ready-order slot holds a bowl mesh "zupa", a plate mesh "2danie", and an OrderToShow
        // button with an Order image inside. The ReadyOrderController keeps that button's Image.
        GameObject slot = SceneKit.Object(name, parent, position);
        ReadyOrderController ready = slot.AddComponent<ReadyOrderController>();
        LevelMesh("zupa", slot.transform, "bowl");
        LevelMesh("2danie", slot.transform, "plate");
        ready.OrderToShow = SceneKit.Button("OrderToShow", slot.transform).GetComponent<Image>();
        SceneKit.Add<Image>("Order", ready.OrderToShow.transform);
        return slot;
    }

    private static void LevelQuasimodo(Vector3 position)
    {
        // The project's layer 10 is Quasimodo's: the stairs' EventTrigger slows only colliders on it.
        LayerMask.SetLayerName(10, "Quasimodo");
        // Quasimodo starts on the Baggage marker, on layer 10 as the stairs expect.
        GameObject quasimodo = SceneKit.Object("Quasimodo", null, position);
        quasimodo.layer = 10;
        quasimodo.AddComponent<AudioSource>();
        quasimodo.AddComponent<SFXAudio>();
        quasimodo.AddComponent<CharacterController>();
        var controller = new RuntimeAnimatorController { name = "Quasimodo" };
        // The animator has an extra layer "hand_ola" and one looping Idle state.
        controller.layers.Add("hand_ola");
        controller.State("Idle", 1f).loop = true;
        quasimodo.AddComponent<Animator>().runtimeAnimatorController = controller;
        QuasimodoController waiter = quasimodo.AddComponent<QuasimodoController>();
        SceneKit.Set(waiter, "itemsToTrashSound", SceneKit.Art<AudioClip>("itemsToTrash"));
        SceneKit.Set(waiter, "moneyFromGuestSound", SceneKit.Art<AudioClip>("moneyFromGuest"));
        // The holders for carried things are empty children that QuasimodoController keeps.
        waiter.BagazCzlowiek = SceneKit.Object("BagazCzlowiek", quasimodo.transform);
        waiter.BagazWampir = SceneKit.Object("BagazWampir", quasimodo.transform);
        waiter.Danie = SceneKit.Object("Danie", quasimodo.transform);
        waiter.Smieci = SceneKit.Object("Smieci", quasimodo.transform);
        waiter.Kubek = SceneKit.Object("Kubek", quasimodo.transform);

        // His icon canvas holds two ready-order images with a Dish child each, a garlic image that
        // starts disabled, a room-number badge with a Number text, and a trash icon.
        Canvas icons = SceneKit.Add<Canvas>("QuasimodoIcons");
        waiter.ReadyOrder1 = SceneKit.Add<Image>("ReadyOrder1", icons.transform);
        SceneKit.Add<Image>("Dish", waiter.ReadyOrder1.transform);
        waiter.ReadyOrder2 = SceneKit.Add<Image>("ReadyOrder2", icons.transform);
        SceneKit.Add<Image>("Dish", waiter.ReadyOrder2.transform);
        waiter.garlic = SceneKit.Add<Image>("Garlic", icons.transform);
        waiter.garlic.enabled = false;
        waiter.BaggageRoomNumber = SceneKit.Object("BaggageRoomNumber", icons.transform);
        SceneKit.Text("Number", waiter.BaggageRoomNumber.transform);
        waiter.Trash = SceneKit.Object("TrashIcon", icons.transform);

        QuasimodoMovement movement = quasimodo.AddComponent<QuasimodoMovement>();
        // Same speed 1 and rotation speed 10 as Franek; QuasimodoActionController is added last.
        movement.speed = 1f;
        movement.rotationSpeed = 10f;
        movement.CanvasIcons = icons;
        quasimodo.AddComponent<QuasimodoActionController>();
    }

    /// <summary>A table of two stools; its collider carries the table's name, as the clicks compare names.</summary>
    private static TableController LevelTable(int index, Dictionary<MarkerPointController.MarkerPointType, GameObject> markers)
    {
        // The marker type is found by adding index to Table0's underlying enum value, so it relies
        // on the enum's order.
        var id = (MarkerPointController.MarkerPointType)((int)MarkerPointController.MarkerPointType.Table0 + index);
        Vector3 waiterPlace = markers[id].transform.position;
        // The table stands one unit in -z from that marker and is 1.2 wide and deep: a marker at
        // (0, -3) gives a box at (0, 0, -4).
        GameObject table = LevelBox("Table" + index, null, waiterPlace + new Vector3(0, 0, -1f), new Vector3(1.2f, 1f, 1.2f));
        LevelMesh("Mesh", table.transform, "stoly");
        TableController controller = table.AddComponent<TableController>();
        controller.MarkerPointTableId = id;
        // LookPosition is an empty tagged child, and the scary bat below starts inactive.
        SceneKit.Object("LookPosition", table.transform).tag = "LookPosition";
        controller.batToScare = SceneKit.Object("batToScare", table.transform);
        controller.batToScare.AddComponent<AudioSource>();
        ScaryBat bat = controller.batToScare.AddComponent<ScaryBat>();
        bat.batAppear = SceneKit.Art<AudioClip>("batAppear");
        bat.batScary = SceneKit.Art<AudioClip>("batScary");
        var flight = new RuntimeAnimatorController { name = "ScaryBat" };
        // The bat's Fly state lasts 5, fires PlayAppearSound at 0 and PlayMagicSound at 1, and has
        // no transition out.
        flight.State("Fly", 5f).Event(0f, "PlayAppearSound").Event(1f, "PlayMagicSound");
        controller.batToScare.AddComponent<Animator>().runtimeAnimatorController = flight;
        controller.batToScare.SetActive(false);
        controller.Stools = new List<Stool>();
        for (int s = 1; s <= 2; s++)
        {
            // Stools find their marker by name, "Table" + index + s: table 0's stools use Table01
            // and Table02, at (-0.8, -4) and (0.8, -4). Enum.Parse throws if such a name is
            // missing.
            var seat = (MarkerPointController.MarkerPointType)System.Enum.Parse(typeof(MarkerPointController.MarkerPointType), "Table" + index + s);
            Stool stool = SceneKit.Add<Stool>("Stool" + s, table.transform);
            stool.transform.position = markers[seat].transform.position;
            // StoolId is 1 or 2. Each stool starts free, with bowl and plate meshes under Diner
            // and hidden DirtyDish and DirtyCup children.
            stool.StoolId = s;
            stool.Free = true;
            stool.SeatPosition = SceneKit.Object("SeatPosition", stool.transform);
            stool.Diner = SceneKit.Object("Diner", stool.transform);
            LevelMesh("zupa", stool.Diner.transform, "bowl");
            LevelMesh("2danie", stool.Diner.transform, "plate");
            stool.Diner.AddComponent<PlateController>();
            stool.DirtyDish = SceneKit.Object("DirtyDish", stool.transform);
            stool.DirtyDish.SetActive(false);
            stool.DirtyCup = SceneKit.Object("DirtyCup", stool.transform);
            stool.DirtyCup.SetActive(false);
            controller.Stools.Add(stool);
        }
        return controller;
    }

    private static void LevelRooms(LevelWorldParts parts, Dictionary<MarkerPointController.MarkerPointType, GameObject> markers)
    {
        GameObject rooms = SceneKit.Object("Rooms");
        // DoorSoundManager on the Rooms parent gets the open and close clips, in that order.
        rooms.AddComponent<DoorSoundManager>().doorSounds = new List<AudioClip> { SceneKit.Art<AudioClip>("doorOpen"), SceneKit.Art<AudioClip>("doorClose") };
        // Six rooms, three per floor, built in this order so that parts.Rooms runs from 101 to
        // 203.
        foreach (int number in new[] { 101, 102, 103, 201, 202, 203 })
        {
            var id = (MarkerPointController.MarkerPointType)System.Enum.Parse(typeof(MarkerPointController.MarkerPointType), "Room" + number);
            Vector3 door = markers[id].transform.position;
            // Rooms numbered below 200 stand one unit in +x of their marker, and the others one
            // unit in +z. Room101 at (10, 1) gives (11, 0, 1), and Room201 at (6, 9) gives (6, 0,
            // 10).
            GameObject room = LevelBox("Room" + number, rooms.transform, door + (number < 200 ? new Vector3(1f, 0, 0) : new Vector3(0, 0, 1f)), Vector3.one);
            room.AddComponent<AudioSource>();
            RoomController controller = room.AddComponent<RoomController>();
            controller.RoomNumber = number;
            controller.MarkerPointRoomId = id;
            // Each room also gets a tagged Marker, a hidden "worekSmieci", a "dechy" child and a
            // "particle_smieci" particle system.
            SceneKit.Object("Marker", room.transform).tag = "RoomMarkerPoints";
            SceneKit.Object("worekSmieci", room.transform).SetActive(false);
            SceneKit.Object("dechy", room.transform);
            SceneKit.Object("particle_smieci", room.transform).AddComponent<ParticleSystem>();
            parts.Rooms.Add(controller);
        }
    }

    private static GameObject LevelBaggages(string name, Vector3 position)
    {
        GameObject baggages = SceneKit.Object(name, null, position);
        // Six hidden bags, Bag1 to Bag6.
        for (int i = 0; i < 6; i++)
            SceneKit.Object("Bag" + (i + 1), baggages.transform).SetActive(false);
        return baggages;
    }

    /// <summary>A guest prefab: the model (its Animator on a child, as GuestAnimatorState expects, and a mesh tagged
    /// ModelRenderer), the wish bubble under "DishWishCanvas", the things it carries and its money particles.</summary>
    private static GameObject LevelGuest(string name, GuestController.GuestRaces race, GuestController.GuestTypes type)
    {
        GameObject guest = SceneKit.Object(name);
        // The guest is tagged Guest and gets a CharacterController and a SphereCollider of radius
        // 0.3.
        guest.tag = "Guest";
        guest.AddComponent<CharacterController>();
        guest.AddComponent<SphereCollider>().radius = 0.3f;
        guest.AddComponent<AudioSource>();
        GuestSoundController sounds = guest.AddComponent<GuestSoundController>();
        sounds.waitingSound = SceneKit.Art<AudioClip>("waiting");
        sounds.przezuwanieSound = SceneKit.Art<AudioClip>("przezuwanie");
        sounds.sztucceSound = SceneKit.Art<AudioClip>("sztucce");
        sounds.bekanieSound = SceneKit.Art<AudioClip>("bekanie");
        sounds.cashSound = SceneKit.Art<AudioClip>("cash");
        sounds.ziewanieSound = SceneKit.Art<AudioClip>("ziewanie");
        sounds.scarySound = SceneKit.Art<AudioClip>("scary");

        GameObject model = SceneKit.Object("Model", guest.transform);
        model.AddComponent<Animator>().runtimeAnimatorController = LevelGuestAnimator(name);
        SceneKit.Object("Mesh", model.transform).tag = "ModelRenderer";

        // The bubble canvas holds the DishWish button, with Background, Front and Dish images in a
        // Bubble child, and a disabled "scary" image beside it.
        GameObject bubbleCanvas = SceneKit.Object("DishWishCanvas", guest.transform);
        bubbleCanvas.AddComponent<Canvas>();
        Button wish = SceneKit.Button("DishWish", bubbleCanvas.transform);
        DishWishController dishWish = wish.gameObject.AddComponent<DishWishController>();
        wish.onClick.AddPersistentListener(dishWish, "OnClick");
        Transform bubble = SceneKit.Object("Bubble", wish.transform).transform;
        dishWish.Background = SceneKit.Add<Image>("Background", bubble);
        dishWish.Front = SceneKit.Add<Image>("Front", bubble);
        SceneKit.Add<Image>("Dish", bubble);
        SceneKit.Add<Image>("scary", bubbleCanvas.transform).enabled = false;

        GuestController controller = guest.AddComponent<GuestController>();
        controller.GuestRace = race;
        controller.GuestType = type;
        // One carried object per ItemDescription.ItemType value, made as a hidden child of the
        // model and listed in Equipment with Visible false. Adding an enum value therefore adds a
        // carried object to every guest.
        foreach (ItemDescription.ItemType item in System.Enum.GetValues(typeof(ItemDescription.ItemType)))
        {
            GameObject carried = SceneKit.Object(item.ToString(), model.transform);
            controller.Equipment.Add(new ItemDescription { Item = item, GameObj = carried, Visible = false });
        }
        SceneKit.Object("MoneyParticle", guest.transform).AddComponent<ParticleSystem>();

        GuestMovement movement = guest.AddComponent<GuestMovement>();
        movement.speed = 1f;
        // The built object becomes the prefab that LevelWorld stores in LevelWorldParts.
        return Engine.MakePrefab(guest);
    }

    /// <summary>The guest's states in their plainest form: the states GuestAnimatorState ends (Eating, Drinking,
    /// Irritation, Scared) end on their own after their length, the rest follow the triggers and bools the scripts set.</summary>
    private static RuntimeAnimatorController LevelGuestAnimator(string name)
    {
        // One GuestAnimatorState instance is shared by every state below.
        var guestBehaviour = new GuestAnimatorState();
        var controller = new RuntimeAnimatorController { name = name };
        // Idle and Walk switch on the Walking bool, and either goes to Sit on SitAtTheTable.
        // Waiting and ScaredInQueue are reached only from Idle, by trigger.
        controller.State("Idle", 1f, guestBehaviour).When("Walking", true, "Walk").On("SitAtTheTable", "Sit").On("Waiting", "Waiting")
            .On("ScaryFromQueque", "ScaredInQueue").loop = true;
        controller.State("Walk", 1f, guestBehaviour).When("Walking", false, "Idle").On("SitAtTheTable", "Sit").loop = true;
        controller.State("Waiting", 1.5f, guestBehaviour).Then("Idle");
        controller.State("ScaredInQueue", 1f, guestBehaviour).Then("Walk");
        // Sit loops until the Eating bool or a trigger moves it on. Eating (8), Drinking (5) and
        // Reminder (1) return to Sit, while Irritation (2), Scared (1.5) and GetUp end in Idle.
        controller.State("Sit", 1f, guestBehaviour).When("Eating", true, "Eating").On("Drinking", "Drinking").On("Irritation", "Irritation")
            .On("ScaryUnwanted", "Scared").On("Reminder", "Reminder").On("GetUp", "Idle").loop = true;
        controller.State("Reminder", 1f, guestBehaviour).Then("Sit");
        controller.State("Eating", 8f, guestBehaviour).Then("Sit");
        controller.State("Drinking", 5f, guestBehaviour).Then("Sit");
        controller.State("Irritation", 2f, guestBehaviour).Then("Idle");
        controller.State("Scared", 1.5f, guestBehaviour).Then("Idle");
        return controller;
    }

    private static GameObject LevelMesh(string name, Transform parent, string material)
    {
        // Makes a child object with a MeshRenderer whose material is loaded by name. It is used
        // for bowls, plates, tables and the shop's upgrade meshes.
        GameObject mesh = SceneKit.Object(name, parent);
        mesh.AddComponent<MeshRenderer>().material = SceneKit.Art<Material>(material);
        return mesh;
    }
}
