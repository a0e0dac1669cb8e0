using UnityEngine;

/// <summary>
/// Survives scene loads and carries one level name. SetLevelToLoad stores the name, and LoadLevel
/// hands it to whichever LevelManager is in the current scene.
/// </summary>
public class LevelProvider : MonoBehaviour
{
    #region Private Fields

    private string levelToLoad;

    #endregion

    void Start()
    {
		DontDestroyOnLoad (this.gameObject);
	}
    #region Public Methods

    public void SetLevelToLoad(string levelName)
    {
        this.levelToLoad = levelName;
    }

    public void LoadLevel()
    {
        var levelManager = FindObjectOfType<LevelManager>();
        levelManager.Load(levelToLoad);
    }

    #endregion
}
