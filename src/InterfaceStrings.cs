using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorsaNex.LoadSaveAndSerialise;

/// <summary>
/// Singleton holding the interface text of every language, loaded from
/// StreamingAssets/InterfaceStrings.xml. LanguageList names each language's data folder, and
/// GUILanguages holds that language's strings at the same index.
/// </summary>
public class InterfaceStrings : MonoBehaviour
{
    public static InterfaceStrings Instance;

    public string FilePath = "InterfaceStrings.xml";
    public List<string> LanguageList;
    public List<GUILanguage> GUILanguages;

    void Awake()
    {
        Instance = this;
        InterfaceStringsFile file = LoadSaveSerialiseXml.LoadFileViaPath<InterfaceStringsFile>(Application.streamingAssetsPath + "/" + FilePath);
        LanguageList = file.LanguageList;
        GUILanguages = file.GUILanguages;
    }
}

[XmlRoot("InterfaceStrings")]
public class InterfaceStringsFile
{
    public List<string> LanguageList;
    public List<GUILanguage> GUILanguages;
}

[System.Serializable]
public class GUILanguage
{
    public string GameTitle;
    public TitleStrings TitleStrings = new TitleStrings();
    public ButtonStrings ButtonStrings = new ButtonStrings();
    public MiscStrings MiscStrings = new MiscStrings();
}

[System.Serializable]
public class TitleStrings
{
    public string AutoAimTitle;
    public string BotIntelligenceTitle;
    public string CheckForUpdatesTitle;
    public string ClientConnetionTypeTitle;
    public string ConnectedPlayersTitle;
    public string EnterPlayerInstructionTitle;
    public string EnterPortInstructionTitle;
    public string EnterServerInstructionTitle;
    public string InformationSubSettingsTitle;
    public string InputHostServerIpTitle;
    public string InputHostServerNameTitle;
    public string InputHostServerPortTitle;
    public string LevelSelectionTitle;
    public string LicenceToKillTitle;
    public string MainMenuTitle;
    public string MatchSubSettingsTitle;
    public string MatchTypeTitle;
    public string MultiplayerInstructionsTitle;
    public string MultiplayerSubSettingsTitle;
    public string NumberOfBotsTitle;
    public string PauseMenuTitle;
    public string PlayerBotOverrideTitle;
    public string PubliclyBroardcastTitle;
    public string ResetToDefaultsTitle;
    public string ServerDetailsTitle;
    public string SettingAudioTitle;
    public string SettingInstructionsTitle;
    public string SettingsMenuTitle;
    public string SettingsScreenTitle;
    public string SetupServerTitle;
    public string ShowRadarTitle;
    public string SynchronizedStartTitle;
    public string UseBotsTitle;
    public string ViewControlsTitle;
    public string WeaponSelectionTitle;
}

/// <summary>
/// ConnectingTitle and ConnectToHostServerTitle are read from here, as the shell reads them.
/// </summary>
[System.Serializable]
public class ButtonStrings
{
    public string AboutSubSettingButton;
    public string AttemptingConnectionButton;
    public string AudioSubSettingButton;
    public string AutomaticConnectionButton;
    public string BackButton;
    public string BotsSubSettingButton;
    public string CancelButton;
    public string ClientSubSettingButton;
    public string ConnectButton;
    public string ConnectToHostServerTitle;
    public string ConnectToServerButton;
    public string ConnectingTitle;
    public string ContinueButton;
    public string ControlSubSettingButton;
    public string DisconnectButton;
    public string ExitGameButton;
    public string GameSettingButton;
    public string HelpSubSettingButton;
    public string HostSubSettingButton;
    public string InformationButton;
    public string LanguageButton;
    public string LevelSubSettingButton;
    public string ManualConnectionButton;
    public string MatchSubSettingButton;
    public string MenuButton;
    public string MiscSubSettingButton;
    public string MultiPlayerButton;
    public string MultiplayerButton;
    public string NoButton;
    public string OffButton;
    public string OnButton;
    public string OptionsButton;
    public string QuitButton;
    public string ResetSettingsButton;
    public string RestartButton;
    public string SettingsButton;
    public string SetupServerButton;
    public string SinglePlayerButton;
    public string StartServerButton;
    public string StopServerButton;
    public string UpdateSubSettingsButton;
    public string YesButton;
}

[System.Serializable]
public class MiscStrings
{
    public string Map;
    public List<string> DifficultyList;
    public List<string> MatchTypeList;
    public List<string> WeaponTypeList;
    public List<string> SelectedLevelList;
}
