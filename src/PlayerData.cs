/*
 * Holds a serializable player record with default values. The parameterless constructor keeps
 * those defaults, while the other copies the name and character id from the configuration in
 * GameSettings and keeps the database it was given.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;


//=======================================================
//===================PLAYER DATA=========================
//=======================================================
[System.Serializable]
public class PlayerData  {

    //Player Properties
    public string PlayerName = "Robert";
    public string SelectedCharacterName = String.Empty;
    public int SelectedCharacterId = 0;
    public int NetworkPlayer = 0;
    public string PlayerIp = String.Empty;
    public string PlayerTeam = String.Empty;
    public int PlayerScore = 0;

    PlayerDatabase _playerDatabase;

    public PlayerData(){

    }

    public PlayerData(PlayerDatabase playerDatabase){
        _playerDatabase = playerDatabase;
        // GameSettings.Instance and its configuration must exist before this constructor runs.
        PlayerName = GameSettings.Instance.Configuration.PlayerData.PlayerName;
        SelectedCharacterId = GameSettings.Instance.Configuration.PlayerData.SelectedCharacterId;
        // The id indexes NpcBotNames directly, so id 2 reads the third name and an id past the end
        // throws.
        SelectedCharacterName = playerDatabase.NpcBotNames[SelectedCharacterId];
    }

}
