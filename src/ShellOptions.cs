/*
 * Holds serializable switches for which shell items are offered: control, restart, options,
 * customise, language and difficulty entries, multiplayer mode, what a master server may change,
 * server and client selection, player customisation, a countdown start, audio on settings and the
 * first-run override. Each is a plain bool with a default.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

//=======================================================
//===================SHELL OPTIONS=======================
//=======================================================
[System.Serializable]
public class ShellOptions {

    //Game Shell Options
    public bool ShowControlSettings = false;
    public bool ShowRestartOnPause = false;
    public bool ShowOptionsOnPause = false;
    public bool ShowCustomiseSettings = true;
    public bool ShowLanguageSelect = true;

    public bool ShowDifficultySelect = true;
    public bool IsAMultiplayerGame = false;

    //Master Server Options
    public bool CanChangeGameLevel = true;
    public bool CanUpdateNpcBots = true;
    public bool CanChangeMatchSettings = true;

    //Multiplayer Server Options
    public bool ShowServerClientSelect = true;
    public bool ShowClientTypeSelect = true;

    //Player Options
    public bool CanCustomisePlayer = true;

    //Other
    public bool HasCountdownStart = true;
    public bool AudioOnSettingsScreen = false;
    public bool OverrideFirstRunCheck = true;
    
}
