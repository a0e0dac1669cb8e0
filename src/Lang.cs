/*
 * Holds one language's UI strings, parsed from XML text in which each child of the root gives a
 * string by its name attribute and inner text. It also saves the chosen language index to
 * PlayerPrefs.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

public class Lang
{
    private Hashtable Strings;

    TextAsset textAsset;
    public enum Language
    {
        English = 0, Polski = 1, Español = 2, Русский = 3, Français = 4, Deutsch = 5, Italiano = 6

    }

    public Lang(Language language, string text)
    {
        setLanguage(language, text);
    }

    public void setLanguage(Language language, string text)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not loaded.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(text);

        Strings = new Hashtable();

        XmlElement root = xmlDoc.DocumentElement;

        if (root != null)
        {
            foreach (XmlElement elem in root)
            {
                // Hashtable.Add throws on a repeated name, so each name must appear only once.
                Strings.Add(elem.GetAttribute("name"), elem.InnerText);
            }

            PlayerPrefs.SetInt("Language", (int)language);
            Debug.Log("ZAPISUJE JĘZYK: " + (int)language);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// An unknown name logs a warning and returns an empty string, which TranslatedText treats as
    /// no change.
    /// </summary>
    public string getString(string name)
    {
        if (!Strings.ContainsKey(name))
        {
            Debug.LogWarning("The specified string does not exist: " + name);
            return string.Empty;
        }
        return (string)Strings[name];
    }
}
