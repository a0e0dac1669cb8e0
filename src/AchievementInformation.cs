/*
 * Tracks progress for one achievement per asset, storing a record with a counter, an achieved flag
 * and a prize-received flag in the Information store under the asset's name. Each change on
 * AchievementInformation follows the same steps: load the record with GetData, modify it, write it
 * back with SaveData, then call IsMeetsMinValue. IsMeetsMinValue marks the record achieved once
 * the counter reaches MinimumValueToGainAchievement. It only ever sets the achieved flag and never
 * clears it, so lowering the counter later does not take the achievement away.
 */
using System;

using UnityEngine;

/// <summary>
/// The stored record has private setters, so all changes go through the four mutator methods; a new
/// record starts at 0 with both flags false.
/// </summary>
[Serializable]
public class AchievementData
{
    public int value { get; private set; }
    public bool isAchieved { get; private set; }
    public bool isReceived { get; private set; }

    public AchievementData()
    {
        value = 0;
        isAchieved = false;
        isReceived = false;
    }

    public void ChangeValue(int newValue)
    {
        value = newValue;
    }

    public void AddValue(int valueToAdd)
    {
        value += valueToAdd;
    }

    public void SetReceived(bool value)
    {
        isReceived = value;
    }

    public void SetAchieved(bool value)
    {
        isAchieved = value;
    }
}

/// <summary>
/// Each asset is one achievement, and its asset name is both the storage key and descriptionId, so
/// renaming an asset makes GetData start a new, zeroed record.
/// </summary>
[CreateAssetMenu(fileName = "newAchievement", menuName = "Achievement", order = 1)]
public class AchievementInformation : ScriptableObject
{
    public string descriptionId
    {
        get
        {
            return this.name;
        }
    }

    public int MinimumValueToGainAchievement;

    public int AchievementPrize;

    /// <summary>
    /// Returns true whenever the counter is at or above the threshold, not only on the first
    /// crossing. The flag is set and saved only the first time: with a threshold of 10, a counter
    /// of 9 gives false, 10 sets the flag and gives true, and later calls return true without
    /// saving again.
    /// </summary>
    public bool IsMeetsMinValue()
    {

        var data = GetData();

        if (data.value >= MinimumValueToGainAchievement)
        {
            if (!data.isAchieved)
            {
                Debug.Log("Zdobywam achievement!: " + this.name);

                data.SetAchieved(true);
                SaveData(data);
            }

            return true;
        }


        return false;
    }

    public bool Achieved
    {
        get
        {
            var data = GetData();

            return data.isAchieved;
        }
    }

    public bool AchievementReceived
    {
        get
        {
            var data = GetData();

            return data.isReceived;
        }

        // Loads the record, changes only isReceived and saves it back, so the counter and the
        // achieved flag are kept.
        private set
        {
            var data = GetData();
            data.SetReceived(value);
            SaveData(data);
        }
    }

    /// <summary>
    /// Only marks the prize as received; it does not check Achieved, and AchievementPrize is not
    /// read here.
    /// </summary>
    public void ReceivePrize()
    {
        AchievementReceived = true;
    }

    /// <summary>
    /// Saves first because IsMeetsMinValue reads the record again through GetData rather than
    /// receiving this object.
    /// </summary>
    public void AddOccurence(int valueToAdd)
    {
        var data = GetData();
        data.AddValue(valueToAdd);
        SaveData(data);

        IsMeetsMinValue();
    }

    /// <summary>
    /// Overwrites the counter; a value lower than the stored one is kept as is.
    /// </summary>
    public void ChangeOccurence(int newValue)
    {
        var data = GetData();
        data.ChangeValue(newValue);
        SaveData(data);

        IsMeetsMinValue();
    }

    public void AddOccurence()
    {
        var data = GetData();
        data.AddValue(1);
        SaveData(data);

        IsMeetsMinValue();
    }

    /// <summary>
    /// On first access, creates a zeroed record and stores it at once, so each achievement has a
    /// stored record after its first read.
    /// </summary>
    private AchievementData GetData()
    {
        if (Information.HasInformation(this.name))
        {
            return Information.Load<AchievementData>(this.name);
        }
        else
        {
            var data = new AchievementData();
            Information.Update<AchievementData>(this.name, data);
            return data;
        }
    }

    private void SaveData(AchievementData data)
    {
        Information.Update<AchievementData>(this.name, data);
    }

}
