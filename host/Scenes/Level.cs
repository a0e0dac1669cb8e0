using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A restaurant level: the round's core (Gameplay, GuestQueue and its stages, ReferenceController,
    /// the settings), the HUD, the windows of the round's end, pause and options, music and day or night light;
    /// the world, shop and spells come from their own builders.</summary>
    private static void Level(int number)
    {
        SceneKit.MainCamera();
        // Gameplay and the HUD under it come first: they wake before the rest and are unloaded first, while the
        // settings and Gameplay that BoostWindow's OnDisable asks for are still there.
        GameObject gameplayObject = SceneKit.Object("Gameplay");
        Settings();
        LevelManager();
        SceneKit.Add<GameMode>("GameMode");
        SceneKit.Add<GameSettings>("GameSettings");
        LevelTextures();
        ReferenceController reference = SceneKit.Add<ReferenceController>("ReferenceController");
        // Guests come faster in the later levels.
        reference.GuestQueue_timeToNextGuest = 10f - number;
        reference.UICamera = SceneKit.Object("UICamera");
        reference.UICamera.AddComponent<Camera>();
        reference.DebugCanvas = SceneKit.Add<Canvas>("DebugCanvas").gameObject;

        gameplayObject.AddComponent<AudioSource>();
        gameplayObject.AddComponent<SFXAudio>();
        Gameplay gameplay = gameplayObject.AddComponent<Gameplay>();
        SceneKit.Set(gameplay, "clickSound", SceneKit.Art<AudioClip>("click"));
        SceneKit.Set(gameplay, "wrongSound", SceneKit.Art<AudioClip>("wrong"));
        SceneKit.Set(gameplay, "koniecRundy", SceneKit.Art<AudioClip>("koniecRundy"));
        GameObject points = SceneKit.Object("PointsOverlay");
        SceneKit.Text("Points", points.transform);
        gameplay.PrefabPointsOverlay = Engine.MakePrefab(points);
        GuestQueue queue = SceneKit.Add<GuestQueue>("GuestQueue");

        Canvas hudCanvas = SceneKit.Add<Canvas>("HUD", gameplayObject.transform);
        hudCanvas.gameObject.AddComponent<HUDWindow>();
        reference.CanvasHUD = hudCanvas;
        Transform hud = hudCanvas.transform;
        reference.LblMoney = SceneKit.Text("LblMoney", hud);
        reference.TimeLeftText = SceneKit.Text("TimeLeftText", hud);
        reference.TimeLeftText.gameObject.AddComponent<AudioSource>();
        Button home = SceneKit.Button("HomeButton", hud);
        home.onClick.AddPersistentListener(home.gameObject.AddComponent<HomeButton>(), "PauseGame");
        Button play = SceneKit.Button("PlayButton", hud);
        play.onClick.AddPersistentListener(play.gameObject.AddComponent<PlayButton>(), "OnClick");
        Button dayNight = SceneKit.Button("DayNightButton", hud);
        DayNightButtonController light = dayNight.gameObject.AddComponent<DayNightButtonController>();
        light.NightSprite = SceneKit.Art<Sprite>("Night");
        light.TxtrDay = SceneKit.Art<Texture>("WindowDay");
        light.TxtrNight = SceneKit.Art<Texture>("WindowNight");
        dayNight.onClick.AddPersistentListener(light, "ChangeLight");
        RawImage outline = SceneKit.Add<RawImage>("Outline", hud);
        outline.texture = SceneKit.Art<Texture>("Outline");
        SceneKit.Add<OutlineSystem>("OutlineSystem");

        LevelWorldParts world = LevelWorld(number, reference, hud);
        LevelShop(reference, hud, world);
        LevelSpells(reference, hud);
        LevelTutorial(number, reference, hud, world);

        queue.guestWaitingPositions = world.QueuePositions;
        queue.Stages = LevelStages(number, world);

        LevelGameOverWindow(reference);
        LevelPauseWindows(reference);

        GameObject music = SceneKit.Object("MusicBackground");
        music.AddComponent<AudioSource>();
        MusicBackground background = music.AddComponent<MusicBackground>();
        SceneKit.Set(background, "day", SceneKit.Art<AudioClip>("MusicDay"));
        SceneKit.Set(background, "night", SceneKit.Art<AudioClip>("MusicNight"));
        SceneKit.Object("Particles_night").AddComponent<ParticleSystem>();
        LightMapManager lightMaps = SceneKit.Add<LightMapManager>("LightMapManager");
        lightMaps.lightmapDay = SceneKit.Art<Texture2D>("LightmapDay");
        lightMaps.lightmapNight = SceneKit.Art<Texture2D>("LightmapNight");
    }

    /// <summary>Level1's tutorials: TutorialPlayController and TutorialUI with their hands and hints.</summary>
    static partial void LevelTutorial(int number, ReferenceController reference, Transform hud, LevelWorldParts world);

    /// <summary>Two stages, day and night, each of seven guests: entry 0 is a human (the first tutorial's guest),
    /// entry 1 a human (the tutorial's hotel guest), entry 6 a vampire by day and a lunatic by night (the second
    /// and third tutorials' guests). From Level2 on a lunatic also comes by day; an unwanted vampire comes by night.</summary>
    private static List<LevelStage> LevelStages(int number, LevelWorldParts world)
    {
        GameObject h = world.Human, v = world.Vampire, u = world.Unwanted;
        // GuestQueue never spawns the same prefab twice in a row: the tutorial's hotel guest is a second human.
        GameObject h2 = LevelGuest("Human2", GuestController.GuestRaces.Human, GuestController.GuestTypes.Wanted);
        GameObject[] day = number == 1 ? new[] { h, h2, v, h, v, h, v } : new[] { h, h, v, u, v, h, v };
        GameObject[] night = { v, h, v, world.UnwantedVampire, v, v, u };
        var stages = new List<LevelStage>();
        foreach (GameObject[] guests in new[] { day, night })
        {
            // Level1's rounds are longer: its first tutorial walks a guest through a meal and a night.
            var stage = new LevelStage { LevelTime = number == 1 ? 150f : 90f };
            foreach (GameObject guest in guests)
                stage.Guests.Add(new LevelStageGuest { Guest = guest });
            stages.Add(stage);
        }
        return stages;
    }

    private static void LevelTextures()
    {
        TextureManager textures = SceneKit.Add<TextureManager>("TextureManager");
        textures.frontSprites = new Sprite[3];
        textures.backSprites = new Sprite[3];
        foreach (DishWishController.MoodState mood in System.Enum.GetValues(typeof(DishWishController.MoodState)))
        {
            textures.frontSprites[(int)mood] = SceneKit.Art<Sprite>("Front" + mood);
            textures.backSprites[(int)mood] = SceneKit.Art<Sprite>("Back" + mood);
        }
        textures.StatusBaggage = SceneKit.Art<Sprite>("StatusBaggage");
        textures.StatusSleeping = SceneKit.Art<Sprite>("StatusSleeping");
        textures.StatusWantToPay = SceneKit.Art<Sprite>("StatusWantToPay");
        textures.StatusRestaurant = SceneKit.Art<Sprite>("StatusRestaurant");
        textures.StatusRoom = SceneKit.Art<Sprite>("StatusRoom");
        foreach (int room in new[] { 101, 102, 103, 201, 202, 203 })
            textures.RoomNumbers.Add(new RoomNumberTexture { Number = room, Txtr = SceneKit.Art<Texture>("Room" + room) });
        foreach ((BoostButton.BoostType type, int _) in LevelBoostPrices)
            textures.BoostSprites.Add(new BoostSprite { TypeOfBoost = type, Sprt = SceneKit.Art<Sprite>("Boost" + type) });
        foreach (string material in new[] { "diffuseSolnomex", "Addons", "Alphas", "entourage", "kwiaty", "dzbany", "pufki", "stoly" })
        {
            System.Type type = typeof(TextureManager);
            type.GetField(material).SetValue(textures, SceneKit.Art<Material>(material));
            string alpha = material + (material == "kwiaty" || material == "dzbany" || material == "pufki" || material == "stoly" ? "_alpha" : "Alpha");
            type.GetField(alpha).SetValue(textures, SceneKit.Art<Material>(alpha));
        }
    }

    /// <summary>The round's end: the earnings, tips, dishes and hotel takings, the chest full or empty, and the way
    /// back to the menu.</summary>
    private static void LevelGameOverWindow(ReferenceController reference)
    {
        Canvas canvas = SceneKit.Add<Canvas>("GameOverCanvas");
        canvas.gameObject.AddComponent<AudioSource>().clip = SceneKit.Art<AudioClip>("GameOver");
        canvas.gameObject.AddComponent<SFXAudio>();
        GameOverWindow window = canvas.gameObject.AddComponent<GameOverWindow>();
        window.textMoney = SceneKit.Text("Money", canvas.transform);
        window.textTip = SceneKit.Text("Tip", canvas.transform);
        window.textDishes = SceneKit.Text("Dishes", canvas.transform);
        window.textHotel = SceneKit.Text("Hotel", canvas.transform);
        window.screwUp = SceneKit.Object("ScrewUp", canvas.transform);
        window.treasureFull = SceneKit.Object("TreasureFull", canvas.transform);
        window.treasureEmpty = SceneKit.Object("TreasureEmpty", canvas.transform);
        ParticleSystem coins = SceneKit.Object("Coins", window.treasureFull.transform).AddComponent<ParticleSystem>();
        reference.particleEndGameToSimulate.Add(coins);
        SceneKit.Button("MainMenuButton", canvas.transform, window, "LoadMainMenu");
    }

    /// <summary>The pause window with its four buttons, the options window (music and sound volume) and the
    /// menu's micropayments window that "more money" opens.</summary>
    private static void LevelPauseWindows(ReferenceController reference)
    {
        Canvas pause = SceneKit.Add<Canvas>("PauseGameWindowCanvas");
        PauseGameController controller = pause.gameObject.AddComponent<PauseGameController>();
        SceneKit.Set(controller, "clickSound", pause.gameObject.AddComponent<AudioSource>());
        SceneKit.Button("Continue", pause.transform, controller, "ButtonContinue");
        SceneKit.Button("Options", pause.transform, controller, "ButtonOptions");
        SceneKit.Button("MoreMoney", pause.transform, controller, "ButtonMoreMoney");
        SceneKit.Button("Exit", pause.transform, controller, "ButtonExit");

        Canvas options = SceneKit.Add<Canvas>("OptionsCanvas");
        OptionWindowController optionWindow = options.gameObject.AddComponent<OptionWindowController>();
        SceneKit.Set(optionWindow, "clickSound", options.gameObject.AddComponent<AudioSource>());
        SceneKit.Set(optionWindow, "noButton", SceneKit.Button("No", options.transform).gameObject);
        MenuTuner(options.transform, "Music", MusicTuner.MusicType.Background, "music");
        MenuTuner(options.transform, "Sounds", MusicTuner.MusicType.SFX, "sounds");
        reference.CanvasOptions = optionWindow;

        reference.CanvasNotEnoughCashCanvas = MenuShop("NotEnoughCashCanvas");
    }

    /// <summary>An object with a box collider, named as the clicks on it compare names.</summary>
    private static GameObject LevelBox(string name, Transform parent, Vector3 position, Vector3 size, string tag = null)
    {
        GameObject box = SceneKit.Object(name, parent);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        if (tag != null) box.tag = tag;
        return box;
    }
}
