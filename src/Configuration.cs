using UnityEngine;

//=======================================================
//===================CONFIGURATION=======================
//=======================================================

[System.Serializable]
public class Configuration {

    public LocalData LocalData = new LocalData();
    public PlayerData PlayerData = new PlayerData();
    public GameData GameData = new GameData();
    public EngineData EngineData = new EngineData();

}
