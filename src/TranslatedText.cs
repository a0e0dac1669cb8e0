/*
 * Sets a UI Text to the string named by textID in the current language, and sets it again on each
 * OnLanguageChange while the component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TranslatedText : MonoBehaviour
{
    [NonSerialized]
    Text textField;

    LanguageController languageController;

    public string textID;

    void OnEnable()
    {
        LanguageController.OnLanguageChange += ChangeText;
        ChangeText();
    }

    private void OnDisable()
    {
        LanguageController.OnLanguageChange -= ChangeText;
    }


    void Awake()
    {
        textField = GetComponent<Text>();
        languageController = FindObjectOfType<LanguageController>();
    }

    // Use this for initialization
    void Start()
    {
        ChangeText();
    }


    public void ChangeText()
    {
        // Both references are fetched on every call, so a LanguageController must be in the scene
        // whenever the text refreshes.
        textField = GetComponent<Text>();
        languageController = FindObjectOfType<LanguageController>();

        var newText = languageController.UpdateText(textID);
        // An empty result, as for a missing name, keeps the text already in the field.
        if (!newText.Equals(string.Empty))
        {
            textField.text = newText;
        }
    }
}
