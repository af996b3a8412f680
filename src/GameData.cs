using UnityEngine;
using System;

//=======================================================
//===================GAME DATA===========================
//=======================================================

[System.Serializable]
public class GameData {

    //Match Settings
    public int CurrentDifficulty = 0;
    public int SelectedMatchType = 0;
    public bool LicenceToKill = false;
    public int SelectedWeapons = 0;
    public int SelectedLevel = 0;
    public bool SynchronizedStart = true;
    public bool ShowRadar = false;
    public bool AutoAim = false;

    //Bot Settings
    public bool UseBotsInMatch = false;
    public float NumberOfBots = 1;
    public float LevelOfBotIntelligence = 1;
    public bool PlayerBotOverride = false;

    //Server Settings
    public string HostServerName = String.Empty;
    public string ServerIp = String.Empty;
    public int ServerPort = 25000;

}
