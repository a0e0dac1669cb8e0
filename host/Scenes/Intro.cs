using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The intro cutscene. Its timeline is the camera's animation, whose events call CameraManager;
    /// the figures run their own controllers. A tap anywhere ends it.</summary>
    private static void Intro()
    {
        Camera camera = SceneKit.MainCamera();
        LevelManager();

        // Placed on the camera with the Animator, because animation events call methods on
        // components of their own object.
        CameraManager cameraManager = camera.gameObject.AddComponent<CameraManager>();
        cameraManager.TouchToEndIntro = true;
        var timeline = new RuntimeAnimatorController { name = "IntroTimeline" };
        // Times are seconds into each state. This state covers 0 to 6 s of the intro, Cleaning 6
        // to 11 s, and Tablet 11 to 16 s.
        timeline.State("DirtyRestaurant", 6f)
            .Event(0f, "SetupSceneOnIntroStart").Event(0f, "DisableFog").Event(0f, "PlayAudio")
            .Event(1f, "QuasimodoSiadWestchnienie").Event(5f, "HideCharactersNExtToTable").Then("Cleaning");
        // Fog is on from 6 s to 10.5 s; the dirty items are hidden at 10 s.
        timeline.State("Cleaning", 5f)
            .Event(0f, "EnableFog").Event(0.5f, "CleaningRestaurant").Event(4f, "HideDirtyItems").Event(4.5f, "DisableFog").Then("Tablet");
        // No Then, so Tablet has no next state. SwitchToNextCamera fires at 16 s in all.
        timeline.State("Tablet", 5f)
            .Event(0f, "DraculaTablet").Event(0.5f, "TestTexture").Event(4f, "DraculaTabletPatrzy").Event(5f, "SwitchToNextCamera");
        camera.gameObject.AddComponent<Animator>().runtimeAnimatorController = timeline;

        Transform canvas = SceneKit.Add<Canvas>("Canvas").transform;
        // Besides TouchToEndIntro, this button calls EndIntro directly, so clicking TapToSkip ends
        // the intro.
        SceneKit.Button("TapToSkip", canvas, cameraManager, "EndIntro");

        SceneKit.Object("DirtyItems").tag = "IntroDirty";
        SceneKit.Object("CleanItems").tag = "IntroClean";
        SceneKit.Add<TrumnaIntro>("TrumnaIntro").transform.position = new Vector3(-2, 0, 0);
        SceneKit.Add<CleaningFogIntro>("CleaningFog");
        SceneKit.Add<FranekIntro>("FranekIntro");
        SceneKit.Add<QuasimodoZamiataIntro>("QuasimodoZamiataIntro");

        var quasimodoMoves = new RuntimeAnimatorController { name = "QuasimodoIntro" };
        // Siedzi moves on only through SiadWestchnienie.
        quasimodoMoves.State("Siedzi", 1f).On("SiadWestchnienie", "SiadWestchnienie");
        quasimodoMoves.State("SiadWestchnienie", 2f);
        SceneKit.Add<QuasimodoIntro>("QuasimodoIntro").gameObject.AddComponent<Animator>().runtimeAnimatorController = quasimodoMoves;

        FranekMycieIntro franekMycie = SceneKit.Add<FranekMycieIntro>("FranekMycieIntro");
        SceneKit.Set(franekMycie, "clean", SceneKit.Add<ParticleSystem>("CleanParticle", franekMycie.transform));

        DraculaIntro dracula = SceneKit.Add<DraculaIntro>("DraculaIntro");
        SceneKit.Set(dracula, "particle", SceneKit.Add<ParticleSystem>("DraculaParticle"));
        var draculaMoves = new RuntimeAnimatorController { name = "DraculaIntro" };
        // SetParticle fires 4.8 s into the 6 s state, on the DraculaIntro object.
        draculaMoves.State("Siedzi", 6f).Event(4.8f, "SetParticle");
        dracula.gameObject.AddComponent<Animator>().runtimeAnimatorController = draculaMoves;
        DraculaSoundController draculaSound = dracula.gameObject.AddComponent<DraculaSoundController>();
        draculaSound.source = dracula.gameObject.AddComponent<AudioSource>();
        draculaSound.particleSound = SceneKit.Art<AudioClip>("dracula-particle");

        DraculaTabletIntro tablet = SceneKit.Add<DraculaTabletIntro>("DraculaTablet");
        tablet.tablet = SceneKit.Object("Tablet", tablet.transform);
        tablet.tablet.AddComponent<MeshRenderer>().material = SceneKit.Art<Material>("tablet");
        tablet.tabletTextures = new List<Texture>();
        tablet.tabletTexturesANG = new List<Texture>();
        // The Polish and English lists are filled in step, so both hold 24 entries with matching
        // indices.
        for (int i = 0; i < 24; i++)
        {
            tablet.tabletTextures.Add(SceneKit.Art<Texture>("tablet-pl-" + i));
            tablet.tabletTexturesANG.Add(SceneKit.Art<Texture>("tablet-en-" + i));
        }
        tablet.starSound = SceneKit.Art<AudioClip>("star");
        tablet.photoSound = SceneKit.Art<AudioClip>("photo");
        tablet.gameObject.AddComponent<AudioSource>();
        GameObject flash = SceneKit.Object("Flash", tablet.transform);
        // Starts off; the PlayTablet state raises FlashActive 0.5 s in.
        flash.SetActive(false);
        SceneKit.Set(tablet, "flesh", flash.AddComponent<ParticleSystem>());
        var tabletMoves = new RuntimeAnimatorController { name = "DraculaTablet" };
        tabletMoves.State("Idle", 1f).On("PlayTablet", "PlayTablet");
        tabletMoves.State("PlayTablet", 2f).Event(0.5f, "FlashActive");
        tablet.gameObject.AddComponent<Animator>().runtimeAnimatorController = tabletMoves;

        MusicIntro music = SceneKit.Add<MusicIntro>("MusicIntro");
        music.gameObject.AddComponent<AudioSource>().clip = SceneKit.Art<AudioClip>("intro-music");
    }
}
