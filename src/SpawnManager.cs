/*
 * Places the local player and NPC bots at scene objects tagged SpawnRedTeam or SpawnBlueTeam, each
 * with a SpawnPoint whose Occupied flag marks points already used. Team spawns create the Player
 * prefab through Network.Instantiate in a group for each team and record the team in
 * PlayerDatabase; the random-location spawn and the bots use plain Instantiate, so they exist only
 * on this peer. A spawned player gets the configured name and an enabled AudioListener and becomes
 * GameManager.Player; bots get their control scripts disabled, NPC tags and a name from
 * PlayerDatabase.NpcBotNames not yet in use. Nothing here clears an Occupied flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the most recently awakened component.
    /// </summary>
    public static SpawnManager Instance;

    private PlayerDatabase playerDatabase;
    private GameManager gameManager;

    /// <summary>
    /// These arrays are refilled by tag search on each spawn call.
    /// </summary>
    private GameObject[] redSpawnPoints;
    private GameObject[] blueSpawnPoints;
    private GameObject[] npcBots;

    /// <summary>
    /// Network.Instantiate group for red team players; blue team players use group 1.
    /// </summary>
    private int redTeamGroup = 0;
    private int blueTeamGroup = 1;
    private int singleGroup = 2;
    public GameObject Player;
    /// <summary>
    /// Set by both network callbacks below; nothing here resets it.
    /// </summary>
    public bool justConnectedToServer = false;

    public enum SpawnType
    {
        Random,
        Team,
        Fixed,
    }

    public SpawnType SpawnMode;
    
	// Use this for initialization
	void Awake () 
    {
        Instance = this;	    
	}

    void Start()
    {
        gameManager = GameManager.Instance;
        playerDatabase = PlayerDatabase.Instance;
    }
	
	// Update is called once per frame
	void Update () 
    {
	}

    #region A player has connect to a server lets work out what to do
    /// <summary>
    /// Unity calls this on a client once it has connected to a server.
    /// </summary>
    void OnConnectedToServer()
    {
        justConnectedToServer = true;
        Debug.Log("New client player connection");
    }

    /// <summary>
    /// Unity calls this on the host once its server is running.
    /// </summary>
    void OnServerInitialized()
    {
        justConnectedToServer = true;
        Debug.Log("New server player connection");
    }
    #endregion

    #region Various Spawn Methods

    ///////////////////////////////RANDOM SPAWN (OFFLINE)////////////////////////////////////////////

    public void SpawnRandomTeamPlayer()
    {
    }

    /// <summary>
    /// Gathers the free red points, falls back to all red points if none is free, picks one at
    /// random, network-instantiates the player there, marks the point occupied and records the Red
    /// team.
    /// </summary>
    public void SpawnRedTeamPlayer()
    {
        print("Spawning Red Team Player");

        redSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnRedTeam");
        List<GameObject> spawnPoints = new List<GameObject>();

        for (int i = 0; i < redSpawnPoints.Length; i++)
        {
            if (redSpawnPoints[i].GetComponent<SpawnPoint>().Occupied == false)
            {
                spawnPoints.Add(redSpawnPoints[i]);
            }
        }

        // Picks among free points only; if none are free, any of the team's points will do.
        if (spawnPoints.Count == 0) spawnPoints.AddRange(redSpawnPoints);
        // The int overload of Random.Range excludes its maximum; with 3 candidates, pos is 0, 1 or
        // 2.
        int pos = Random.Range(0, spawnPoints.Count);

        GameObject go = spawnPoints[pos];

        // Network.Instantiate creates the player on every connected peer, in the red team group.
        GameObject player = (GameObject)Network.Instantiate(this.Player, go.transform.position, go.transform.rotation, redTeamGroup);
        // Marks the point on this peer only.
        spawnPoints[pos].GetComponent<SpawnPoint>().Occupied = true;

        playerDatabase.TeamSet = true;
        playerDatabase.PlayerTeam = "Red";

        player.name = GameSettings.Instance.Configuration.PlayerData.PlayerName;
        player.GetComponent<TP_Controller>().IsNpcBot = false;
        // Turns on audio listening for the player's own camera.
        player.GetComponentInChildren<Camera>().GetComponent<AudioListener>().enabled = true;

        gameManager.Player = player;
    }

    /// <summary>
    /// Works like SpawnRedTeamPlayer for blue points, team group and the Blue team, except that the
    /// object it spawns can change with the player name.
    /// </summary>
    public void SpawnBlueTeamPlayer()
    {
        print("Spawning Blue Team Player");

        blueSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnBlueTeam");

        List<GameObject> spawnPoints = new List<GameObject>();

        for (int i = 0; i < blueSpawnPoints.Length; i++)
        {
            if (blueSpawnPoints[i].GetComponent<SpawnPoint>().Occupied == false)
            {
                spawnPoints.Add(blueSpawnPoints[i]);
            }
        }

        if (spawnPoints.Count == 0) spawnPoints.AddRange(blueSpawnPoints);
        int pos = Random.Range(0, spawnPoints.Count);

        GameObject go = spawnPoints[pos];

        // For two particular player names the Player field is replaced by a scene object found by
        // name, and it keeps that object for every later spawn from this component.
        if(GameSettings.Instance.Configuration.PlayerData.PlayerName == "Kestrel")
        {
            GameObject AvaPlayer = GameObject.Find("Avatar100");
            Player = AvaPlayer;
        }


        if(GameSettings.Instance.Configuration.PlayerData.PlayerName == "Juniper")
        {
            GameObject AvaPlayer = GameObject.Find("Avatar200");
            Player = AvaPlayer;
        }

        print("instance.  no just player is "+Player);
        GameObject player = (GameObject)Network.Instantiate(this.Player, go.transform.position, go.transform.rotation, blueTeamGroup);
        spawnPoints[pos].GetComponent<SpawnPoint>().Occupied = true;

        playerDatabase.TeamSet = true;
        playerDatabase.PlayerTeam = "Blue";

        player.name = GameSettings.Instance.Configuration.PlayerData.PlayerName;
        player.GetComponent<TP_Controller>().IsNpcBot = false;
        player.GetComponentInChildren<Camera>().GetComponent<AudioListener>().enabled = true;

        gameManager.Player = player;
    }

    /// <summary>
    /// Picks at random among the free points of both teams, or among all of them when none is free,
    /// and creates the player with plain Instantiate, so it exists only on this peer and no team is
    /// recorded.
    /// </summary>
    public void SpawnRandomLocation()
    {
        print("Spawning Random Location");

        redSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnRedTeam");
        blueSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnBlueTeam");
        List<GameObject> spawnPoints = new List<GameObject>();

        for (int i = 0; i < redSpawnPoints.Length; i++)
        {
            if (redSpawnPoints[i].GetComponent<SpawnPoint>().Occupied == false)
            {
                spawnPoints.Add(redSpawnPoints[i]);
            }
        }

        for (int i = 0; i < blueSpawnPoints.Length; i++)
        {
            if (blueSpawnPoints[i].GetComponent<SpawnPoint>().Occupied == false)
            {
                spawnPoints.Add(blueSpawnPoints[i]);
            }
        }

        if (spawnPoints.Count == 0) { spawnPoints.AddRange(redSpawnPoints); spawnPoints.AddRange(blueSpawnPoints); }
        int pos = Random.Range(0, spawnPoints.Count);
        GameObject go = spawnPoints[pos];

        GameObject player = (GameObject)Instantiate(this.Player, go.transform.position, go.transform.rotation);
        spawnPoints[pos].GetComponent<SpawnPoint>().Occupied = true;

        player.name = GameSettings.Instance.Configuration.PlayerData.PlayerName;
        player.GetComponent<TP_Controller>().IsNpcBot = false;
        player.GetComponentInChildren<Camera>().GetComponent<AudioListener>().enabled = true;

        gameManager.Player = player;
    }

    /// <summary>
    /// Spawns up to NumberOfBots bots, one at a time, each at a random free point of either team.
    /// </summary>
    public void SpawnNpcBots()
    {
        print("Spawning Npc Bots");

        redSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnRedTeam");
        blueSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnBlueTeam");

        // The configured bot count is cast to int.
        int numberOfBots = (int)GameSettings.Instance.Configuration.GameData.NumberOfBots;

        int TotalSpawns = redSpawnPoints.Length + blueSpawnPoints.Length;

        // Example: 5 red and 4 blue points make 9; a request for 12 bots becomes 8.
        if (numberOfBots > TotalSpawns - 1)
        {
            numberOfBots = TotalSpawns - 1;
        }

        npcBots = new GameObject[numberOfBots];

        for (int b = 0; b < numberOfBots; b++)
        {

            // The free list is rebuilt for each bot, so points taken by earlier bots drop out;
            // there is no fallback to occupied points here. Example: with 9 points and the player
            // on one of them, the eighth bot gets the last free point.
            List<GameObject> spawnPoints = new List<GameObject>();

            for (int i = 0; i < redSpawnPoints.Length; i++)
            {
                if (redSpawnPoints[i].GetComponent<SpawnPoint>().Occupied == false)
                {
                    spawnPoints.Add(redSpawnPoints[i]);
                }
            }

            for (int i = 0; i < blueSpawnPoints.Length; i++)
            {
                if (blueSpawnPoints[i].GetComponent<SpawnPoint>().Occupied == false)
                {
                    spawnPoints.Add(blueSpawnPoints[i]);
                }
            }

            int pos = Random.Range(0, spawnPoints.Count);
            GameObject go = spawnPoints[pos];

            // Each bot is a local copy of the Player prefab; TP_Controller, TP_Motor and TP_Camera
            // are turned off on it.
            npcBots[b] = (GameObject)Instantiate(this.Player, go.transform.position, go.transform.rotation);
            spawnPoints[pos].GetComponent<SpawnPoint>().Occupied = true;

            npcBots[b].GetComponent<TP_Controller>().IsNpcBot = true;
            npcBots[b].GetComponent<TP_Controller>().enabled = false;
            npcBots[b].GetComponent<TP_Motor>().enabled = false;

            npcBots[b].GetComponentInChildren<Camera>().tag = "PlayerCamera";
            npcBots[b].GetComponentInChildren<Camera>().GetComponent<TP_Camera>().enabled = false;

            npcBots[b].tag = "NPC";

            //Assign name to bot!
            string correctName = string.Empty;

            // Draws random names until it finds one not yet a key in BotDictionary, then registers
            // the bot under it.
            while (correctName == string.Empty)
            {
                string name = playerDatabase.NpcBotNames[Random.Range(0, playerDatabase.NpcBotNames.Count)];
                if (!playerDatabase.BotDictionary.ContainsKey(name))
                {
                    correctName = name; 
                    playerDatabase.BotDictionary.Add(correctName, npcBots[b]);
                    npcBots[b].name = correctName;
                }
            }

            // Mirrors the dictionary's size after each bot is added.
            playerDatabase.BotDictionaryCount = playerDatabase.BotDictionary.Count;

        }
    }
#endregion
}
