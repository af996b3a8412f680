/*
 * Holds serializable engine limits for players, inventory, bots and bot intelligence, plus a
 * multilingual switch; the fields only carry defaults, so nothing checks a minimum against its
 * maximum.
 */
using UnityEngine;

using System.Xml.Serialization;

//=======================================================
//===================ENGINE DATA=========================
//=======================================================

[System.Serializable]
public class EngineData {

    //Player Setup Properties
    public int MaxNumOfPlayers = 2;
    public int MaxInventoryItemCount = 9;
    public int MaxInventoryItemWeight = 10;

    //NPC Setup Properties
    public int MaxNumOfBots = 8;
    public int MinNumOfBots = 1;
    public int MaxBotIntelligence = 10;
    public int MinBotIntelligence = 1;

    //Languages Setups
    public bool EnableMultilingualCaps = true;

}
