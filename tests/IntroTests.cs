/*
 * Drives the Intro scene through the test player and checks both ways out of it. A tap on
 * TapToSkip lands in MainMenu with its own camera. The full run, step by timed step, ends in
 * MainMenu with DraculaIntro still shown and no CameraMainMenu.
 */
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
    [Fact]
    public void ATapEndsTheIntroAndTheMainMenuSkipsItsIntro()
    {
        Player.Start("Intro");
        Run("wait 1");
        Assert.True(LevelManager.ShowIntro);

        // ShowIntro is cleared only after the tap; the menu then has its camera and no intro
        // figures.
        Run("click Canvas/TapToSkip", "wait 1");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        Assert.False(LevelManager.ShowIntro);
        Assert.True(GameObject.Find("CameraMainMenu"));
        Assert.False(GameObject.Find("DraculaIntro"));
    }

    [Fact]
    public void TheIntroPlayedToItsEndRunsTheFiguresAndDraculaLooksUpInTheMainMenu()
    {
        Player.Start("Intro");
        Run("wait 2");
        Assert.True(MusicIntro.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("SiadWestchnienie", GameObject.Find("QuasimodoIntro").GetComponent<Animator>().CurrentStateName);
        Assert.False(GameObject.Find("CleanItems"));

        // The waits add up, so the checks fall at 2, 9, 13 and 16.5 seconds after the start.
        Run("wait 7");
        Assert.False(GameObject.Find("DraculaIntro"));
        Assert.True(GameObject.Find("FranekMycieIntro"));
        Assert.True(GameObject.Find("CleaningFog"));

        Run("wait 4");
        Assert.False(GameObject.Find("DirtyItems"));
        Assert.True(GameObject.Find("CleanItems"));
        Assert.False(GameObject.Find("FranekMycieIntro"));
        Assert.True(GameObject.Find("CleanParticle").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(2f, GameObject.Find("TrumnaIntro").transform.position.x);
        Assert.NotNull(GameObject.Find("DraculaTablet/Tablet").GetComponent<Renderer>().material.mainTexture);

        // Unlike the tap path, the played-out intro reaches MainMenu with DraculaIntro kept and no
        // CameraMainMenu.
        Run("wait 3.5");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        Assert.Equal("PatrzyGora", GameObject.Find("DraculaIntro").GetComponent<Animator>().CurrentStateName);
        Assert.False(GameObject.Find("CameraMainMenu"));
        Assert.False(LevelManager.ShowIntro);
    }
}
