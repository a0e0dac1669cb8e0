using UnityEngine;

/// <summary>
/// On start, loads the level stored by a surviving LevelProvider and destroys the provider, so a
/// later scene will not find it again.
/// </summary>
public class LoadLevel : MonoBehaviour
{
    #region Private Fields

    private LevelManager levelManager;

    #endregion
    void Start()
    {
        var levelProvider = FindObjectOfType<LevelProvider>();

        if (levelProvider != null)
        {
            levelProvider.LoadLevel();
            Destroy(levelProvider.gameObject);
        }
    }
}
