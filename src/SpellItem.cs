using System;

/// <summary>
/// Saved level and last use of one spell; kept by BinaryFormatter (Information) and XmlSerializer
/// (UserSettings), so it stays a public class with public fields and a parameterless constructor.
/// </summary>
[Serializable]
public class SpellItem
{
    public int levelOfSpell;
    public SpellController.SpellType TypeOfSpell;
    public DateTime lastUsedDate;
}
