using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton of the preload scene with the texts of the current language. Texts are
/// loaded in Awake because other objects read them from their own Awake. Each language's file in
/// Resources/Localization holds one "key=value" a line, with "\n" for a line break in the value.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    private const string languageKey = "language";

    public static LocalizationManager instance;

    public List<LanguageItem> languageList = new List<LanguageItem>
    {
        new LanguageItem { languageID = SystemLanguage.English },
        new LanguageItem { languageID = SystemLanguage.German }
    };

    public SystemLanguage currentLanguage { get; private set; }

    public event System.Action onLanguageChange;

    private Dictionary<string, string> texts;

    /// <summary>
    /// The saved language, else the system language; English when that one is not offered.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            SystemLanguage language = Utils.ParseEnum<SystemLanguage>(PlayerPrefs.GetString(languageKey, Application.systemLanguage.ToString()));
            LoadTexts(languageList.Exists(l => l.languageID == language) ? language : SystemLanguage.English);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A key with no text returns the key itself.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string value;
        return texts.TryGetValue(key, out value) ? value : key;
    }

    public void ChangeLanguage(SystemLanguage language)
    {
        PlayerPrefs.SetString(languageKey, language.ToString());
        PlayerPrefs.Save();
        LoadTexts(language);
        if (onLanguageChange != null)
        {
            onLanguageChange();
        }
    }

    private void LoadTexts(SystemLanguage language)
    {
        currentLanguage = language;
        texts = new Dictionary<string, string>();
        foreach (string line in Resources.Load<TextAsset>("Localization/" + language).text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }
}
