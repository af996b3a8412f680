using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton with the character names, the players in the match, the spawned bots and the local
/// player's team.
/// </summary>
public class PlayerDatabase : MonoBehaviour
{
    public static PlayerDatabase Instance;

    public List<string> NpcBotNames = new List<string>();
    public Dictionary<int, PlayerData> PlayerDictionary = new Dictionary<int, PlayerData>();
    public Dictionary<string, GameObject> BotDictionary = new Dictionary<string, GameObject>();
    public int BotDictionaryCount;

    public bool TeamSet;
    public string PlayerTeam;

    void Awake()
    {
        Instance = this;
    }
}
