/*
 * Builds level 1's tutorial objects on their own TutorialCanvas; every other level returns at
 * once. TutorialPlayController receives one hand place per in-game step, each an empty object at a
 * screen position taken from a world object or a HUD element. TutorialUI receives the spells
 * window and four hand places for the shop steps. Objects made by the other builders are found by
 * name (Trashcan, Baggage, ScaryOrder, SpellsWindow, the Shop paths, PlayButton), so those
 * builders must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using State = TutorialPlayController.TutorialState;

public static partial class Scenes
{
    /// <summary>Level1's tutorials on a canvas of their own: TutorialPlayController (the mask, the hand, the hint
    /// and a hand place for each step the player clicks in) and, after it, TutorialUI (the shop steps: close the
    /// spells window, buy the item by the door, confirm, play).</summary>
    static partial void LevelTutorial(int number, ReferenceController reference, Transform hud, LevelWorldParts world)
    {
        if (number != 1) return;
        Transform canvas = SceneKit.Add<Canvas>("TutorialCanvas").transform;

        GameObject tutorial = SceneKit.Object("Tutorial", canvas);
        SceneKit.Add<Image>("Maska", tutorial.transform).gameObject.SetActive(false);
        SceneKit.Add<Image>("Hand", tutorial.transform).gameObject.SetActive(false);
        LevelTutorialDescription(tutorial.transform, "tutorial-normalGust");
        Transform places = SceneKit.Object("HandPlaces", tutorial.transform).transform;
        // World targets become screen points through Camera.main.WorldToScreenPoint, so the hand
        // places depend on where the main camera stands when the scene is built.
        var targets = new Dictionary<string, Vector3>
        {
            { "Table", world.Tables[0].transform.position },
            { "Bubble", world.Tables[0].Stools[0].transform.position },
            { "ReadyOrder", reference.ReadyOrderInKitchen1.transform.position },
            { "Room", world.Rooms[0].transform.position },
            { "Trashcan", GameObject.Find("Trashcan").transform.position },
        };
        var place = new Dictionary<string, GameObject>();
        foreach (var target in targets)
            place[target.Key] = SceneKit.Object("At" + target.Key, places, Camera.main.WorldToScreenPoint(target.Value));
        // Baggage and ScaryOrder are HUD buttons, so their localPosition is used as is, with no
        // conversion.
        place["Baggage"] = SceneKit.Object("AtBaggage", places, hud.Find("Baggage").localPosition);
        place["ScaryOrder"] = SceneKit.Object("AtScaryOrder", places, hud.Find("ScaryOrder").localPosition);

        TutorialPlayController controller = tutorial.AddComponent<TutorialPlayController>();
        controller.handInGameStateList = new List<GameTutorialStateToHand>();
        // Each step names its place by key, and several steps share one: Table, GoToTableWithOrder
        // and TakeDirtyDish all use "Table". A key missing from place would make the indexer throw
        // KeyNotFoundException.
        foreach ((State state, string at) in new[]
        {
            (State.Table, "Table"), (State.OrderToKitchen, "Bubble"), (State.GetOrderFromKitchen, "ReadyOrder"),
            (State.GoToTableWithOrder, "Table"), (State.TakeTablePayment, "Bubble"), (State.Door, "Room"),
            (State.TakeBaggage, "Baggage"), (State.BaggageToDoor, "Room"), (State.TakeDirtyDish, "Table"),
            (State.GoToTrash, "Trashcan"), (State.TakeRoomPayment, "Room"), (State.TakeTrash, "Room"),
            (State.GoToTrashFromRoom, "Trashcan"),
            (State.TableVampire, "Table"), (State.TakeOrderFromVampire, "Bubble"), (State.ReadyOrderVampire, "ReadyOrder"),
            (State.ScaryDishChest, "ScaryOrder"), (State.GoToVampireWithOrder, "Table"),
            (State.TableLunatic, "Table"), (State.TakeOrderFromLunatic, "Bubble"), (State.ReadyOrderLunatic, "ReadyOrder"),
            (State.ScaryDishChestLunatic, "ScaryOrder"), (State.GoToLunaticWithScaryDish, "Table"),
        })
            controller.handInGameStateList.Add(new GameTutorialStateToHand { state = state, handPlace = place[at] });

        // The shop steps, in TutorialUIState's order.
        GameObject shop = SceneKit.Object("TutorialUI", canvas);
        SceneKit.Add<Image>("Hand", shop.transform).gameObject.SetActive(false);
        LevelTutorialDescription(shop.transform, "tutorial-spellsWindow");
        // hud.Find also reaches inactive children, which matters because LevelSpells leaves
        // SpellsWindow inactive. GameObject.Find, used for the Shop paths, only finds active
        // objects.
        Transform spellsWindow = hud.Find("SpellsWindow");
        TutorialUI shopTutorial = shop.AddComponent<TutorialUI>();
        shopTutorial.spellsWindow = spellsWindow.gameObject;
        shopTutorial.handPlaces = new List<GameObject>();
        Transform shopPlaces = SceneKit.Object("HandPlaces", shop.transform).transform;
        // Each shop hand place is named "At" plus its target's name and placed at the target's
        // localPosition: the spells window's Close, the NextToDoor upgrade button, the upgrade
        // panel's Yes and the HUD's PlayButton.
        foreach (Transform target in new[] { spellsWindow.Find("Close"), GameObject.Find("Shop/NextToDoorItem").transform,
            GameObject.Find("Shop/StoreDialogs/ConfirmationWindowGameStore/Panel/Upgrades/Yes").transform, hud.Find("PlayButton") })
            shopTutorial.handPlaces.Add(SceneKit.Object("At" + target.name, shopPlaces, target.localPosition));
    }

    /// <summary>The hint panel, hidden until a step shows it: its first child carries the translated text, set to the first step's.</summary>
    private static void LevelTutorialDescription(Transform parent, string firstTextId)
    {
        GameObject description = SceneKit.Object("Description", parent);
        MenuText("Text", description.transform, firstTextId);
        description.SetActive(false);
    }
}
