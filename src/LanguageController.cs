/*
 * Keeps the current language in a static property shared by every instance. It loads that
 * language's XML resource into a Lang and raises OnLanguageChange so TranslatedText components
 * refresh. The arrow handlers step through the Lang.Language values in order without wrapping.
 * SetLanguage only records the choice, and ChangeLanguage must follow it to load the file and
 * notify listeners, which is the order Awake, the arrow handlers and UpdateText use.
 */
using UnityEngine;


public class LanguageController : MonoBehaviour
{
    public delegate void newLanguageChange();
    public static event newLanguageChange OnLanguageChange;
    public static Lang.Language language { get; private set; }

    Lang lang;
    TextAsset textAsset;

    void Awake()
    {
        // With no saved choice, Awake loads nothing and the first UpdateText call builds the
        // strings instead.
        if (PlayerPrefs.HasKey("Language"))
        {
            language = (Lang.Language)PlayerPrefs.GetInt("Language");
            Debug.Log("USTAWIAM JĘZYK Z PREFERENCJI" + language);
            SetLanguage(language);
            ChangeLanguage();
        }
    }

    public void ChangeLanguageToNext()
    {
        // Italiano is the last value and English the first, so stepping stops at either end. For
        // example, Deutsch (5) goes to Italiano (6), and a further press does nothing.
        if (!language.Equals(Lang.Language.Italiano))
        {
            int nextLanguage = (int)language + 1;


            language = (Lang.Language)nextLanguage;
            SetLanguage((Lang.Language)nextLanguage);
            ChangeLanguage();
        }
    }

    public void ChangeLanguageToPrevious()
    {
        if(!language.Equals(Lang.Language.English))
        {
            int previousLanguage = (int)language - 1;

            language = (Lang.Language)previousLanguage;
            SetLanguage((Lang.Language)previousLanguage);
            ChangeLanguage();
        }
    }

    public static void SetLanguage(Lang.Language languageToChange)
    {
        DebugHelper.Log(" >>> zmiana języka na: " + languageToChange);
        language = languageToChange;
    }

    public void ChangeLanguage()
    {
        ChooseLanguageFile();
        // When the XML has a root, Lang's constructor also saves the language to PlayerPrefs, so
        // each change made here persists.
        lang = new Lang(language, textAsset.text);
        ChangeLangEvent();
    }

    /// <summary>
    /// Builds the strings lazily on first use. It uses the saved language when one exists, and
    /// otherwise the current static value, which is English until something sets it.
    /// </summary>
    public string UpdateText(string name)
    {
        if(lang == null)
        {
            if (PlayerPrefs.HasKey("Language"))
            {
                language = (Lang.Language)PlayerPrefs.GetInt("Language");
                SetLanguage(language);
                ChangeLanguage();
            }
            else
            {
                ChangeLanguage();
            }
        }
        return lang.getString(name);
    }

    private void ChooseSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                SetLanguage(Lang.Language.English);
                break;
            case SystemLanguage.Polish:
                SetLanguage(Lang.Language.Polski);
                break;
            // RUSSIAN
            case SystemLanguage.Russian:
                SetLanguage(Lang.Language.Русский);
                break;
            // ITALIAN
            case SystemLanguage.Italian:
                SetLanguage(Lang.Language.Italiano);
                break;
            // GERMAN
            case SystemLanguage.German:
                SetLanguage(Lang.Language.Deutsch);
                break;
            // FRENCH
            case SystemLanguage.French:
                SetLanguage(Lang.Language.Français);
                break;
            // SPANISH
            case SystemLanguage.Spanish:
                SetLanguage(Lang.Language.Español);
                break;
        }
    }

    private void ChooseLanguageFile()
    {
        // Each language maps to a TextAsset in a Resources folder named lang- plus a two-letter
        // code.
        switch (language)
        {
            case Lang.Language.English:
                textAsset = (TextAsset)Resources.Load("lang-en");
                break;
            case Lang.Language.Polski:
                textAsset = (TextAsset)Resources.Load("lang-pl");
                break;
            case Lang.Language.Русский:
                textAsset = (TextAsset)Resources.Load("lang-ru");
                break;
            case Lang.Language.Español:
                textAsset = (TextAsset)Resources.Load("lang-es");
                break;
            case Lang.Language.Français:
                textAsset = (TextAsset)Resources.Load("lang-fr");
                break;
            case Lang.Language.Deutsch:
                textAsset = (TextAsset)Resources.Load("lang-de");
                break;
            case Lang.Language.Italiano:
                textAsset = (TextAsset)Resources.Load("lang-it");
                break;
        }
    }

    public static void ChangeLangEvent()
    {
        // The null check skips raising the event when nothing is subscribed.
        if (OnLanguageChange != null)
        {
            OnLanguageChange();
        }
    }
}
