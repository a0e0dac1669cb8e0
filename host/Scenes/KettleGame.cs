using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The pot over the fire, moved by the Horizontal axis; the factory drops foods, an item and the bomb (last in its list).</summary>
    private static void KettleGame()
    {
        SceneKit.MainCamera();
        LevelManager();
        Settings();
        SceneKit.Add<CursorVisible>("Background");

        // The fire trigger spans 4 units at y = -1. That is far wider than the 0.5-unit pot
        // trigger above it at y = -0.5.
        GameObject fire = SceneKit.Object("Fire", null, new Vector3(0, -1f, 0));
        fire.tag = "MiniGameFoodFire";
        BoxCollider fireCollider = fire.AddComponent<BoxCollider>();
        fireCollider.isTrigger = true;
        fireCollider.size = new Vector3(4f, 0.2f, 1f);
        GameObject items = SceneKit.Object("Items");

        Transform canvas = SceneKit.Add<Canvas>("Canvas").transform;
        Text timeLeft = SceneKit.Text("TimeLeft", canvas, "00:45");
        GameObject minusPoints = SceneKit.Object("MinusPoints", canvas);
        SceneKit.Object("MinusOne", minusPoints.transform).AddComponent<Animation>();

        GameObject pot = SceneKit.Object("Kociolek", null, new Vector3(0, -0.5f, 0));
        pot.AddComponent<AudioSource>();
        pot.AddComponent<SFXAudio>();
        BoxCollider potCollider = pot.AddComponent<BoxCollider>();
        potCollider.isTrigger = true;
        potCollider.size = new Vector3(0.5f, 0.2f, 1f);
        // Ticked in the inspector: StartMiniGame leaves it as it is; game over and pause clear it, RestartGame and resume set it.
        pot.AddComponent<Dragable>().Active = true;
        KociolekController kettle = pot.AddComponent<KociolekController>();
        kettle.TimeLeftText = timeLeft;
        kettle.MinusPoints = minusPoints;
        // Each name is both a field of the kettle and the name of its clip asset.
        foreach (string clip in new[] { "plusk1", "plusk2", "wybuch", "wrongItem", "koniecRundy", "niezlapany" })
            SceneKit.Set(kettle, clip, SceneKit.Art<AudioClip>(clip));

        FabrykaJedzeniaController factory = SceneKit.Add<FabrykaJedzeniaController>("FabrykaJedzenia");
        // Bomba stays the last entry of this list.
        factory.foods = new List<GameObject>
        {
            KettlePrefab("Marchewka", JedzenieController.FoodItemType.Food),
            KettlePrefab("Ryba", JedzenieController.FoodItemType.Food),
            KettlePrefab("Grzyb", JedzenieController.FoodItemType.Food),
            KettlePrefab("But", JedzenieController.FoodItemType.Item),
            KettlePrefab("Bomba", JedzenieController.FoodItemType.Bomb),
        };
        SceneKit.Set(factory, "itemsParent", items);

        // HomeButton and the pause window's Continue both call PauseGame, which toggles the pause.
        kettle.HomeButton = SceneKit.Button("HomeButton", canvas, kettle, "PauseGame").gameObject;
        MinigameStartButton(canvas);

        GameObject gameOver = SceneKit.Object("GameOver", canvas);
        MenuText("GameOverTitle", gameOver.transform, "gameOver");
        MenuText("Label", SceneKit.Button("RestartButton", gameOver.transform, kettle, "RestartGame").transform, "playAgain");
        MenuText("Label", SceneKit.Button("MainMenuButton", gameOver.transform, kettle, "GoToMainMenu").transform, "mainMenu");
        MenuText("Label", SceneKit.Button("AchievementsButton", gameOver.transform, kettle, "GoToAchievments").transform, "achievements");
        kettle.GameOver = gameOver;

        kettle.pauseGameController = MinigamePauseWindow(canvas, kettle, "PauseGame", "GoToMainMenu");
    }

    private static GameObject KettlePrefab(string name, JedzenieController.FoodItemType type)
    {
        GameObject item = SceneKit.Object(name);
        // A 0.1 box, so each dropped item can overlap the pot and fire triggers.
        item.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        item.AddComponent<JedzenieController>().TypeOfFoodItem = type;
        return Engine.MakePrefab(item);
    }

    /// <summary>The button whose click raises StartMinigameButton.onStartMinigame (both minigames).</summary>
    private static void MinigameStartButton(Transform canvas)
    {
        Button start = SceneKit.Button("StartButton", canvas);
        start.onClick.AddPersistentListener(start.gameObject.AddComponent<StartMinigameButton>(), "OnClick");
        MenuText("Label", start.transform, "start");
    }

    /// <summary>The pause window (it hides itself in Start): continue toggles the game's pause, exit goes to the menu.</summary>
    private static PauseGameController MinigamePauseWindow(Transform canvas, Object game, string pause, string exit)
    {
        // Built active; PauseGameController hides it in Start.
        GameObject window = SceneKit.Object("PauseWindow", canvas);
        AudioSource click = window.AddComponent<AudioSource>();
        click.clip = SceneKit.Art<AudioClip>("click");
        PauseGameController controller = window.AddComponent<PauseGameController>();
        // The same AudioSource holds the click clip and is handed to the controller by field name.
        SceneKit.Set(controller, "clickSound", click);
        MenuText("PauseTitle", window.transform, "pause");
        MenuText("Label", SceneKit.Button("ContinueButton", window.transform, game, pause).transform, "continue");
        MenuText("Label", SceneKit.Button("ExitButton", window.transform, game, exit).transform, "mainMenu");
        return controller;
    }
}
