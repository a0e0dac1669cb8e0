/*
 * Assembles the main menu scene in code. The main camera plays a four-second flight whose end
 * event is handled by CameraEventManager, which receives the inactive menu canvas, Dracula, the
 * music object and an inactive second camera. Helper builders add the shop canvas, Dracula, the
 * rat and each canvas section, and several of them return objects that later steps wire in, so the
 * shop and the not-enough-cash dialog must exist before the buttons that target them. Button texts
 * go through MenuText with a text ID rather than literal strings.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The menu: the camera that flies down to the sign (CameraEventManager) and the menu camera it
    /// hands over to, the menu music, Dracula by the sign, the rat, the menu canvas (wallet, daily
    /// prize, language, options, levels and minigames, achievements) and the micropayments canvas.
    /// </summary>
    private static void MainMenu()
    {
        // The animation drives this camera. The menu camera created further down copies the
        // rotation this one has when the scene is built.
        Camera introCamera = SceneKit.MainCamera();
        LevelManager();
        Settings();

        // Looping background music. Its GameObject, not the AudioSource, is later given to
        // CameraEventManager as BackgroundMusicMainMenu.
        AudioSource music = SceneKit.Add<AudioSource>("MusicBackgroundMainMenu");
        music.clip = SceneKit.Art<AudioClip>("MainMenuMusic");
        music.loop = true;
        music.gameObject.AddComponent<MusicBackgroundMainMenu>();

        // A single click sound, shared with the options window through MenuOptions as its
        // clickSound.
        AudioSource soundEffect = SceneKit.Add<AudioSource>("SoundEffect");
        soundEffect.clip = SceneKit.Art<AudioClip>("ClickSound");
        soundEffect.gameObject.AddComponent<SFXAudio>();

        // Dracula's GameObject is kept so that CameraEventManager can receive it as
        // draculaToDisable.
        GameObject dracula = MenuDracula();
        MenuRat();
        // This is built first because ShopButton below calls ShowWindow on this controller.
        // MenuShop also adds a Purchaser to the scene.
        NotEnoughCashWIndowController shop = MenuShop("CanvasNotEnoughCash");

        Canvas canvas = SceneKit.Add<Canvas>("Canvas");
        // The menu canvas starts inactive. It is handed to CameraEventManager as MainMenu and to
        // CameraMainMenu, and nothing here activates it.
        canvas.gameObject.SetActive(false);
        Transform ui = canvas.transform;

        Text money = SceneKit.Text("Money", ui);
        // TotalMoneyController receives the Text it writes to through its moneyText field.
        SceneKit.Set(money.gameObject.AddComponent<TotalMoneyController>(), "moneyText", money);
        Button addCash = SceneKit.Button("AddCashButtonDev", ui);
        // A persistent listener links the click to AddCash on a component that lives on the same
        // button.
        addCash.onClick.AddPersistentListener(addCash.gameObject.AddComponent<AddCashButtonDev>(), "AddCash");

        MenuDailyPrize(ui);
        MenuLanguage(ui);
        MenuOptions(ui, soundEffect);

        GameObject notEnoughCash = SceneKit.Object("NotEnoughCash", ui);
        // The dialog is the target of its own buttons. Through its GameObject it is also the
        // not-enough-cash window that MenuLevels passes to the level purchase confirmation.
        DialogWindowNotEnoughCash dialog = notEnoughCash.AddComponent<DialogWindowNotEnoughCash>();
        MenuText("Text", notEnoughCash.transform, "notEnoughCash");
        MenuText("Label", SceneKit.Button("Ok", notEnoughCash.transform, dialog, "HideWindow").transform, "ok");
        MenuText("Label", SceneKit.Button("MoreMoney", notEnoughCash.transform, dialog, "ShowNotEnoughtCashCanvas").transform, "moreMoney");

        Transform menu = SceneKit.Object("Menu", ui).transform;
        MenuText("Label", SceneKit.Button("ShopButton", menu, shop, "ShowWindow").transform, "shop");
        Button achievements = SceneKit.Button("ButtonAchievements", menu);
        // The achievements button loads the Achievements scene through LoadLevelButton and carries
        // ButtonAchievements alongside it, with a NotificationIcon image as a child.
        achievements.gameObject.AddComponent<LoadLevelButton>().LvlName = "Achievements";
        achievements.gameObject.AddComponent<ButtonAchievements>();
        SceneKit.Add<Image>("NotificationIcon", achievements.transform);
        MenuText("Label", achievements.transform, "achievements");

        // This runs after the not-enough-cash dialog exists, because the level purchase
        // confirmation keeps a reference to it.
        MenuLevels(ui, notEnoughCash);

        // The second camera sits at (0, 20, 0), takes the MainCamera tag and starts inactive.
        // CameraEventManager receives it as NextCameraUI.
        GameObject menuCamera = SceneKit.Object("CameraMainMenu", null, new Vector3(0, 20, 0));
        menuCamera.tag = "MainCamera";
        menuCamera.transform.rotation = introCamera.transform.rotation;
        menuCamera.AddComponent<Camera>();
        menuCamera.AddComponent<CameraMainMenu>().MainMenuCanvas = canvas;
        menuCamera.SetActive(false);

        var flight = new RuntimeAnimatorController { name = "CameraMainMenuIntro" };
        // FlyToSign lasts 4 seconds, and its SwitchActiveCamera event sits at 4, the end of the
        // state. After that the controller moves to AtSign, which lasts 1 second.
        flight.State("FlyToSign", 4f).Event(4f, "SwitchActiveCamera").Then("AtSign");
        flight.State("AtSign", 1f);
        introCamera.gameObject.AddComponent<Animator>().runtimeAnimatorController = flight;
        CameraEventManager cameraEvents = introCamera.gameObject.AddComponent<CameraEventManager>();
        // These four references are set through SceneKit.Set by field name rather than by direct
        // assignment.
        SceneKit.Set(cameraEvents, "MainMenu", canvas.gameObject);
        SceneKit.Set(cameraEvents, "draculaToDisable", dracula);
        SceneKit.Set(cameraEvents, "BackgroundMusicMainMenu", music.gameObject);
        SceneKit.Set(cameraEvents, "NextCameraUI", menuCamera);
    }

    /// <summary>Dracula next to the sign: looks up on "PatrzyGora", then vanishes in a puff of particles.</summary>
    private static GameObject MenuDracula()
    {
        // Dracula is placed at (-3, 0, 2) with the particle system as a child, so the particles
        // appear where Dracula stands.
        GameObject dracula = SceneKit.Object("DraculaIntro", null, new Vector3(-3, 0, 2));
        ParticleSystem particle = SceneKit.Add<ParticleSystem>("Particle", dracula.transform);
        DraculaSoundController sound = dracula.AddComponent<DraculaSoundController>();
        sound.source = dracula.AddComponent<AudioSource>();
        sound.particleSound = SceneKit.Art<AudioClip>("DraculaParticle");
        var controller = new RuntimeAnimatorController { name = "DraculaMainMenu" };
        // Idle loops until the PatrzyGora parameter moves it to the PatrzyGora state, which lasts
        // 2 seconds. SetParticle fires at 1 second and Znika at 2, the end of the state.
        controller.State("Idle", 1f).On("PatrzyGora", "PatrzyGora").loop = true;
        controller.State("PatrzyGora", 2f).Event(1f, "SetParticle").Event(2f, "Znika");
        dracula.AddComponent<Animator>().runtimeAnimatorController = controller;
        DraculaIntro intro = dracula.AddComponent<DraculaIntro>();
        // DraculaIntro has its PatrzyGora flag set and receives the particle system through its
        // particle field.
        intro.PatrzyGora = true;
        SceneKit.Set(intro, "particle", particle);
        return dracula;
    }

    /// <summary>The rat on the floor: a tap sends it out of the room and back in from the other side.</summary>
    private static void MenuRat()
    {
        GameObject rat = SceneKit.Object("Rat", null, new Vector3(4, 0, -3));
        // The 2D collider gives a tap something to hit.
        rat.AddComponent<BoxCollider2D>();
        rat.AddComponent<AudioSource>();
        var controller = new RuntimeAnimatorController { name = "Rat" };
        controller.State("Idle", 1f).On("onClick", "Walk").loop = true;
        // Walk loops every 0.5 seconds with PlayFootstepSound at 0.25, so each cycle has one
        // footstep event at its midpoint. This continues until the idle parameter returns the rat
        // to Idle.
        controller.State("Walk", 0.5f).Event(0.25f, "PlayFootstepSound").On("idle", "Idle").loop = true;
        rat.AddComponent<Animator>().runtimeAnimatorController = controller;
        Rat_Minigame minigame = rat.AddComponent<Rat_Minigame>();
        // RatOut at x = 12 and RatRight at x = -12 mirror each other about x = 0, both on the
        // rat's z of -3. RatOnScene is left at its default position.
        minigame.outPosition = SceneKit.Object("RatOut", null, new Vector3(12, 0, -3)).transform;
        minigame.rightPosition = SceneKit.Object("RatRight", null, new Vector3(-12, 0, -3)).transform;
        minigame.onScenePosition = SceneKit.Object("RatOnScene").transform;
        minigame.ratFootstep = SceneKit.Art<AudioClip>("RatFootstep");
    }

    /// <summary>The micropayments window on its own canvas (the menu's and a level's): the store's products and the
    /// coin-paid ones, each asked for by the confirmation, and the Purchaser that sells them.</summary>
    private static NotEnoughCashWIndowController MenuShop(string canvasName)
    {
        // Each call adds its own Purchaser. The shop window and the confirmation inside it both
        // start inactive.
        SceneKit.Add<Purchaser>("Purchaser");
        Canvas canvas = SceneKit.Add<Canvas>(canvasName);
        NotEnoughCashWIndowController shop = canvas.gameObject.AddComponent<NotEnoughCashWIndowController>();
        GameObject window = SceneKit.Object("Window", canvas.transform);
        window.SetActive(false);

        GameObject confirmation = SceneKit.Object("MicropaymentsConfirmation", window.transform);
        confirmation.SetActive(false);
        MicropaymentsConfirmationController confirm = confirmation.AddComponent<MicropaymentsConfirmationController>();
        MenuText("Question", confirmation.transform, "buyConfirm");
        MenuText("Label", SceneKit.Button("Yes", confirmation.transform, confirm, "ButtonYes").transform, "yes");
        MenuText("Label", SceneKit.Button("No", confirmation.transform, confirm, "ButtonNo").transform, "no");

        (MicropaymentsButton.StoreItem item, string textID, string coins)[] items =
        {
            (MicropaymentsButton.StoreItem.NoCooldown, "noCooldownDescription", ""),
            (MicropaymentsButton.StoreItem.Tier10k, "tier10kDescription", ""),
            (MicropaymentsButton.StoreItem.Tier20k, "tier20kDescription", ""),
            (MicropaymentsButton.StoreItem.Tier50k, "tier50kDescription", ""),
            (MicropaymentsButton.StoreItem.NoAds, "noAdsDescription", "45000"),
            (MicropaymentsButton.StoreItem.Prize, "prizeDescription", "45000"),
        };
        // The store items carry an empty coins string, while NoAds and Prize carry 45000. That
        // string becomes the starting text of the button's Price label.
        foreach ((MicropaymentsButton.StoreItem item, string textID, string coins) in items)
        {
            // Each button is named after its enum value, so StoreItem.Tier10k gives a button
            // called Tier10k. Every button shares the one confirmation controller.
            Button button = SceneKit.Button(item.ToString(), window.transform);
            MicropaymentsButton buy = button.gameObject.AddComponent<MicropaymentsButton>();
            buy.item = item;
            buy.ConfirmationWindow = confirm;
            buy.price = SceneKit.Text("Price", button.transform, coins);
            MenuText("Description", button.transform, textID);
        }

        // RestorePurchase is added to its button, and no listener is wired here.
        Button restore = SceneKit.Button("RestorePurchase", window.transform);
        restore.gameObject.AddComponent<RestorePurchase>();
        MenuText("Label", restore.transform, "restorePurchases");
        MenuText("Label", SceneKit.Button("Close", window.transform, shop, "HideWindow").transform, "close");
        return shop;
    }

    /// <summary>
    /// Daily prize window. Five prize images, Prize1 to Prize5, are added in day order, so index 0
    /// of Prizes is day 1. The Collect button calls CollectMoney.
    /// </summary>
    private static void MenuDailyPrize(Transform ui)
    {
        GameObject window = SceneKit.Object("DailyPrize", ui);
        DailyPrizeController prize = window.AddComponent<DailyPrizeController>();
        MenuText("Title", window.transform, "dailyPrize");
        prize.DayText = SceneKit.Text("Day", window.transform);
        // PrizeLocked is a separate sprite kept on the controller, apart from the five prize
        // sprites.
        prize.PrizeLocked = SceneKit.Art<Sprite>("PrizeLocked");
        prize.Prizes = new System.Collections.Generic.List<Image>();
        for (int day = 1; day <= 5; day++)
        {
            Image image = SceneKit.Add<Image>("Prize" + day, window.transform);
            image.sprite = SceneKit.Art<Sprite>("Prize" + day);
            prize.Prizes.Add(image);
        }
        MenuText("Label", SceneKit.Button("Collect", window.transform, prize, "CollectMoney").transform, "collect");
    }

    /// <summary>
    /// Language switcher. Left and Right call ChangeLanguageLeft and ChangeLanguageRight on one
    /// LanguageButton, and the Name text sits between them in child order.
    /// </summary>
    private static void MenuLanguage(Transform ui)
    {
        GameObject language = SceneKit.Object("Language", ui);
        LanguageButton button = language.AddComponent<LanguageButton>();
        SceneKit.Button("Left", language.transform, button, "ChangeLanguageLeft");
        MenuText("Name", language.transform, "language");
        SceneKit.Button("Right", language.transform, button, "ChangeLanguageRight");
    }

    /// <summary>
    /// Options window with music and sound tuners. Its open button sits on the menu canvas rather
    /// than inside the window.
    /// </summary>
    private static void MenuOptions(Transform ui, AudioSource clickSound)
    {
        GameObject window = SceneKit.Object("OptionWindow", ui);
        OptionWindowController options = window.AddComponent<OptionWindowController>();
        Button close = SceneKit.Button("Close", window.transform);
        MenuText("Label", close.transform, "close");
        // The close button is handed over as noButton, and no click listener is attached to it
        // here.
        SceneKit.Set(options, "noButton", close.gameObject);
        SceneKit.Set(options, "clickSound", clickSound);
        MenuTuner(window.transform, "Music", MusicTuner.MusicType.Background, "music");
        MenuTuner(window.transform, "Sounds", MusicTuner.MusicType.SFX, "sounds");
        MenuText("Label", SceneKit.Button("OptionsButton", ui, options, "ShowWindow").transform, "options");
    }

    /// <summary>
    /// One LoadLevelButton per level and minigame under "Buttons"; their grandparent "Levels" holds the
    /// purchase confirmation (child(0) "Panel" with "yes") and the window asking to finish the previous level.
    /// </summary>
    private static void MenuLevels(Transform ui, GameObject notEnoughCash)
    {
        Transform levels = SceneKit.Object("Levels", ui).transform;
        Transform buttons = SceneKit.Object("Buttons", levels).transform;
        (string scene, string textID)[] entries =
        {
            ("Level1", "level1"), ("Level2", "level2"), ("Level3", "level3"), ("Level4", "level4"),
            ("KettleGame", "kettleGame"), ("MemoGame", "memoGame"),
        };
        foreach ((string scene, string textID) in entries)
        {
            Button button = SceneKit.Button(scene, buttons);
            MenuText("Label", button.transform, textID);
            LoadLevelButton load = button.gameObject.AddComponent<LoadLevelButton>();
            load.LvlName = scene;
            // Only Level2 to Level4 reach the lines below. Level1 is skipped by name, and
            // KettleGame and MemoGame do not start with Level, so those three get no fill bar,
            // price or lock image.
            if (scene == "Level1" || !scene.StartsWith("Level")) continue;
            load.FillRate = SceneKit.Add<Image>("FillRate", button.transform);
            load.moneyLbl = SceneKit.Text("Price", button.transform);
            SceneKit.Add<Image>("Locked", button.transform).sprite = SceneKit.Art<Sprite>("Locked");
        }

        GameObject confirmation = SceneKit.Object("Confirmation", levels);
        confirmation.SetActive(false);
        // The confirmation starts inactive. Its no button hides it through
        // HideWindowWithoutTimeScale, while its yes button is created without a listener.
        CommonWindowController confirmationWindow = confirmation.AddComponent<CommonWindowController>();
        confirmation.AddComponent<ConfirmationWindowLevelInMainMenu>().notEnoughCash = notEnoughCash;
        Transform panel = SceneKit.Object("Panel", confirmation.transform).transform;
        MenuText("Question", panel, "buyLevel");
        MenuText("Label", SceneKit.Button("yes", panel).transform, "yes");
        MenuText("Label", SceneKit.Button("no", panel, confirmationWindow, "HideWindowWithoutTimeScale").transform, "no");

        // A second window under Levels, also inactive, with a single ok button that hides it the
        // same way.
        GameObject unlock = SceneKit.Object("UnlockWindow", levels);
        unlock.SetActive(false);
        CommonWindowController unlockWindow = unlock.AddComponent<CommonWindowController>();
        MenuText("Text", unlock.transform, "unlockLevel");
        MenuText("Label", SceneKit.Button("Close", unlock.transform, unlockWindow, "HideWindowWithoutTimeScale").transform, "ok");
    }
}
