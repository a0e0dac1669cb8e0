/*
 * Builds the logo scene under one canvas. PellaRa starts visible, while the PC, mobile and baked
 * logos start inactive, and LogoController receives all four. The mobile logo's child plays a
 * three-second PlayLogo state whose ChangeToBakedLogo event fires at its very end, before the
 * controller moves to Done.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The studio logo, then the mobile logo's animation, whose end event hands over to the baked logo.</summary>
    private static void Logo()
    {
        SceneKit.MainCamera();
        LevelManager();
        Transform canvas = SceneKit.Add<Canvas>("Canvas").transform;
        GameObject pellaRa = SceneKit.Object("PellaRa", canvas);
        GameObject playPcLogo = SceneKit.Object("PlayPCLogo", canvas);
        playPcLogo.SetActive(false);
        GameObject playMobileLogo = SceneKit.Object("PlayMobileLogo", canvas);
        playMobileLogo.SetActive(false);
        GameObject animation = SceneKit.Object("LogoAnimation", playMobileLogo.transform);
        animation.AddComponent<PlayLogo>();
        var controller = new RuntimeAnimatorController { name = "MobileLogo" };
        // The event time equals the state length of 3 seconds, so the handover fires as PlayLogo
        // finishes rather than partway through it.
        controller.State("PlayLogo", 3f).Event(3f, "ChangeToBakedLogo").Then("Done");
        controller.State("Done", 1f);
        animation.AddComponent<Animator>().runtimeAnimatorController = controller;
        GameObject bakedLogo = SceneKit.Object("BakedLogo", canvas);
        bakedLogo.SetActive(false);

        LogoController logo = SceneKit.Add<LogoController>("LogoController");
        SceneKit.Set(logo, "PellaRa", pellaRa);
        SceneKit.Set(logo, "PlayPCLogo", playPcLogo);
        SceneKit.Set(logo, "PlayMobileLogo", playMobileLogo);
        logo.BakedLogo = bakedLogo;
    }
}
