/*
 * Backs a menu button that opens a scene by name and, for the buyable stages Level2 to Level4,
 * handles locking and purchase. In Awake it hooks its click and finds the Confirmation and
 * UnlockWindow objects under its grandparent. It then sets the price label and loads saved Level
 * data for this stage and the one before, to fill the progress bar and hide the lock. A click
 * loads the scene when allowed. Otherwise it shows the unlock window while the previous stage is
 * unfinished, or else the confirmation window, which gets this button so it can later call
 * BuyLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Purchasing;

public class LoadLevelButton : MonoBehaviour
{
    public string LvlName;
    public Image FillRate;
    private Level prevLevel;
    private Level thisLevel;
    private GameObject notAllObjectsWasBought;
    private GameObject confirmationWindow;
    public Text moneyLbl;
    

    private bool LoadLevelIsAvailable
    {
        get
        {
            // Every scene but the buyable stages Level2 to Level4 (Level1, a minigame, a menu) is
            // always loadable, so they never need prevLevel or thisLevel.
            if (LvlName != "Level2" && LvlName != "Level3" && LvlName != "Level4")
            {
                return true;
            }

            return prevLevel != null && (prevLevel.AllTablesAndDoorsWasBought() && thisLevel.LevelWasBought());
        }
    }

    public int price { get; private set; }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => LoadLevel());
        // Both windows are looked up under the grandparent and stay null when absent.
        if (transform.parent.parent.Find("Confirmation") != null)
        {
            confirmationWindow = transform.parent.parent.Find("Confirmation").gameObject;
        }

        if (transform.parent.parent.Find("UnlockWindow") != null)
        {
            notAllObjectsWasBought = transform.parent.parent.Find("UnlockWindow").gameObject;
        }

        SetPrice();

        // Only the buyable stages load Level data; other scenes leave prevLevel and thisLevel
        // null.
        if (LvlName == "Level2" || LvlName == "Level3" || LvlName == "Level4")
        {
            PreviousLevelInformation();
            ThisLevelInformation();
            SetFillRate();
            CheckToUnlock();
        }
    }

    private void CheckToUnlock()
    {
        if (thisLevel.LevelWasBought())
        {
            transform.FindChild("Locked").gameObject.SetActive(false);
        }
    }

    private void SetPrice()
    {
        // Scenes other than the three stages keep price 0 and leave moneyLbl untouched.
        switch (LvlName)
        {
            case "Level2": price = 10000; moneyLbl.text = price.ToString(); break;
            case "Level3": price = 30000; moneyLbl.text = price.ToString(); break;
            case "Level4": price = 50000; moneyLbl.text = price.ToString(); break;
        }

    }

    /// <summary>
    /// Pobiera informacje obecnego levelu na temat wykonanych przedmiotów w tym levelu
    /// </summary>
    private void ThisLevelInformation()
    {
        // Uses saved data when present, otherwise a new Level with that name.
        if (Information.HasInformation(LvlName))
        {
            thisLevel = Information.Load<Level>(LvlName);
            Debug.Log("przypisanie");
        }
        else
        {
            thisLevel = new Level(LvlName);
        }
    }

    /// <summary>
    /// Pobiera informacje poprzedniego levelu na temat wykonanych przedmiotów w tym levelu
    /// </summary>
    private void PreviousLevelInformation()
    {
        // Strips the prefix and steps back one number; for Level3 this yields 3 and then Level2.
        // It is only called for the three stages, so the parse always has digits.
        int levelNumber = System.Convert.ToInt32(LvlName.Replace("Level", string.Empty));
        string prevLevelName = "Level" + (levelNumber - 1);

        if (Information.HasInformation(prevLevelName))
        {
            this.prevLevel = Information.Load<Level>(prevLevelName);
            Debug.Log("przypisanie");
        }
        else
        {
            this.prevLevel = new Level(prevLevelName);
        }
    }

    private void SetFillRate()
    {
        if (prevLevel != null && !prevLevel.AllTablesAndDoorsWasBought() && FillRate != null)
        {
            // Five doors and two tables make seven steps; for example, 3 doors and 1 table give 4/7.
            FillRate.fillAmount = (prevLevel.CheckItemLevel(ItemController.ItemType.Door) + prevLevel.UnlockedTables()) / 7f;
        }
    }

    public void LoadLevel()
    {
        if (LoadLevelIsAvailable)
        {
            Debug.Log("DOSTEPNY " + LvlName);
            // Stops the main menu music only when heading to a stage scene; minigames,
            // achievements and the menu keep it playing.
            if (!LvlName.Equals("KettleGame") && !LvlName.Equals("MemoGame") && !LvlName.Equals("Achievements")
                && !LvlName.Equals("MainMenu") && MusicBackgroundMainMenu.Instance != null)
            {
                Debug.Log("Sciszam dzwiek");
                MusicBackgroundMainMenu.Instance.StopAudioFast();                
            }
            LevelManager.LoadLevel(LvlName);
        }
        else
        {
            
            Debug.Log("NIEKUPIONY/NIEKATYWOWANY " + LvlName);
            // Reached only for Level2 to Level4, so prevLevel is set; an unfinished previous stage
            // takes priority over an unpaid one.
            if (!prevLevel.AllTablesAndDoorsWasBought())
            {
                Debug.Log("AKTYWUJE OKIENKO");
                notAllObjectsWasBought.SetActive(true);
            }
            else if(!thisLevel.LevelWasBought())
            {
                Debug.Log("AKTYWUJE NIE KUPIONY");
                // The window gets this button so its confirm action can call BuyLevel on it.
                confirmationWindow.GetComponent<ConfirmationWindowLevelInMainMenu>().loadLevelButton = this;
                confirmationWindow.SetActive(true);
            }
        }
    }

    IEnumerator LoadNextLevel(string level)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Wykonywane jak klikniemy na kupuj przycisk
    /// </summary>
    public void BuyLevel()
    {
        // Hides the lock, marks the stage bought and saves it under the stage's name.
        transform.FindChild("Locked").gameObject.SetActive(false);
        thisLevel.BuyLevel();
        Information.Update<Level>(thisLevel.levelName, thisLevel);
        // Buying Level4 reports the UnlockAllLevels achievement.
        if (thisLevel.levelName.Equals("Level4"))
        {
            AchievementsController.Instance.AddAchievementOccurence("UnlockAllLevels");
        }
    }
}
