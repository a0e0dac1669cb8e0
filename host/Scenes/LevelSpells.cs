/*
 * Builds a level's spells. A SpellController gets a background for each spell level, a HUD panel
 * gets four spell buttons made by LevelSpellButton, and a spell shop window gets a Buy button that
 * calls SpellController.BuySpell. The DraculaSpell component returned for the fourth button goes
 * to a DraculaSpellController on an inactive Dracula object. That controller shares an inactive
 * Fog object with the bat's NietoperMovement, and the bat follows ten points laid out here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The spells: SpellController, the HUD's spell panel (shown when the round starts) with the four spell
    /// buttons and their cooldowns, the "SpellsButton" and its spell shop window, and Dracula's bat and Dracula.</summary>
    private static void LevelSpells(ReferenceController reference, Transform hud)
    {
        SpellController spells = SceneKit.Add<SpellController>("SpellController");
        spells.spellBackground = new List<SpellBackground>();
        // Four backgrounds for levels 0 to 3 inclusive, loaded as "SpellBackground0" to
        // "SpellBackground3".
        for (int level = 0; level <= 3; level++)
            spells.spellBackground.Add(new SpellBackground { levelOfSpell = level, background = SceneKit.Art<Sprite>("SpellBackground" + level) });
        spells.NoCooldownBackground = SceneKit.Art<Sprite>("SpellBackgroundNoCooldown");
        spells.CurrentSpellType = SpellController.SpellType.Shoes;

        GameObject panel = SceneKit.Object("Spells", hud);
        panel.AddComponent<AudioSource>();
        LevelSpellButton<ShoesSpell>("ShoesSpell", panel.transform);
        LevelSpellButton<GoodMoodSpell>("GoodMoodSpell", panel.transform);
        LevelSpellButton<RecyclingSpell>("RecyclingSpell", panel.transform);
        // Only the Dracula button's component is kept, because draculaController.draculaSpell
        // below needs it.
        DraculaSpell dracula = LevelSpellButton<DraculaSpell>("DraculaSpell", panel.transform);

        GameObject window = SceneKit.Object("SpellsWindow", hud);
        CommonWindowController windowController = window.AddComponent<CommonWindowController>();
        SpellsTitleController title = window.AddComponent<SpellsTitleController>();
        SceneKit.Set(title, "spellImage", SceneKit.Add<Image>("SpellImage", window.transform));
        SceneKit.Set(title, "spellTitle", SceneKit.Text("SpellTitle", window.transform));
        foreach (SpellController.SpellType type in new[] { SpellController.SpellType.Shoes, SpellController.SpellType.GoodMood, SpellController.SpellType.Recycling, SpellController.SpellType.Dracula })
        {
            // Each detail button is named "<type>Detail", has its Level text set into levelText by
            // field name, and calls its own OnClick.
            Button detail = SceneKit.Button(type + "Detail", window.transform);
            SpellDetailButton detailButton = detail.gameObject.AddComponent<SpellDetailButton>();
            detailButton.TypeOfSpell = type;
            SceneKit.Set(detailButton, "levelText", SceneKit.Text("Level", detail.transform));
            detail.onClick.AddPersistentListener(detailButton, "OnClick");
        }
        SceneKit.Button("Buy", window.transform, spells, "BuySpell");
        SceneKit.Button("Close", window.transform).gameObject.AddComponent<CloseWindow>();
        // The window is deactivated once built. The HUD's SpellsButton shows it through
        // CommonWindowController.ShowWindow, and LevelTutorial still reaches it through hud.Find.
        window.SetActive(false);
        SceneKit.Button("SpellsButton", hud, windowController, "ShowWindow");

        GameObject fog = SceneKit.Object("Fog");
        fog.SetActive(false);
        GameObject draculaObject = SceneKit.Object("Dracula", null, new Vector3(0, 0, 6f));
        draculaObject.AddComponent<AudioSource>();
        draculaObject.AddComponent<SFXAudio>();
        var controller = new RuntimeAnimatorController { name = "Dracula" };
        // Summon lasts 2 and fires EndSpell at 1, then moves on to a looping Idle.
        controller.State("Summon", 2f).Event(1f, "EndSpell").Then("Idle");
        controller.State("Idle", 1f).loop = true;
        Animator animator = draculaObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        DraculaSpellController draculaController = draculaObject.AddComponent<DraculaSpellController>();
        draculaController.fog = fog;
        draculaController.rzucaCzarOdpedzajacy = SceneKit.Art<AudioClip>("rzucaCzarOdpedzajacy");
        draculaController.okrzykDraculi = SceneKit.Art<AudioClip>("okrzykDraculi");
        draculaController.draculaSpell = dracula;
        SceneKit.Set(draculaController, "draculaAnimator", animator);
        draculaObject.SetActive(false);

        GameObject flight = SceneKit.Object("BatFlight");
        GameObject bat = SceneKit.Object("Nietoperz");
        bat.AddComponent<CharacterController>();
        NietoperMovement movement = bat.AddComponent<NietoperMovement>();
        movement.fog = fog;
        movement.drakula = draculaController;
        // Ten points zigzag at height 2. x = -8 + 2i runs from -8 to 10, and z is 6 for even i and
        // -6 for odd i, so BatPoint0 is (-8, 2, 6) and BatPoint1 is (-6, 2, -6).
        for (int i = 0; i < 10; i++)
            movement.MidMarkerPoints.Add(SceneKit.Object("BatPoint" + i, flight.transform, new Vector3(-8f + 2f * i, 2f, i % 2 == 0 ? 6f : -6f)));
        bat.SetActive(false);
        reference.nietoperzDracula = bat;
    }

    /// <summary>
    /// Builds one spell button under the panel: an Icon with the sprite "&lt;name&gt;Icon", and a
    /// Cooldown image holding a Time text and a SpellCooldownController. It returns the spell
    /// component T added to the button itself.
    /// </summary>
    private static T LevelSpellButton<T>(string name, Transform panel) where T : Component, new()
    {
        Button button = SceneKit.Button(name, panel);
        SceneKit.Add<Image>("Icon", button.transform).sprite = SceneKit.Art<Sprite>(name + "Icon");
        Image cooldown = SceneKit.Add<Image>("Cooldown", button.transform);
        SceneKit.Text("Time", cooldown.transform);
        cooldown.gameObject.AddComponent<SpellCooldownController>();
        return button.gameObject.AddComponent<T>();
    }
}
