/*
 * Runs LAN play on Unity's legacy networking: a host starts a server and announces its name once a
 * second by UDP multicast, while a searching player listens on the same port and gathers each
 * announced name with its sender's IP into serverDictionary, from which ConnectAsClient can join.
 * Once connected, RPCs on this object's networkView count connected and ready players, hand the
 * host's match settings to each joiner as XML, and check player names on the server. The broadcast
 * coroutine and the server search both keep their socket in the shared udpClient and remoteEnd
 * fields. Unity calls the On... methods on network events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NorsaNex.LoadSaveAndSerialise;

public class NetworkManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the most recently awakened component, giving other scripts static access.
    /// </summary>
    public static NetworkManager Instance;

    private GameManager gameManager;
    private GameSettings gameSettings;

    /// <summary>
    /// The broadcast sends to this port and the search binds to it, so both sides rely on the same
    /// value.
    /// </summary>
    private int startupPort = 26600;
    /// <summary>
    /// Multicast group joined both by the broadcasting host and by the searching player.
    /// </summary>
    private IPAddress groupAddress = IPAddress.Parse("224.0.0.224");
    /// <summary>
    /// Shared socket field: the broadcast coroutine and the server search each create their own
    /// client and store it here.
    /// </summary>
    private UdpClient udpClient;
    /// <summary>
    /// During a search this is the local bind point (any address, startupPort); during a broadcast
    /// it is the destination (group address, startupPort).
    /// </summary>
    private IPEndPoint remoteEnd;

    /// <summary>
    /// True while StartBroadcast loops; clearing it ends the loop after the current one-second
    /// wait, and the coroutine then closes its socket.
    /// </summary>
    public bool broardcasting = false;
    /// <summary>
    /// Guards StartServerSearch and StopServerSearch, so a second start or a second stop in a row
    /// does nothing.
    /// </summary>
    public bool searchingForServer = false;
    public bool ServerStarted = false;
    /// <summary>
    /// Read by ServerLookup to decide whether to handle a finished receive and start another one.
    /// </summary>
    public bool listening;

    /// <summary>
    /// Raised by each SendPlayerConnected RPC, lowered on the server in OnPlayerDisconnected, and
    /// reset to zero when a server starts.
    /// </summary>
    public int NumPlayersConnected = 0;
    /// <summary>
    /// Raised by each SendServerPlayerReady RPC and reset to zero when a server starts; nothing
    /// here lowers it.
    /// </summary>
    public int NumPlayersReady = 0;

    //Server Properties
    public Dictionary<string, string> serverDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Holds the last settings received from the host in SendPlayerServerGameData.
    /// </summary>
    private GameData ServerGameSettings = new GameData();

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private void Start () 
    {
        // Read in Start, after Unity has run Awake on the scene's objects, so the other
        // singletons' Instance fields are already set.
        gameManager = GameManager.Instance;
        gameSettings = GameSettings.Instance;

        searchingForServer = false;
    }
	
	// Update is called once per frame
	private void Update ()
    {}

    #region SERVER CONNECT/DISCONNET METHODS

    /// <summary>
    /// Works as a toggle on the current peer type: a connected client or server disconnects and
    /// stops broadcasting; a disconnected player starts a server and begins announcing it, unless
    /// the shell is set to the client connection type.
    /// </summary>
    public void StartOrStopServer()
    {
        if (Network.peerType == NetworkPeerType.Client ||
            Network.peerType == NetworkPeerType.Server)
        {
            Network.Disconnect();
            // Clearing the flag lets the broadcast coroutine leave its loop and release its
            // socket.
            broardcasting = false;
        }
        else if (Network.peerType == NetworkPeerType.Disconnected)
        {
            // A player set up to connect as a client does not host.
            if (gameManager.ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Client)
            {
                return;
            }
            
            try
            {
                // Maximum connections and listen port come from the configuration; the final false
                // turns NAT punch-through off.
                Network.InitializeServer(
                    gameSettings.Configuration.EngineData.MaxNumOfPlayers,
                    gameSettings.Configuration.GameData.ServerPort,
                    false);
            }
            catch (System.Exception ex)
            {
                print("Error: " + ex.Message.ToString());
                // A failed start returns here, before any broadcast begins.
                return;
            }

            // Runs only once the server is up, so no announcement is made for a server that is
            // not running.
            this.InitialiseBroardcast();
        }
    }

    /// <summary>
    /// Clears the found servers, replaces any existing UDP client with one bound to startupPort on
    /// every interface, joins the multicast group and starts an async receive handled by
    /// ServerLookup.
    /// </summary>
    public void StartServerSearch()
    {
        if (!searchingForServer)
        {
            print("Initialising Server Search");

            searchingForServer = true;

            try
            {
                // A new dictionary rather than Clear, matching ServerLookup, which also replaces
                // the dictionary whole.
                serverDictionary = new Dictionary<string, string>();

                // A client left by a broadcast or an earlier search still holds a socket; closing
                // it frees the port for the new bind below.
                if (udpClient != null)
                {
                    try
                    {
                        udpClient.DropMulticastGroup(groupAddress);
                        udpClient.Close();
                        udpClient = null;
                    }
                    catch (System.Exception ex)
                    {
                        // A failure here is only printed, and the search goes on to create its new
                        // client.
                        print("Failed to remove udpClient: " + ex.Message.ToString());
                    }
                }

                if (remoteEnd != null)
                {
                    remoteEnd = null;
                }

                this.remoteEnd = new IPEndPoint(IPAddress.Any, startupPort);
                this.udpClient = new UdpClient(remoteEnd);
                udpClient.JoinMulticastGroup(groupAddress);
                // Set before BeginReceive so that the first callback is not discarded as stale.
                listening = true;
                // ServerLookup starts the next receive itself after each packet, so this one call
                // keeps the search running until listening is cleared.
                this.udpClient.BeginReceive(new System.AsyncCallback(ServerLookup), null);
                print("Server Search Started");
            }
            catch (System.Exception ex)
            {
                print("Failed to start server search: " + ex.Message.ToString());
                // A later search can try again, on a socket of its own.
                searchingForServer = false;
                if (udpClient != null) { udpClient.Close(); udpClient = null; }
            }
        }
    }

    /// <summary>
    /// Counterpart of StartServerSearch; it leaves serverDictionary as it is, so the servers found
    /// stay listed.
    /// </summary>
    public void StopServerSearch()
    {
        if (searchingForServer)
        {
            print("Stopping Server Search");

            // Cleared before the socket closes so that the callback stops before it touches the
            // closed client.
            listening = false;
            searchingForServer = false;

            try
            {
                if (udpClient != null)
                {
                    // Closing the socket completes the pending receive, which ServerLookup then
                    // ignores because listening is already false.
                    udpClient.DropMulticastGroup(groupAddress);
                    udpClient.Close();
                    udpClient = null;
                }

                remoteEnd = null;

                searchingForServer = false;

                print("Server search Stopped");
            }
            catch (System.Exception ex)
            {
                print("Failed to stop server search: " + ex.Message.ToString());
            }
        }
    }

    /// <summary>
    /// Network.Connect only begins the connection; success arrives later in OnConnectedToServer and
    /// failure in OnFailedToConnect. The search stops at once, before that outcome is known.
    /// </summary>
    public void ConnectAsClient(string serverIp, int serverPort)
    {
        try
        {
            Network.Connect(serverIp, serverPort);
            StopServerSearch();
        }
        catch (System.Exception ex)
        {
            Debug.Log("Client Connect: " + ex.Message.ToString());
        }
    }
    #endregion

    #region SERVER CALLBACKS (Server)
    /// <summary>
    /// Unity calls this on the host once InitializeServer succeeds. Counters restart at zero, and
    /// the AllBuffered RPC counts the host on itself and on every later joiner. Example: with a
    /// host and then clients A and B, A counts the host and itself (2), B counts the host, A and
    /// itself (3), and the RPCs from A and B raise the host and A to 3 as well.
    /// </summary>
    private void OnServerInitialized()
    {
        NumPlayersReady = 0;
        NumPlayersConnected = 0;
        ServerStarted = true;
        print("Server Started");

        networkView.RPC("SendPlayerConnected", RPCMode.AllBuffered, Network.player);
        print("Server Player ID: " + Network.player);
    }

    /// <summary>
    /// Sends the player back to the connection screen, unless the player is on the Settings screen.
    /// </summary>
    private void OnFailedToConnect()
    {
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen !=
                ShellPlayback.GameScreen.Settings) 
            {
                GameManager.Instance.ShellPlayback.CurrentGameScreen =
                    ShellPlayback.GameScreen.SetConnection;
            }
    }
    #endregion

    #region PLAYER CONNECTIONS (Server)

    /// <summary>
    /// Runs on the server for each joining player: it copies a set of the host's GameData fields
    /// into a new GameData and sends it to that player alone. The receiving
    /// SendPlayerServerGameData applies every field sent except the host name, IP and port.
    /// </summary>
    private void OnPlayerConnected(NetworkPlayer networkPlayer)
    {
        GameData gameData = new GameData();

        gameData.HostServerName = this.gameSettings.Configuration.GameData.HostServerName;
        gameData.ServerIp = this.gameSettings.Configuration.GameData.ServerIp;
        gameData.ServerPort = this.gameSettings.Configuration.GameData.ServerPort;
        gameData.NumberOfBots = GameSettings.Instance.Configuration.GameData.NumberOfBots;
        gameData.LevelOfBotIntelligence = GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence;
        gameData.UseBotsInMatch = GameSettings.Instance.Configuration.GameData.UseBotsInMatch;
        gameData.PlayerBotOverride = GameSettings.Instance.Configuration.GameData.PlayerBotOverride;
        gameData.SelectedLevel = GameSettings.Instance.Configuration.GameData.SelectedLevel;
        gameData.SelectedMatchType = GameSettings.Instance.Configuration.GameData.SelectedMatchType;
        gameData.SelectedWeapons = GameSettings.Instance.Configuration.GameData.SelectedWeapons;
        gameData.LicenceToKill = GameSettings.Instance.Configuration.GameData.LicenceToKill;
        gameData.SynchronizedStart = GameSettings.Instance.Configuration.GameData.SynchronizedStart;
        gameData.ShowRadar = GameSettings.Instance.Configuration.GameData.ShowRadar;
        gameData.AutoAim = GameSettings.Instance.Configuration.GameData.AutoAim;

        // RPC arguments here are limited to simple types, so the settings travel as one XML
        // string.
        string data = LoadSaveSerialiseXml.SerializeToString(gameData);

        // Addressing the RPC to networkPlayer sends it only to the joiner, without buffering.
        networkView.RPC("SendPlayerServerGameData", networkPlayer, data);
        print("Sent GameData to: " + networkPlayer.ToString());

        // The joiner counts itself in OnConnectedToServer, so the buffered message is its own and
        // RemoveRPCs drops it when it leaves.
    }

    /// <summary>
    /// Runs on the server when a player leaves; only the server's own count is lowered here.
    /// </summary>
    private void OnPlayerDisconnected(NetworkPlayer networkPlayer)
    {
        NumPlayersConnected--;

        // Removing the leaver's buffered RPCs, its SendPlayerConnected among them, keeps later
        // joiners from counting it; DestroyPlayerObjects removes the objects it
        // network-instantiated.
        Network.RemoveRPCs(networkPlayer);
        Network.DestroyPlayerObjects(networkPlayer);

        if (gameSettings.Configuration.LocalData.BroardcastServer)
        {
            // Example: with MaxNumOfPlayers 4, a drop from 4 to 3 restarts the broadcast;
            // InitialiseBroardcast ignores the call if a broadcast is still running.
            if (Instance.NumPlayersConnected < gameSettings.Configuration.EngineData.MaxNumOfPlayers)
            {
                InitialiseBroardcast();
            }
        }
    }
    #endregion

    #region CALLBACKS (Client)

    /// <summary>
    /// Called by unity when a new connection made
    /// </summary>
    private void OnConnectedToServer()
    { 
        print("I Have just connected to the server!");
        // The client's own announcement; every peer counts it, and the server buffers it for later
        // joiners.
        networkView.RPC("SendPlayerConnected", RPCMode.AllBuffered, Network.player);

        // Sent to the server only; the result of the check is printed there and not sent back.
        networkView.RPC("SendPlayerNameForCheck", RPCMode.Server, GameSettings.Instance.Configuration.PlayerData.PlayerName);

        //This is in place to prevent the settings page from changing if we connect to a server
        //while we are changing the settings
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen !=
            ShellPlayback.GameScreen.Settings) 
        {
            // The player goes to player customisation when the shell allows it, otherwise straight
            // to gameplay.
            if(gameManager.ShellOptions.CanCustomisePlayer)
            {
                GameManager.Instance.ShellPlayback.CurrentGameScreen =
                    ShellPlayback.GameScreen.CustomisePlayer;
            }
            else
            {
                GameManager.Instance.ShellPlayback.CurrentGameScreen =
                    ShellPlayback.GameScreen.GamePlay;
            }
        }
    }

    private void OnDisconnectedFromServer()
    {
        // The player counters are not reset here; OnServerInitialized resets them when a server
        // starts.
        ServerStarted = false;
     
        //This is in place to prevent the settings page from changing if we connect to a server
        //while we are changing the settings
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen !=
            ShellPlayback.GameScreen.Settings) 
        {
            //Reload the map but only if not on the settings page
            Application.LoadLevel(Application.loadedLevel);

            //Go back to main menu
            GameManager.Instance.ShellPlayback.CurrentGameScreen =
                ShellPlayback.GameScreen.Introduction;
        }

        print("Connection to server dropped");

        // Empties the found servers, so a new search has to fill the list again.
        serverDictionary.Clear();
    }

    #endregion

    #region RPC Methods

    /// <summary>
    /// Runs on the joining client: it decodes the host's XML and writes the match settings into the
    /// local configuration, replacing the player's own.
    /// </summary>
    [RPC] 
    private void SendPlayerServerGameData(string data)
    {
        print("GameSettings data recieved");

        ServerGameSettings = LoadSaveSerialiseXml.DeserializeFromString <GameData>(data);

        print("GameSettings data decoded");

        GameSettings.Instance.Configuration.GameData.LicenceToKill = ServerGameSettings.LicenceToKill;
        GameSettings.Instance.Configuration.GameData.SynchronizedStart = ServerGameSettings.SynchronizedStart;
        GameSettings.Instance.Configuration.GameData.SelectedLevel = ServerGameSettings.SelectedLevel;
        GameSettings.Instance.Configuration.GameData.SelectedWeapons = ServerGameSettings.SelectedWeapons;
        GameSettings.Instance.Configuration.GameData.SelectedMatchType = ServerGameSettings.SelectedMatchType;
        GameSettings.Instance.Configuration.GameData.ShowRadar = ServerGameSettings.ShowRadar;
        GameSettings.Instance.Configuration.GameData.UseBotsInMatch = ServerGameSettings.UseBotsInMatch;
        GameSettings.Instance.Configuration.GameData.AutoAim = ServerGameSettings.AutoAim;
        GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence = ServerGameSettings.LevelOfBotIntelligence;
        GameSettings.Instance.Configuration.GameData.NumberOfBots = ServerGameSettings.NumberOfBots;
        GameSettings.Instance.Configuration.GameData.PlayerBotOverride = ServerGameSettings.PlayerBotOverride;

        print("matchSettings updated to match server");
    }

    /// <summary>
    /// Counts each ready message; a player whose message arrives twice is counted twice.
    /// </summary>
    [RPC] 
    private void SendServerPlayerReady(NetworkPlayer networkPlayer)
    {
        print("Player ready recieved: " + networkPlayer.ToString());
        NumPlayersReady++;
    }

    /// <summary>
    /// Each call adds one, whoever sent it; OnServerInitialized and OnConnectedToServer send it
    /// with AllBuffered.
    /// </summary>
    [RPC]
    private void SendPlayerConnected(NetworkPlayer networkPlayer)
    {
        print("Player connected recieved: " + networkPlayer.ToString());
        NumPlayersConnected++;
    }

    /// <summary>
    /// Moves the receiving peer straight to the Countdown screen.
    /// </summary>
    [RPC]
    private void SendSynchronizedGameStart()
    {
        GameManager.Instance.ShellPlayback.CurrentGameScreen =
        ShellPlayback.GameScreen.Countdown;
    }

    /// <summary>
    /// Scans the known players and compares names with ==, an exact, case-sensitive match; nothing
    /// is returned to the sender.
    /// </summary>
    [RPC] //Only sent to server players 
    private void SendPlayerNameForCheck(string name)
    {
        // Logs "Name Taken!" once a known player has the name, else "Name ok!" once.
        foreach (KeyValuePair<int, PlayerData>
        nextPair in (PlayerDatabase.Instance.PlayerDictionary))
        {
                if (nextPair.Value.PlayerName == name)
                {
                    print("Name Taken!");
                    return;
                }
        }
        print("Name ok!");
    }
    #endregion

    #region SERVER BROADCAST METHODS

    /// <summary>
    /// Starts the broadcast coroutine only when the configuration allows broadcasting and no
    /// broadcast is running.
    /// </summary>
    private void InitialiseBroardcast()
    {
        try
        {
            if (gameSettings.Configuration.LocalData.BroardcastServer)
            {
                if (!broardcasting)
                {
                    StartCoroutine("StartBroadcast");
                }
            }
        }
        catch (System.Exception ex)
        {
            print("Error: " + ex.Message.ToString());
        }
    }

    /// <summary>
    /// Creates a UDP client for sending only and, once a second, sends the host name as UTF-8 to
    /// the group address on startupPort. It stops when broardcasting is cleared or when
    /// Network.connections reaches MaxNumOfPlayers - 1; for example, with 4 players it stops after
    /// 3 clients join, the host being the fourth. It then leaves the group and closes the socket.
    /// </summary>
    private IEnumerator StartBroadcast() 
    {
        print("Starting Broardcast");

        broardcasting = true;
        this.udpClient = new UdpClient();
        udpClient.JoinMulticastGroup(groupAddress);
        remoteEnd = new IPEndPoint(groupAddress, startupPort);
        
        while (broardcasting)
        {
            // The name is read again on every pass, so a renamed host sends its new name in the
            // next beacon.
            byte[] buffer = Encoding.UTF8.GetBytes(gameSettings.Configuration.GameData.HostServerName);
            udpClient.Send(buffer, buffer.Length, remoteEnd);
            yield return new WaitForSeconds(1f);

            Debug.Log("sent message: " + gameSettings.Configuration.GameData.HostServerName.ToString());

            if (Network.connections.Length == gameSettings.Configuration.EngineData.MaxNumOfPlayers - 1)
            {
                broardcasting = false;
                Debug.Log("Player connected ending broardcast");
            }
        }

        udpClient.DropMulticastGroup(groupAddress);
        udpClient.Close();
        udpClient = null;

        StopCoroutine("StartBroadcast");

        print("Broardcast Stopped");
    }
    #endregion

    #region Client Server Finding Methods
    // This is the callback for servers beacons
    private void ServerLookup(System.IAsyncResult result) 
    {
        // StopServerSearch closes the socket, which completes the pending receive: stop here. The
        // socket and the sender are held here, as the search can close and drop them meanwhile.
        UdpClient client = udpClient;
        // A receive that finishes after the search stopped is ignored here.
        if (!this.listening || client == null) return;

        try
        {
            // Get the data
            IPEndPoint sender = null;
            // EndReceive fills sender with the packet's source; that address is what a player
            // later passes to ConnectAsClient.
            byte[] receiveBytes = client.EndReceive(result, ref sender);
            string ip = sender.Address.ToString();

            // Convert data to string
            string data = Encoding.UTF8.GetString(receiveBytes);
            print(data);

            // Update the list: a new list replaces it, so the GUI never reads one half-written.
            if (!serverDictionary.ContainsKey(data))
            {
                Dictionary<string, string> servers = new Dictionary<string, string>(serverDictionary);
                servers.Add(data, ip);
                serverDictionary = servers;
            }

            // Restart listening for udp data packages if searching has not ceased
            if (this.listening)
            {
                // Starts the next receive on the same client, which keeps the chain going.
                client.BeginReceive(new System.AsyncCallback(ServerLookup), null);
            }
        }
        catch (System.Exception ex)
        {
            // A search stopped meanwhile has closed the socket; any other failure is printed.
            if (this.listening) print("Server search receive failed: " + ex.Message);
        }
    }
    #endregion

}
