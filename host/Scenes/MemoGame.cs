/*
 * Builds the memory minigame scene. MemoGameController owns the points, timer, moves, pause and
 * game-over texts. MemoTextureManager holds one cover sprite, eight painting sprites and the
 * sixteen card objects, which makes two cards per painting. Each card is a button with a
 * MemoCardController, an AudioSource and a half-second Animation that ends in Deactivate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Sixteen face-down cards dealt from eight paintings, each card's turn animation ending in its Deactivate event.</summary>
    private static void MemoGame()
    {
        SceneKit.MainCamera();
        LevelManager();
        Settings();

        GameObject controllerObject = SceneKit.Object("MemoGameController");
        controllerObject.AddComponent<AudioSource>();
        MemoGameController memo = controllerObject.AddComponent<MemoGameController>();
        SceneKit.Set(memo, "gameOver", SceneKit.Art<AudioClip>("gameOver"));
        memo.PlaySprite = SceneKit.Art<Sprite>("Play");
        memo.PauseSprite = SceneKit.Art<Sprite>("Pause");

        Transform canvas = SceneKit.Add<Canvas>("Canvas").transform;
        memo.PointText = SceneKit.Text("Points", canvas, "0");
        // Before the controller runs, the timer text starts at 00:45 and the points text at 0.
        memo.TimeLeftText = SceneKit.Text("TimeLeft", canvas, "00:45");
        memo.MovesLeftText = SceneKit.Text("MovesLeft", canvas);

        // The home button calls PauseGame. Its Image is kept on the controller next to PlaySprite
        // and PauseSprite, and it starts out showing PauseSprite.
        Button home = SceneKit.Button("HomeButton", canvas, memo, "PauseGame");
        memo.HomeButton = home.gameObject;
        memo.PauseButtonImage = home.GetComponent<Image>();
        memo.PauseButtonImage.sprite = memo.PauseSprite;
        MinigameStartButton(canvas);

        GameObject managerObject = SceneKit.Object("MemoTextureManager");
        managerObject.AddComponent<AudioSource>();
        MemoTextureManager manager = managerObject.AddComponent<MemoTextureManager>();
        manager.correctPairSound = SceneKit.Art<AudioClip>("correctPair");
        manager.Covers = new List<Sprite> { SceneKit.Art<Sprite>("Cover") };
        manager.Paintings = new List<Painting>();
        // The loop bounds give Painting1 to Painting8, which is eight entries.
        for (int i = 1; i <= 8; i++) manager.Paintings.Add(new Painting { Sprite = SceneKit.Art<Sprite>("Painting" + i) });
        manager.Cards = new List<CardOnScreen>();
        Transform board = SceneKit.Object("Board", canvas).transform;
        AudioClip turn = SceneKit.Art<AudioClip>("obracanieKarty");
        // Sixteen cards, twice the eight paintings, which matches two cards per painting.
        for (int i = 1; i <= 16; i++)
        {
            Button card = SceneKit.Button("Card" + i, board);
            // Each card starts face down and shows manager.CurrentCover.
            card.GetComponent<Image>().sprite = manager.CurrentCover;
            card.gameObject.AddComponent<AudioSource>();
            Animation pairFound = card.gameObject.AddComponent<Animation>();
            pairFound.length = 0.5f;
            // The Deactivate event sits at 0.5, the animation's full length, so it fires as the
            // animation finishes.
            pairFound.events.Add(new AnimationEvent { time = 0.5f, functionName = "Deactivate" });
            SceneKit.Set(card.gameObject.AddComponent<MemoCardController>(), "obracanieKarty", turn);
            manager.Cards.Add(new CardOnScreen { Card = card.gameObject });
        }

        // The game-over panel holds the score, best score and gold texts, plus restart and
        // main-menu buttons. The controller receives the panel through its GameOver field.
        GameObject gameOver = SceneKit.Object("GameOver", canvas);
        MenuText("GameOverTitle", gameOver.transform, "gameOver");
        MenuText("ScoreLabel", gameOver.transform, "score");
        memo.ScoreText = SceneKit.Text("Score", gameOver.transform);
        MenuText("BestScoreLabel", gameOver.transform, "bestScore");
        memo.BestScoreText = SceneKit.Text("BestScore", gameOver.transform);
        memo.GoldText = SceneKit.Text("Gold", gameOver.transform);
        MenuText("Label", SceneKit.Button("RestartButton", gameOver.transform, memo, "RestartGame").transform, "playAgain");
        MenuText("Label", SceneKit.Button("MainMenuButton", gameOver.transform, memo, "GoToMainMenu").transform, "mainMenu");
        memo.GameOver = gameOver;

        // The pause window is built last and is wired to PauseGame and GoToMainMenu on the same
        // controller.
        MinigamePauseWindow(canvas, memo, "PauseGame", "GoToMainMenu");
    }
}
