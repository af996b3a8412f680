using UnityEngine;
using System.Collections.Generic;
using NorsaNex.LoadSaveAndSerialise;

/// <summary>
/// Singleton that loads the Configuration from StreamingAssets, keeps the current language and
/// tells every listener when it changes.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;

    public delegate void LanguageChangedEventHandler(string language, int id);
    public static event LanguageChangedEventHandler LanguageChangedEvent;

    public string ConfigFilePath = "Config.xml";
    public Configuration Configuration;

    int currentLanguage;

    /// <summary>
    /// Setting it stores the id in LocalData and raises LanguageChangedEvent.
    /// </summary>
    public int CurrentLanguage
    {
        get { return currentLanguage; }
        set
        {
            currentLanguage = value;
            Configuration.LocalData.CurrentLanguage = value;
            if (LanguageChangedEvent != null)
                LanguageChangedEvent(LanguageString, value);
        }
    }

    public string LanguageString
    {
        get { return InterfaceStrings.Instance.LanguageList[CurrentLanguage]; }
    }

    void Awake()
    {
        Instance = this;
        Configuration = LoadSaveSerialiseXml.LoadFileViaPath<Configuration>(Application.streamingAssetsPath + "/" + ConfigFilePath);
        currentLanguage = Configuration.LocalData.CurrentLanguage;
    }

    /// <summary>
    /// Runs after every Awake, so the screens subscribed there hear the language the game starts
    /// in.
    /// </summary>
    void Start()
    {
        CurrentLanguage = Configuration.LocalData.CurrentLanguage;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name that is not in the language list.
    /// </summary>
    public static int GetLanguageIDFromString(string language)
    {
        Dictionary<string, int> ids = new Dictionary<string, int>();
        for (int i = 0; i < InterfaceStrings.Instance.LanguageList.Count; i++)
            ids[InterfaceStrings.Instance.LanguageList[i]] = i;
        return ids[language];
    }

    public void SaveDataToConfigFile()
    {
        LoadSaveSerialiseXml.SaveFileViaPath<Configuration>(Configuration, Application.streamingAssetsPath + "/" + ConfigFilePath);
    }
}
