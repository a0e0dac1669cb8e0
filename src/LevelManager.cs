/*
 * Switches scenes by first loading a fixed loading scene and handing the real target name to a
 * newly instantiated level provider object. The scene change itself runs asynchronously in a
 * coroutine on the LevelManager found in the scene. Static flags and scene-name strings, such as
 * whether the intro should play, are shared across scenes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{

    public enum LevelNames
    {
        Logo,
        Intro,
        MainMenu,
        Level1,
        Level2,
        Level3,
        Level4,
        MiniGameKettle,
        MiniGameMemo,
        ChooseLevel,
        SpellsShop,
        Achievements
    }

    public static String LoadingScene
    {
        get { return "LoadingScene"; }
    }
    public static String MainMenu = "MainMenu";
    public static String Intro = "Intro";
    public static String Achievements = "Achievements";
    /// <summary>
    /// Starts true; SetShowIntro and ResetShowIntro below set it and log a message each time.
    /// </summary>
    public static bool ShowIntro = true;

    private String LvlToLoad;

    public GameObject levelProvider;
    
    public static bool ShowLevels = false;
    
    public Texture2D mouseTxtr;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Needs a LevelManager in the open scene whose levelProvider prefab has a LevelProvider
    /// component, otherwise FindObjectOfType or GetComponent yields null and the call throws. The
    /// target name goes only to the provider, and what is loaded here is LoadingScene.
    /// </summary>
    public static void LoadLevel(String LvlName)
    {
        LevelProvider provider = Instantiate(FindObjectOfType<LevelManager>().levelProvider).GetComponent<LevelProvider>();
        provider.SetLevelToLoad(LvlName);
        FindObjectOfType<LevelManager>().Load(LoadingScene);
    }

    public void Load(string LvlName)
    {
        StartCoroutine(LoadNextLevel(LvlName));

    }

    IEnumerator LoadNextLevel(string level)
    {
        // Single mode replaces all currently loaded scenes with the requested one.
        AsyncOperation async = SceneManager.LoadSceneAsync(level, LoadSceneMode.Single);
        

        
        //Wait until the last operation fully loads to return anything
        while (!async.isDone)
        {
            yield return null;
        }
    }

    public static void SetShowIntro()
    {
        Debug.Log("POKAZUJ INTRO");
        ShowIntro = true;
    }

    public static void ResetShowIntro()
    {
        Debug.Log("NIE POKAZUJ INTRO");
        ShowIntro = false;
    }
}
