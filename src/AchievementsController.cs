/*
 * Routes achievement progress, given by achievement name, to the matching AchievementInformation
 * asset in the inspector-filled achievements list. The Add and Change methods look the asset up by
 * name and forward only while the achievement is not yet achieved, so progress stops counting once
 * it is earned. GetCurrentValueOfAchievement reads the stored record directly by name and does not
 * need the asset to be in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsController : MonoBehaviour
{
    public enum AchievementType
    {
        None,
        KettleGame100Points,
        PlayMemo10Times,
        PlayKettle10Times,
        Level1Played20,
        Level2Played20,
        Level3Played20,
        Level4Played20,
        Level1Completed,
        Level2Completed,
        Level3Completed,
        Level4Completed,
        UseSpell10Times,
        DraculaSpellAchievement,
        ShoesSpellAchievement,
        RecyclingSpellAchievement,
        GoodMoodSpellAchievement
    }

    private static AchievementsController _Instance;
    /// <summary>
    /// Looked up with FindObjectOfType when Awake has not stored an instance yet or the stored one
    /// was destroyed; still null if no controller exists in the scene.
    /// </summary>
    public static AchievementsController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<AchievementsController>();
            }
            return _Instance;
        }
    }

    public List<AchievementInformation> achievements = new List<AchievementInformation>();

    /// <summary>
    /// Keeps the first controller and destroys the whole GameObject of any later one, so only one
    /// achievements list answers calls.
    /// </summary>
    void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// True when some achievement is earned but its prize is not yet received; each asset checked
    /// loads its record twice, once for Achieved and once for AchievementReceived.
    /// </summary>
    public bool HasNewAchievements()
    {
        return achievements.Exists(x => !x.AchievementReceived && x.Achieved);
    }

    /// <summary>
    /// Matching is by exact, case-sensitive asset name, and with duplicate names the first in list
    /// order wins. An unknown name returns null, which the methods below ignore without any effect.
    /// </summary>
    public AchievementInformation GetAchievementInformation(string achievementName)
    {
        if ( achievements.Exists(x => x.name.Equals(achievementName)))
        {
            return achievements.Find(x => x.name.Equals(achievementName));
        }
        return null;
    }

    public void AddAchievementOccurence(string name, int valueToAdd)
    {
        var achievementInformation = GetAchievementInformation(name);
        if (achievementInformation != null && !achievementInformation.Achieved)
        {
            achievementInformation.AddOccurence(valueToAdd);
        }
    }

    public void ChangeAchievementOccurence(string name, int newValue)
    {
        var achievementInformation = GetAchievementInformation(name);
        // Also blocked once achieved, so a later, higher value is not stored either.
        if (achievementInformation != null && !achievementInformation.Achieved)
        {
            achievementInformation.ChangeOccurence(newValue);
        }
    }

    public void AddAchievementOccurence(string name)
    {
        var achievementInformation = GetAchievementInformation(name);
        if (achievementInformation != null && !achievementInformation.Achieved)
        {
            achievementInformation.AddOccurence();
        }
    }

    /// <summary>
    /// An unknown name gets a new zero record stored under it, and 0 is returned.
    /// </summary>
    public int GetCurrentValueOfAchievement(string name)
    {
        var data = GetData(name);
        return data.value;
    }

    /// <summary>
    /// Uses the same load-or-create steps as AchievementInformation.GetData, keyed by the given
    /// name, so it reads the same records the assets write.
    /// </summary>
    private AchievementData GetData(string name)
    {
        if (Information.HasInformation(name))
        {
            return Information.Load<AchievementData>(name);
        }
        else
        {
            var data = new AchievementData();
            Information.Update<AchievementData>(name, data);
            return data;
        }
    }

}
