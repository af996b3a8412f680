/*
 * Runs the game's front-end shell as a singleton MonoBehaviour. The current screen lives in
 * ShellPlayback.CurrentGameScreen: Update reads it each frame to handle the Pause key, cursor
 * lock, time scale and starting play, and OnGUI draws whichever screen it names with
 * immediate-mode GUI. Screens change only by assigning that value, so the new screen takes effect
 * on the next Update or GUI pass. Start caches the other managers' Instance fields and subscribes
 * to static events, which OnDestroy removes again. Choices made on the settings and connection
 * screens are written into GameSettings.Instance.Configuration, and many are also mirrored to
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this without checking for an existing instance, so if several GameManagers
    /// exist, the one whose Awake runs last is the one other code reaches.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// GameStartedEvent uses this signature and takes no arguments. PlayerInstantiatedEvent,
    /// declared on the next line, passes the player object that was just assigned.
    /// </summary>
    public delegate void GameStartedEventHandler();
	public delegate void PlayerInstantiatedEventHandler(GameObject player);
	
    /// <summary>
    /// These references are filled in Start from each manager's static Instance. They are therefore
    /// null during Awake and for anything that runs before this object's Start. playerDatabase
    /// instead comes from a component on this same GameObject.
    /// </summary>
    NetworkManager networkManager;
    InterfaceStrings interfaceStrings;
    GameSettings gameSettings;
    SpawnManager spawnManager;
    TaskManager taskManager;
    PlayerDatabase playerDatabase;
    /// <summary>
    /// ShellOptions holds the feature flags that decide which buttons, spacers and screens appear
    /// throughout OnGUI and ShowPauseMenu. Start replaces it with a new default instance when it is
    /// null.
    /// </summary>
    public ShellOptions ShellOptions;
    public ShellPlayback ShellPlayback;
    public ShellInterface ShellInterface;
    /// <summary>
    /// basicWindowRect is rebuilt on every OnGUI pass to centre a 300 by 245 window. For example,
    /// on a 1280 by 720 screen the left edge is 640 - 150 = 490 and the top is 360 - 122 = 238,
    /// because 245 / 2 is 122 in integer division.
    /// </summary>
    Rect basicWindowRect;
    int basicWindowWidth = 300;
    int basicWindowHeight = 245;
    int basicLeftIndent;
    int basicTopIndent;
    /// <summary>
    /// Both button heights are 40, so every button sized with bigButtonHeight or smallButtonHeight
    /// comes out at the same height.
    /// </summary>
    int bigButtonHeight = 40;
    int smallButtonHeight = 40;
    /// <summary>
    /// These four flags choose which panel of the Set Connection screen is drawn. setUpAServer
    /// shows the host form and connectToAServer starts the client path, where manualConnection or
    /// autoConnection picks the form. With both top flags false, the server/client chooser shows
    /// instead. The flags persist across frames until a Cancel or connect button clears them.
    /// </summary>
    public bool setUpAServer = false;
    public bool connectToAServer = false;
    public bool autoConnection = false;
    public bool manualConnection = false;

    /// <summary>
    /// Start instantiates both avatar prefabs. The Continue button on the Customise Player screen
    /// later finds the clones by their scene names, not through these fields.
    /// </summary>
    private  GameObject Avatar100go;
	private GameObject Avatar200go;
    /// <summary>
    /// These are the character portraits drawn on the Customise Player screen. Resources.Load
    /// returns null for a missing name, and the as-cast also gives null when the asset is not a
    /// Texture2D.
    /// </summary>
    private Texture2D GraceCap;
    private Texture2D ZeyaCap;

    /// <summary>
    /// These are the labels for the Back, Continue and Switch Character buttons, set on each
    /// Customise Player pass from the language index. A language index outside 0 to 2 matches no
    /// case in that switch, so the labels keep whatever they held before.
    /// </summary>
    private String backbut;
    private String forbut;
    private String switchbut;

    /// <summary>
    /// Both server-list scroll views use this position: the one on the Set Connection screen and
    /// the one on the Automatic client settings panel. Scrolling one carries over to the other.
    /// </summary>
    Vector2 clientScrollPosition = Vector2.zero;
    Vector2 scrollPosition;

    /// <summary>
    /// Rebuilt at the top of every OnGUI pass from the current screen size, so it follows window
    /// resizes.
    /// </summary>
    Rect fullScreenRect;

    /// <summary>
    /// CountdownPeriod is the countdown length in seconds. SecondsLeft is set to it in Start and
    /// counts down in Update while the Countdown screen shows. The countdown block in OnGUI sets it
    /// back to CountdownPeriod when it reaches zero.
    /// </summary>
    public float CountdownPeriod = 5.0f;
    float SecondsLeft;

    /// <summary>
    /// gameStarted stops Update from spawning again once play has begun. SpawnPlayerAndStartGame
    /// and the single-player branch of Start Server write the field directly, which does not raise
    /// GameStartedEvent. The countdown end uses the property, so it does raise the event.
    /// </summary>
    bool gameStarted;
    public static event GameStartedEventHandler GameStartedEvent;
    public bool GameStarted
    {
        get { return gameStarted; }
        set
        {
            gameStarted = value;
            // The event is raised only when the value set is true. Setting false is silent, and
            // setting true again raises the event a second time.
            if(GameStartedEvent != null && gameStarted)
                GameStartedEvent();
        }
    }
	
	/// <summary>
	/// PlayerInstantiatedEvent is raised on every assignment through Player, including null. The
	/// handler in this class then sets the TP_Controller mode on the object it is given.
	/// </summary>
	GameObject player;
    public static event PlayerInstantiatedEventHandler PlayerInstantiatedEvent;
	public GameObject Player 
	{ 
		get 
		{ 
			return player; 
		} 
		set 
		{ 
			player = value; 
			// When the value is null, the handler's GetComponent call throws, and its own catch
			// prints the error.
			if(PlayerInstantiatedEvent != null)
				PlayerInstantiatedEvent(player);
		} 
	}

    public int PlayerAccessLevel;
    /// <summary>
    /// The one Interaction that currently holds the active slot. Interaction_InteractionActiveEvent
    /// sets and clears it.
    /// </summary>
    public Interaction CurrentActiveInteraction;
    public bool CurrentActiveInteractionState;

    /// <summary>
    /// Awake runs before any Start, so other scripts reading the screen state in their own Start
    /// see Introduction, the About sub-screen and the Manual client connection. Start may then
    /// replace all three.
    /// </summary>
    void Awake()
    {
        Instance = this;
        ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
        ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.About;
        ShellPlayback.CurrentClientConnection = ShellPlayback.ClientConnection.Manual;
        // The chained assignment first sets sit to false and then stores that result in handshake,
        // so both flags start false.
        BespokeUpdate.handshake = BespokeUpdate.sit = false;
    }

    void Start()
    {
        // With OverrideFirstRunCheck set, every launch is treated as a first run, because the flag
        // is forced true before the check below reads it.
        if (ShellOptions.OverrideFirstRunCheck)
            GameSettings.Instance.Configuration.LocalData.FirstRunCheck = true;

            // On a first run, the FirstRun screen replaces the Introduction that Awake chose. The
            // flag is then cleared and the configuration is saved, so later launches skip this
            // branch.
            if (GameSettings.Instance.Configuration.LocalData.FirstRunCheck == true)
            {
            
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.FirstRun;
                // The flag is cleared before the save, so the file on disk records that the first
                // run has happened. If the save fails, only this session knows, and the next
                // launch shows FirstRun again.
                GameSettings.Instance.Configuration.LocalData.FirstRunCheck = false;
                try
                {
                    // The config file sits under StreamingAssets. For example, a ConfigFilePath of
                    // "config.xml" gives streamingAssetsPath + "/config.xml".
                    string filepath = Application.streamingAssetsPath + "/" + GameSettings.Instance.ConfigFilePath;
                    // Any exception from serialising or writing the file is caught and printed, so
                    // a failed save does not stop Start. The FirstRun screen has already been
                    // chosen either way.
                    NorsaNex.LoadSaveAndSerialise.LoadSaveSerialiseXml.SaveFileViaPath<Configuration>(GameSettings.Instance.Configuration, filepath);
                }  
                catch (Exception e) { print("Failed to save config: " + e.Message.ToString()); }
            }
       
   

        // A null ShellOptions gets a fresh default instance here. All later flag reads in Update,
        // OnGUI and the helpers depend on this being non-null.
        if (ShellOptions == null)
            ShellOptions = new ShellOptions();

        // These singletons are cached only once, so their Awake must have set Instance before this
        // Start runs. Otherwise the cached field stays null for the rest of the session.
        interfaceStrings = InterfaceStrings.Instance;
        networkManager = NetworkManager.Instance;
        gameSettings = GameSettings.Instance;
        spawnManager = SpawnManager.Instance;
        taskManager = TaskManager.Instance;
        // GetComponent returns null when no PlayerDatabase sits on this GameObject. The next line
        // passes that value straight into PlayerData.
        playerDatabase = GetComponent<PlayerDatabase>();

        // This replaces whatever PlayerData the loaded configuration held. The first-run save
        // above ran before this line, so the saved file contains the earlier PlayerData.
        GameSettings.Instance.Configuration.PlayerData = new PlayerData(playerDatabase);

        // Every scene load starts in single player. Only the Multiplayer button on the Settings
        // screen switches the game type, and nothing in this class switches it back except this
        // line after a reload.
        ShellPlayback.CurrentGameType = ShellPlayback.GameType.SinglePlayer;
        // The stored ints are cast straight to the ShellPlayback enums. An int with no matching
        // enum member still casts without error and simply matches none of the later comparisons.
        ShellPlayback.CurrentConnectionType = (ShellPlayback.ConnectionType)gameSettings.Configuration.LocalData.ConnectionType;
        ShellPlayback.CurrentClientConnection = (ShellPlayback.ClientConnection)gameSettings.Configuration.LocalData.CurrentClientConnection;
        SecondsLeft = CountdownPeriod;

        // These are static events, so they outlive this object when the scene reloads. Each
        // subscription here has a matching removal in OnDestroy; adding a handler here needs its
        // removal there too.
        GameStartedEvent += GameManager_GameStartedEvent;
		PlayerInstantiatedEvent += GameManager_PlayerInstantiatedEvent;
		SceneManager.GameEndedEvent += GameManager_GameEndedEvent;
		SceneManager.GameFeedbackEvent += GameManager_GameFeedbackEvent;
		Interaction.InteractionActiveEvent += Interaction_InteractionActiveEvent;

        // Unity names each clone with a "(Clone)" suffix. The Continue button relies on the names
        // "Avatar100(Clone)" and "Avatar200(Clone)" to find these objects. Instantiate throws when
        // Resources.Load finds nothing under the name.
        Avatar100go = Instantiate(Resources.Load("Avatar100")) as GameObject;
        Avatar200go = Instantiate(Resources.Load("Avatar200")) as GameObject;
        GraceCap = Resources.Load ("GraceCap", typeof(Texture2D)) as Texture2D;
        ZeyaCap = Resources.Load ("ZeyaCap", typeof(Texture2D)) as Texture2D;

    }

    /// <summary>
    /// Removes every handler that Start added. The static events therefore hold no reference to
    /// this object once the scene reload on Quit or game end destroys it.
    /// </summary>
    void OnDestroy()
    {
        GameStartedEvent -= GameManager_GameStartedEvent;
        PlayerInstantiatedEvent -= GameManager_PlayerInstantiatedEvent;
        SceneManager.GameEndedEvent -= GameManager_GameEndedEvent;
        SceneManager.GameFeedbackEvent -= GameManager_GameFeedbackEvent;
        Interaction.InteractionActiveEvent -= Interaction_InteractionActiveEvent;
    }

    /// <summary>
    /// Keeps a single active interaction: the first one to report takes the slot, and reports from
    /// others are ignored while it is held. Trace: A reports true, so A holds the slot; B reports
    /// true and is ignored; A reports false and the slot becomes null. If B then reports false, it
    /// takes the empty slot and releases it again at once.
    /// </summary>
    void Interaction_InteractionActiveEvent (bool state, Interaction interaction)
	{
		print("Interaction Active Event: " + interaction.gameObject.name + " : " + state);
		if(CurrentActiveInteraction == null)
		{
			CurrentActiveInteraction = interaction;
		}
		else if(CurrentActiveInteraction != interaction)
		{
			return;
		}
		// A false state clears the slot only here, which can be reached only when the reporting
		// interaction holds it.
		if(!state)
		{
			CurrentActiveInteraction = null;
		}
	}

    /// <summary>
    /// Per-frame shell logic. It runs the Pause key, ticks the countdown, locks the cursor during
    /// play, stops the player outside play, starts the game on entering GamePlay and pauses time on
    /// the overlay screens.
    /// </summary>
    void Update()
    {
        // "Pause" is an Input Manager button name. ShowPauseMenu decides which screen the key
        // leads to from the current one.
        if (Input.GetButtonDown("Pause"))
            ShowPauseMenu();

        // The countdown only advances while the Countdown screen is current. Without
        // HasCountdownStart, SecondsLeft is forced to zero, so the next countdown GUI pass moves
        // straight to GamePlay and spawns.
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Countdown)
        {
            if (ShellOptions.HasCountdownStart)
                SecondsLeft -= Time.deltaTime;
            else
                SecondsLeft = 0.0f;
        }

        // The cursor is locked on every GamePlay frame and released on any other screen, including
        // Pause and QuickLinks.
        if (ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay)
            Screen.lockCursor = false;
        else
            Screen.lockCursor = true;

        // Outside GamePlay, the player's motor speed and strafe are forced to zero on every frame,
        // so the character stops while a menu is open. Player must then carry a TP_Motor, because
        // GetComponent is called on it directly.
        if (ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay && Player != null)
        {
            Player.GetComponent<TP_Motor>().OverrideSpeed(0.0f);
            Player.GetComponent<TP_Motor>().OverrideStrafe(0.0f);
        }

		// Any path that sets GamePlay without setting gameStarted gets its spawn here. Paths that
		// spawn for themselves set gameStarted first, so returning from QuickLinks or Pause does
		// not spawn a second time.
		if(ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay && !gameStarted)
			SpawnPlayerAndStartGame();

        // Time stops on Pause, Accident and GameOptions. On every other screen the scale is put
        // back to 1, which also undoes, on the next such frame, any other time scale set
        // elsewhere.
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Pause ||
            ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Accident ||
            ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GameOptions)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            if(Time.timeScale != 1.0f)
                Time.timeScale = 1.0f;
        }
    }
	
	/// <summary>
	/// Public entry that starts play from a random spawn point. Update calls it when GamePlay is
	/// entered before the game has started.
	/// </summary>
	public void SpawnPlayerAndStartGame()
	{
        // The field is set before spawning so later frames skip Update's spawn check. Writing the
        // field rather than the GameStarted property means GameStartedEvent is not raised.
        gameStarted = true;

        spawnManager.SpawnRandomLocation();
        
		ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
	}

    /// <summary>
    /// Pause key handler. It maps the current screen to the one the key leads to; screens not named
    /// in the switch return to ShellPlayback.PreviousScreen.
    /// </summary>
    void ShowPauseMenu()
    {
        // The running activity's Activated flag is toggled before the switch, except on the screens
        // that ignore the button. Entering QuickLinks then forces it false again, so opening
        // QuickLinks always leaves the activity deactivated.
        if (TaskManager.Instance.PerformingActivity != null && ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Conversation &&
            ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Reading && ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Accident)
            TaskManager.Instance.PerformingActivity.Activated = !TaskManager.Instance.PerformingActivity.Activated;

        switch (ShellPlayback.CurrentGameScreen)
        {
            case ShellPlayback.GameScreen.Conversation:
            case ShellPlayback.GameScreen.Reading:
            case ShellPlayback.GameScreen.Accident:
                // The Pause button is ignored during a conversation, while reading and on the
                // accident screen, and the activity is left as it is.
                return;

            // QuickLinks and GamePlay lead to each other, so the Pause key flips between play and
            // the quick links during a game.
            case ShellPlayback.GameScreen.QuickLinks:
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
                break;

            case ShellPlayback.GameScreen.GamePlay:
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.QuickLinks;
                if (TaskManager.Instance.PerformingActivity != null)
                    TaskManager.Instance.PerformingActivity.Activated = false;
                break;

            // On the Introduction screen the key quits, but only in a standalone build. In the
            // editor or a web player the label style is reset and the screen stays the same.
            case ShellPlayback.GameScreen.Introduction:
                GUI.skin.label.alignment = TextAnchor.MiddleLeft;
                GUI.skin.label.wordWrap = true;
                if (!Application.isEditor && !Application.isWebPlayer)
                    Application.Quit();
                break;

            case ShellPlayback.GameScreen.Pause:
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
                break;

            // From Customise Player the key returns to Introduction, while that screen's own Back
            // button goes to FirstRun.
            case ShellPlayback.GameScreen.CustomisePlayer:
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
                break;

            // A running LAN search is stopped before leaving, so it does not keep filling the
            // server list in the background.
            case ShellPlayback.GameScreen.SetConnection:
                if (networkManager.searchingForServer) { networkManager.StopServerSearch(); }
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
                break;

            // Waiting leads to Pause, not to GamePlay, because the game has not started yet on
            // that screen.
            case ShellPlayback.GameScreen.Waiting:
                ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Pause;
                break;

            // Any other screen, such as Settings, Connecting or Countdown, goes back to whatever
            // ShellPlayback.PreviousScreen holds.
            default:
                ShellPlayback.CurrentGameScreen = ShellPlayback.PreviousScreen;
                break;
        }

        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.QuickLinks)
            if (TaskManager.Instance.PerformingActivity != null)
                TaskManager.Instance.PerformingActivity.Activated = false;

        print("Screen set from: " + ShellPlayback.PreviousScreen + " to: " + ShellPlayback.CurrentGameScreen);
    }

    /// <summary>
    /// Unity calls OnGUI several times per frame, once per GUI event such as layout and repaint.
    /// Each screen block here therefore runs more than once per frame, and its non-button code,
    /// like the countdown switch and the player-dictionary reset, repeats on each call. Buttons
    /// only report a click on the matching input event.
    /// </summary>
    void OnGUI()
    {
        // The label style is set before and after the skin swap. Assigning GUI.skin replaces the
        // active styles, so only the second pair applies to the custom skin. Both pairs change the
        // skin object itself, not a copy.
        GUI.skin.label.alignment = TextAnchor.MiddleLeft;
        GUI.skin.label.wordWrap = true;

        if(ShellInterface.GameShellSkin != null)
            GUI.skin = ShellInterface.GameShellSkin;

        GUI.skin.label.alignment = TextAnchor.MiddleLeft;
        GUI.skin.label.wordWrap = true;

        // The window geometry is recomputed on every pass, so the centred windows follow
        // resolution changes without further code.
        fullScreenRect = new Rect(0, 0, Screen.width, Screen.height);
        int basicHeight = basicWindowHeight;
        basicLeftIndent = (Screen.width / 2) - (basicWindowWidth / 2);
        basicTopIndent = (Screen.height / 2) - (basicHeight / 2);
        basicWindowRect = new Rect(basicLeftIndent, basicTopIndent, basicWindowWidth, basicWindowHeight);

        // The Pause screen draws a full-screen box behind a centred menu and returns early, so no
        // other screen block in OnGUI draws while it is shown.
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Pause)
        {
            Rect gameDetailsRect = new Rect(0, 0, Screen.width, Screen.height);
            GUILayout.BeginArea(gameDetailsRect, string.Empty, GUI.skin.box);
            // Server details appear only when the game is multiplayer and this peer is the server.
            // Clients and single-player games see an empty backdrop.
            if (ShellOptions.IsAMultiplayerGame && Network.peerType == NetworkPeerType.Server)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.ServerDetailsTitle);
                GUILayout.Space(5.0f);
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.ConnectedPlayersTitle + ": " + NetworkManager.Instance.NumPlayersConnected);
            }
            GUILayout.EndArea();

            // The menu shrinks by 55 pixels for each hidden optional button. With both Restart and
            // Options hidden, the height is 245 - 110 = 135, and the top is the screen centre
            // minus 67.
            int windowHeight = basicWindowHeight;
            if (!ShellOptions.ShowRestartOnPause)
                windowHeight -= 55;
            if (!ShellOptions.ShowOptionsOnPause)
                windowHeight -= 55;
            Rect pauseWindowRect = new Rect(basicLeftIndent, (Screen.height / 2) - (windowHeight / 2), basicWindowWidth, windowHeight);
            GUILayout.BeginArea(pauseWindowRect, interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.PauseMenuTitle, GUI.skin.box);
            GUILayout.Space(20.0f);
            // Continue returns to PreviousScreen, whereas the Pause key on this screen goes to
            // GamePlay.
            if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ContinueButton, GUILayout.Height(40)))
            {
                ShellPlayback.CurrentGameScreen = ShellPlayback.PreviousScreen;
            }
            GUILayout.Space(10);
            if (ShellOptions.ShowRestartOnPause)
            {
                if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.RestartButton, GUILayout.Height(bigButtonHeight)))
                {
                }
                GUILayout.Space(10);
            }
            if (ShellOptions.ShowOptionsOnPause)
            {
                if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.OptionsButton, GUILayout.Height(bigButtonHeight)))
                {
                    ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GameOptions;
                }
                GUILayout.Space(10);
            }
            if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.QuitButton, GUILayout.Height(40)))
            {
                // Quit stops a running server or connection and then reloads the current scene.
                // All scene state resets, and the destroyed objects leave the static events.
                if (Network.peerType != NetworkPeerType.Disconnected)
                    networkManager.StartOrStopServer();
                Application.LoadLevel(Application.loadedLevel);
            }
            GUILayout.Space(10);
            GUILayout.EndArea();
            return;
        }
		// The Settings screen is a 640 by 420 window centred on screen. Inside it are a left menu,
		// a tab row, a content panel filled by the three Draw helpers and a bottom Back bar. Rects
		// given to nested BeginArea calls are relative to the enclosing area.
		if(ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
		{
			#region "Settings Screen"
			int offsetTop = 0;
			int offsetLeft = 0;
			int windowWidth = 640;
			int windowHeight = 420;
			
			GUILayout.BeginArea(new Rect(offsetTop, offsetLeft, Screen.width - (offsetTop * 2), Screen.height - (offsetLeft * 2)), string.Empty);
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect((Screen.width / 2) - (windowWidth / 2), (Screen.height / 2) - (windowHeight / 2), windowWidth, windowHeight), interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SettingsScreenTitle, GUI.skin.box);
			
			GUILayout.BeginArea(new Rect(20, 40, 200, 300), string.Empty, GUI.skin.box);
			GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SettingsMenuTitle);
			
			// Each menu button is disabled while its group is already showing, and GUI.enabled is
			// set back to true straight after it. Help is not in this list, so the Information
			// button stays enabled on the Help sub-screen.
			if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Settings ||
			ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.About ||
			ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Controls ||
			ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Update ||
			ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Reset)
				GUI.enabled = false;
			if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.InformationButton, GUILayout.Height(30.0f)))
			{
				ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.About;
				if (networkManager.searchingForServer) { networkManager.StopServerSearch(); }
			}
			GUI.enabled = true;
			GUILayout.Space(10);
			
			// The Multiplayer entry only exists when IsAMultiplayerGame is set. A fixed spacer
			// further down takes its place otherwise.
			if (ShellOptions.IsAMultiplayerGame)
			{
				if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Multiplayer ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Host ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Client)
					GUI.enabled = false;
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.MultiplayerButton, GUILayout.Height(30.0f)))
				{
					// Pressing Multiplayer switches the game type to MultiPlayer for the rest of
					// this scene load. It re-reads the stored connection choices so the sub-screen
					// matches them.
					ShellPlayback.CurrentGameType = ShellPlayback.GameType.MultiPlayer;

					ShellPlayback.CurrentConnectionType = (ShellPlayback.ConnectionType)gameSettings.Configuration.LocalData.ConnectionType;
					ShellPlayback.CurrentClientConnection = (ShellPlayback.ClientConnection)gameSettings.Configuration.LocalData.CurrentClientConnection;
					print("Detected connection type: " + ShellPlayback.CurrentClientConnection);
					// A stored Host type opens the Host panel and a stored Client type opens the
					// Client panel. Any other value leaves the current sub-screen unchanged.
					if (ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Host)
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Host;
					
					                    if (ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Client)
                    {
                        ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Client;
                        
                            // Any running search is stopped first and restarted only for the
                            // Automatic client setting. Switching to Manual therefore leaves no
                            // search running.
                            networkManager.StopServerSearch();
                        

                        
                            if (ShellPlayback.CurrentClientConnection == ShellPlayback.ClientConnection.Automatic)
                            
                                networkManager.StartServerSearch();
                        
                    }
				}
				
				GUI.enabled = true;
				GUILayout.Space(10);
			}
			
			
			if (ShellOptions.ShowCustomiseSettings)
			{
				if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Settings ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Bots ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Level ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Match ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Audio ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Misc)
					GUI.enabled = false;
				// Opens the first match-group panel the options allow, in the order Match, Audio,
				// Level, Bots, Misc. Each later line requires every earlier flag to be false.
				// Example: with only CanUpdateNpcBots set, the fourth line picks Bots; with none
				// set, the last line picks Misc.
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.SettingsButton, GUILayout.Height(30.0f)))
				{
					if (ShellOptions.CanChangeMatchSettings) ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Match;
					if (!ShellOptions.CanChangeMatchSettings && ShellOptions.AudioOnSettingsScreen) ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Audio;
					if (!ShellOptions.CanChangeMatchSettings && !ShellOptions.AudioOnSettingsScreen && ShellOptions.CanChangeGameLevel) ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Level;
					if (!ShellOptions.CanChangeMatchSettings && !ShellOptions.AudioOnSettingsScreen && !ShellOptions.CanChangeGameLevel) ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Bots;
					if (!ShellOptions.CanChangeMatchSettings && !ShellOptions.AudioOnSettingsScreen && !ShellOptions.CanChangeGameLevel && !ShellOptions.CanUpdateNpcBots) ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Misc;
					if (networkManager.searchingForServer) { networkManager.StopServerSearch(); }
				}
				GUI.enabled = true;
			}
			
			// Fixed spacers stand in for hidden buttons and blocks, so the language and difficulty
			// controls below stay near the same height in the menu.
			if(!ShellOptions.IsAMultiplayerGame)
				GUILayout.Space(44);
			if(!ShellOptions.ShowCustomiseSettings)
				GUILayout.Space(34);
			GUILayout.Space(18);
			if(!ShellOptions.ShowDifficultySelect)
				GUILayout.Space(59);
			if(ShellOptions.ShowLanguageSelect)
			{
				GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.LanguageButton);
				// Each click advances the language and wraps after the last one. With three
				// languages, index 2 goes back to 0. Every GUILanguages lookup on later passes
				// uses the new index.
				if (GUILayout.Button(interfaceStrings.LanguageList[gameSettings.CurrentLanguage].ToString(), GUILayout.Height(30.0f)))
				{
					int maxLanguages = interfaceStrings.LanguageList.Count;
					int selLanguages = gameSettings.CurrentLanguage;
					if (selLanguages + 1 < maxLanguages)
					{
						gameSettings.CurrentLanguage++;
					}
					else
					{
						gameSettings.CurrentLanguage = 0;
					}
				}
			}
			if(!ShellOptions.ShowLanguageSelect)
				GUILayout.Space(59);
			if(ShellOptions.ShowDifficultySelect)
			{
				GUILayout.Label("Difficulty");
				// Difficulty cycles through the current language's DifficultyList and wraps to 0.
				// The value is saved to PlayerPrefs as a string, for example "2".
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.DifficultyList[gameSettings.Configuration.GameData.CurrentDifficulty].ToString(), GUILayout.Height(30.0f)))
				{
					int maxDifficulty = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.DifficultyList.Count;
					int selDifficulty = gameSettings.Configuration.GameData.CurrentDifficulty;
					if (selDifficulty + 1 < maxDifficulty)
					{
						gameSettings.Configuration.GameData.CurrentDifficulty++;
					}
					else
					{
						gameSettings.Configuration.GameData.CurrentDifficulty = 0;
					}
					PlayerPrefs.SetString("Difficulty", gameSettings.Configuration.GameData.CurrentDifficulty.ToString());
				}
			}
			GUILayout.EndArea();
			
			// The tab row shows the sub-tabs of whichever group the current sub-screen belongs to.
			// The Settings sub-screen is in both the information and match groups, so on it both
			// tab rows are drawn side by side.
			GUILayout.BeginArea(new Rect(230, 40, 390, 75), string.Empty, GUI.skin.box);
			GUILayout.BeginHorizontal();
			if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
			{
				if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Settings ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.About ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Controls ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Update ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Reset ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Help)
				{
					GUILayout.BeginVertical();
					GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.InformationSubSettingsTitle);
					GUILayout.BeginHorizontal();
					if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.About)
						GUI.enabled = false;
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.AboutSubSettingButton, GUILayout.Height(30.0f)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.About;
					}
					GUI.enabled = true;
					GUILayout.Space(5);
					
					if (ShellOptions.ShowControlSettings)
					{
						if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Controls)
							GUI.enabled = false;
						if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ControlSubSettingButton, GUILayout.Height(30.0f)))
						{
							ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Controls;
						}
						GUI.enabled = true;
						GUILayout.Space(5);
					}
                    if(ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Update)
						GUI.enabled = false;
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.UpdateSubSettingsButton, GUILayout.Height(30.0f)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Update;
					}
					GUI.enabled = true;
					GUILayout.Space(5);
					if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Reset)
						GUI.enabled = false;
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ResetSettingsButton, GUILayout.Height(30.0f)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Reset;
					}
					GUI.enabled = true;
					GUILayout.Space(5);
					
					// Each group's help button opens that group's instructions page. Here it opens
					// Help; in the multiplayer row it opens Multiplayer; in the match row it opens
					// the Settings sub-screen.
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.HelpSubSettingButton, GUILayout.Height(30.0f), GUILayout.Width((float)ShellInterface.helpButtonWidth)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Help;
					}
					
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				}
			}
			if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
			{
				if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Multiplayer ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Host ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Client)
				{
					GUILayout.BeginVertical();
					GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.MultiplayerSubSettingsTitle);
					GUILayout.BeginHorizontal();
					// The Host and Client buttons are disabled by the current connection type, not
					// by the sub-screen. The button for the type already in use cannot be pressed.
					if (ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Host)
						GUI.enabled = false;
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.HostSubSettingButton, GUILayout.Height(30.0f)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Host;
						
						ShellPlayback.CurrentConnectionType = ShellPlayback.ConnectionType.Host;
						
						// The connection type is saved under this key and in LocalData.ConnectionType,
						// which Start and the Multiplayer button read back.
						PlayerPrefs.SetString("EnginePlayback.ConnectionType", ((int)ShellPlayback.CurrentConnectionType).ToString());
						gameSettings.Configuration.LocalData.ConnectionType = (int)ShellPlayback.CurrentConnectionType;
					}
					GUI.enabled = true;
					GUILayout.Space(5);
					if (ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Client)
						GUI.enabled = false;
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ClientSubSettingButton, GUILayout.Height(30.0f)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Client;
						
						ShellPlayback.CurrentConnectionType = ShellPlayback.ConnectionType.Client;
						
						// Switching to Client first stops a server this peer is hosting, then
						// stops any search. It does not start a new search even when the client
						// setting is Automatic; the Multiplayer or Automatic button does that.
						if (Network.peerType == NetworkPeerType.Server)
						{
							networkManager.StartOrStopServer();
						}
						networkManager.StopServerSearch();
						// Unlike the Host button, this one writes only LocalData and no
						// PlayerPrefs key.
						gameSettings.Configuration.LocalData.ConnectionType = (int)ShellPlayback.CurrentConnectionType;
					}
					GUI.enabled = true;
					GUILayout.Space(5);
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.HelpSubSettingButton, GUILayout.Height(30.0f), GUILayout.Width((float)ShellInterface.helpButtonWidth)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Multiplayer;
					}
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				}
			}
			if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
			{
				// Audio, Match, Level and Bots tabs each appear only when their ShellOptions flag
				// allows it. Misc and the help button are drawn without any flag check.
				if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Settings ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Audio ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Match ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Level ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Bots ||
				ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Misc)
				{
					GUILayout.BeginVertical();
					GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.MatchSubSettingsTitle);
					GUILayout.BeginHorizontal();
					if (ShellOptions.AudioOnSettingsScreen)
					{
						if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Audio)
							GUI.enabled = false;
						if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.AudioSubSettingButton, GUILayout.Height(30.0f)))
						{
							ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Audio;
						}
						GUI.enabled = true;
						GUILayout.Space(5);
					}
					if (ShellOptions.CanChangeMatchSettings)
					{
						if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Match)
							GUI.enabled = false;
						if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.MatchSubSettingButton, GUILayout.Height(30.0f)))
						{
							ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Match;
						}
						GUI.enabled = true;
						GUILayout.Space(5);
					}
					if (ShellOptions.CanChangeGameLevel)
					{
						if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Level)
							GUI.enabled = false;
						if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.LevelSubSettingButton, GUILayout.Height(30.0f)))
						{
							ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Level;
						}
						GUI.enabled = true;
						GUILayout.Space(5);
					}
					if (ShellOptions.CanUpdateNpcBots)
					{
						if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Bots)
							GUI.enabled = false;
						if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.BotsSubSettingButton, GUILayout.Height(30.0f)))
						{
							ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Bots;
						}
						GUI.enabled = true;
						GUILayout.Space(5);
					}
					if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Misc)
						GUI.enabled = false;
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.MiscSubSettingButton, GUILayout.Height(30.0f)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Misc;
					}
					GUI.enabled = true;
					GUILayout.Space(5);
					
					if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.HelpSubSettingButton, GUILayout.Height(30.0f), GUILayout.Width((float)ShellInterface.helpButtonWidth)))
					{
						ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.Settings;
					}
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			// All three helpers are called on every pass. Each checks the sub-screen itself, so
			// only the matching panel draws into this 390 by 215 content area.
			GUILayout.BeginArea(new Rect(230, 125, 390, 215), string.Empty, GUI.skin.box);
			DrawGameScreenSettingsInformation();
			DrawGameScreenSettingsMultiplayer();
			DrawGameScreenSettingsOptions();
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(20, 350, 600, 50), string.Empty, GUI.skin.box);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Back stops any search and resets the sub-screen to About, so the next visit to
			// Settings opens on About.
			if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.BackButton, GUILayout.Height(30.0f), GUILayout.Width(200)))
			{
				if (networkManager.searchingForServer) { networkManager.StopServerSearch(); }
				
				ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
				ShellPlayback.CurrentSubScreen = ShellPlayback.SettingSubScreen.About;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			GUILayout.EndArea();
			#endregion
		}
		// This screen draws only while the peer is disconnected. Once a server starts or a
		// connection begins, the SetConnection block draws nothing, although the screen value is
		// unchanged.
		if (Network.peerType == NetworkPeerType.Disconnected && ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.SetConnection)
		{
			#region "Set Connection Screen"
			float windowHeight = 190;
			float leftIndent = (Screen.width / 2) - (basicWindowWidth / 2);
			float topIndent = (Screen.height / 2) - (windowHeight / 2);
			Rect tempWindowRect = new Rect(leftIndent, topIndent, basicWindowWidth, windowHeight);
			
			// The chooser shows only when ShowServerClientSelect is set and neither path flag is
			// set. A click sets a flag, and the matching form replaces the chooser on the next
			// pass.
			if (ShellOptions.ShowServerClientSelect && !setUpAServer && !connectToAServer)
			{
				ShellPlayback.CurrentConnectSubScreen = ShellPlayback.ConnectSubScreen.SelectConnection;
				GUILayout.BeginArea(tempWindowRect, interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SetupServerTitle, GUI.skin.box);
				GUILayout.Space(20.0f);
				
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.SetupServerButton, GUILayout.Height(bigButtonHeight)))
				{
					setUpAServer = true;
				}
				GUILayout.Space(10);
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ConnectToServerButton, GUILayout.Height(bigButtonHeight)))
				{
					connectToAServer = true;
				}
				GUILayout.Space(10);
				
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.CancelButton, GUILayout.Height(smallButtonHeight)))
				{
					ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
				}
				GUILayout.EndArea();
			}
			if (setUpAServer)
			{
				ShellPlayback.CurrentConnectSubScreen = ShellPlayback.ConnectSubScreen.SetupServer;
				GUILayout.BeginArea(basicWindowRect, interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SetupServerTitle, GUI.skin.box);
				GUILayout.Space(20.0f);
				GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.EnterServerInstructionTitle);
				// Text fields write straight into the configuration on every pass, so edits are
				// kept even if the form is cancelled.
				gameSettings.Configuration.GameData.HostServerName = GUILayout.TextField(gameSettings.Configuration.GameData.HostServerName);
				GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.EnterPortInstructionTitle);
				// Empty or non-numeric text keeps the old port, and the field shows it again next
				// frame.
				gameSettings.Configuration.GameData.ServerPort = PortField(GUILayout.TextField(gameSettings.Configuration.GameData.ServerPort.ToString()), gameSettings.Configuration.GameData.ServerPort);
				GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.EnterPlayerInstructionTitle);
				GameSettings.Instance.Configuration.PlayerData.PlayerName = GUILayout.TextField(GameSettings.Instance.Configuration.PlayerData.PlayerName);
				GUILayout.Space(10);
				GUILayout.BeginHorizontal();
				if (GUILayout.Button("Cancel", GUILayout.Height(smallButtonHeight)))
				{
					setUpAServer = false;
					if (!ShellOptions.ShowServerClientSelect)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
					}
				}
				GUILayout.Space(10);
				// This form is drawn only while disconnected, so StartOrStopServer starts a server
				// here. The name, port and player name are then saved to PlayerPrefs.
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.StartServerButton, GUILayout.Height(smallButtonHeight)))
				{
					networkManager.StartOrStopServer();
					
					PlayerPrefs.SetString("ServerName", gameSettings.Configuration.GameData.HostServerName);
					PlayerPrefs.SetString("serverPort", gameSettings.Configuration.GameData.ServerPort.ToString());
					PlayerPrefs.SetString("PlayerName", GameSettings.Instance.Configuration.PlayerData.PlayerName);
					// Clearing the flag hides the form. Because the peer is now a server, the
					// whole SetConnection block stops drawing from the next pass.
					setUpAServer = false;
					
					// The next screen is chosen in priority order: customise player, then
					// countdown. Otherwise a direct spawn starts the game, but only in single
					// player, so Update does not spawn again. A multiplayer host with neither
					// option stays on SetConnection.
					if (ShellOptions.CanCustomisePlayer)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.CustomisePlayer;
					}
					else if (ShellOptions.HasCountdownStart)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Countdown;
					}
					else if (ShellPlayback.CurrentGameType == ShellPlayback.GameType.SinglePlayer)
					{
						gameStarted = true;
						spawnManager.SpawnRandomLocation();
						print ("Spawning Player!"); 
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
					}
				}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
			// Lets the player choose between a manual and an automatic connection. It shows only
			// while neither choice has been made.
			if (ShellOptions.ShowClientTypeSelect && connectToAServer && !manualConnection && !autoConnection)
			{
				GUILayout.BeginArea(tempWindowRect, "Server Connection", GUI.skin.box);
				GUILayout.Space(20.0f);
				if (GUILayout.Button("Manual Connection", GUILayout.Height(bigButtonHeight)))
				{
					manualConnection = true;
					// Manual entry stops any LAN search so the discovered list no longer changes.
					networkManager.StopServerSearch();
				}
				GUILayout.Space(10);
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.AutomaticConnectionButton, GUILayout.Height(bigButtonHeight)))
				{
					autoConnection = true;
					
					// The list is cleared before searching, so servers found in an earlier search
					// do not linger.
					networkManager.serverDictionary.Clear();
					networkManager.StartServerSearch();
					
				}
				GUILayout.Space(10);
				
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.CancelButton, GUILayout.Height(bigButtonHeight)))
				{
					connectToAServer = false;
					print("Called Cancel");
					networkManager.StopServerSearch();
					
				}
				GUILayout.EndArea();
			}
			// Each key of serverDictionary is shown as a button label. Its value is handed to
			// ConnectAsClient together with the configured port.
			if (connectToAServer && autoConnection)
			{
				GUILayout.BeginArea(basicWindowRect, "Auto Server Connection", GUI.skin.box);
				GUILayout.Space(20.0f);
				GUILayout.Label("Enter a name for your player");
				GameSettings.Instance.Configuration.PlayerData.PlayerName = GUILayout.TextField(GameSettings.Instance.Configuration.PlayerData.PlayerName);
				
				GUILayout.BeginVertical();
				GUILayout.Label("Select a server from the list");
				
				GUILayout.BeginArea(new Rect(10, 107, 280, 87), string.Empty, GUI.skin.box);
				if (networkManager.serverDictionary != null)
				{
					// The scroll content is 50 pixels per server with a 68-pixel minimum, so the
					// 67-pixel view does not scroll until there are two or more servers. Example:
					// one server gives 68, three give 150.
					int scrollPanelContainerHeight = networkManager.serverDictionary.Count * 50;
					if (scrollPanelContainerHeight < 68) scrollPanelContainerHeight = 68;
					clientScrollPosition = GUI.BeginScrollView(new Rect(10, 10, 260, 67), clientScrollPosition, new Rect(0, 0, 220, scrollPanelContainerHeight));
					foreach (KeyValuePair<string, string> sentSGS in networkManager.serverDictionary)
					{
						if (GUILayout.Button(sentSGS.Key, GUILayout.Height(30), GUILayout.Width(220)))
						{
							networkManager.ConnectAsClient(sentSGS.Value, gameSettings.Configuration.GameData.ServerPort);
							gameSettings.Configuration.GameData.HostServerName = sentSGS.Key;
							networkManager.StopServerSearch();
							print ("PlayerName Updated to: " + GameSettings.Instance.Configuration.PlayerData.PlayerName + " by Auto Connection!");
							// Both flags are cleared so the panel closes. The screen stays
							// SetConnection, and once the peer is no longer disconnected the block
							// stops drawing.
							connectToAServer = false;
							autoConnection = false;
						}
						GUILayout.Space(10);
					}
					GUI.EndScrollView();
				}
				GUILayout.EndArea();
				
				GUILayout.Space(100);
				// Cancel goes back to the chooser when ShowClientTypeSelect is set and to
				// Introduction otherwise. Both flags are cleared either way.
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.CancelButton, GUILayout.Height(30)))
				{
					connectToAServer = false;
					autoConnection = false;
					networkManager.StopServerSearch();
					if (ShellOptions.ShowClientTypeSelect)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.SetConnection;
					}
					if (!ShellOptions.ShowClientTypeSelect)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
					}
				}
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			if (connectToAServer && manualConnection)
			{
				GUILayout.BeginArea(basicWindowRect, "Manual Server Connection", GUI.skin.box);
				GUILayout.Space(20.0f);
				GUILayout.Label("Enter a name for your player");
				GameSettings.Instance.Configuration.PlayerData.PlayerName = GUILayout.TextField(GameSettings.Instance.Configuration.PlayerData.PlayerName);
				GUILayout.Label("Type in the server IP");
				gameSettings.Configuration.GameData.ServerIp = GUILayout.TextField(gameSettings.Configuration.GameData.ServerIp);
				GUILayout.Label("Type in the server port");
				gameSettings.Configuration.GameData.ServerPort = PortField(GUILayout.TextField(gameSettings.Configuration.GameData.ServerPort.ToString()), gameSettings.Configuration.GameData.ServerPort);
				GUILayout.Space(10);
				GUILayout.BeginHorizontal();
				
				if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.CancelButton, GUILayout.Height(smallButtonHeight)))
				{
					connectToAServer = false;
					manualConnection = false;
					if (ShellOptions.ShowClientTypeSelect)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.SetConnection;
					}
					if (!ShellOptions.ShowClientTypeSelect)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Introduction;
					}
				}
				GUILayout.Space(10);
				if (GUILayout.Button("Connect to server", GUILayout.Height(smallButtonHeight)))
				{
					// A connection is attempted only when the player name and the server IP are
					// both non-empty.
					if (GameSettings.Instance.Configuration.PlayerData.PlayerName != string.Empty &&
					    gameSettings.Configuration.GameData.ServerIp != string.Empty &&
					    gameSettings.Configuration.GameData.ServerPort.ToString() != string.Empty)
					{
						try
						{
							// The screen moves to Connecting whenever Network.Connect returns
							// without throwing. The catch only logs the message and leaves the
							// form on screen.
							Network.Connect(gameSettings.Configuration.GameData.ServerIp, gameSettings.Configuration.GameData.ServerPort);
							ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Connecting;
							print ("Called Connecting!");
						}
						catch (Exception e)
						{
							Debug.Log("Exeption: " + e.Message.ToString());
						}
					}
				}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
			#endregion
		}
		// Shows where the client is connecting. It has no buttons; within this class only the
		// Pause key's default case leaves this screen.
		if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Connecting)
		{
			#region "Connecting Screen"
			int windowHeight = 80;
			float leftIndent = (Screen.width / 2) - (basicWindowWidth / 2);
			float topIndent = (Screen.height / 2) - (windowHeight / 2);
			Rect tempWindowRect = new Rect(leftIndent, topIndent, basicWindowWidth, windowHeight);
			GUILayout.BeginArea(tempWindowRect, interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ConnectingTitle, GUI.skin.box);
			GUILayout.Space(20.0f);
			GUILayout.BeginArea(new Rect(10, 30, basicWindowWidth - 20, 40), string.Empty, GUI.skin.box);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The label follows the client setting from the Settings screen, not the
			// manualConnection flag. Manual shows the typed IP and anything else shows the chosen
			// host name.
			if (ShellPlayback.CurrentClientConnection == ShellPlayback.ClientConnection.Manual)
			{
				GUILayout.Label("Server: " + gameSettings.Configuration.GameData.ServerIp);
			}
			else
			{
				GUILayout.Label("Server: " + gameSettings.Configuration.GameData.HostServerName);
			}
			GUILayout.Space(5);
			GUILayout.Label("Port: " + gameSettings.Configuration.GameData.ServerPort);
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			GUILayout.EndArea();
			#endregion
		}
		
		// In single player the database is emptied and refilled with the local PlayerData under
		// key 0 on every pass. The local player is then the only entry.
		if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.CustomisePlayer)
		{
			if(ShellPlayback.CurrentGameType == ShellPlayback.GameType.SinglePlayer)
			{
				playerDatabase.PlayerDictionary.Clear();
				playerDatabase.PlayerDictionary.Add(0, GameSettings.Instance.Configuration.PlayerData);
			}
			
			if (ShellPlayback.CurrentGameType == ShellPlayback.GameType.MultiPlayer)
			{
				
			}
			#region "Customise Player Screen"
			
			float buttonHeight = 50f;
			float windowWidth = 460f;
			float selectWidth = 240f;
			float selectPos = (Screen.width / 2) - (selectWidth / 2);
			float windowPos = (Screen.width / 2) - (windowWidth / 2);
			float buttonPos = 40f;
			
			GUILayout.BeginArea(fullScreenRect, string.Empty);
			
			GUILayout.BeginArea(new Rect(selectPos, 20, selectWidth, buttonHeight * 1.5f), string.Empty);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			// Language index 2 gets a German heading; every other index gets the English one.
			if (GameSettings.Instance.CurrentLanguage == 2)
			{	
				GUILayout.Label("Wählen Sie Ihren Charakter: ");
			}
			else 
			{
				GUILayout.Label("Select Your Character: ");
			}
			// PlayerName is overwritten on every pass with the selected character name, so a name
			// typed earlier on the connection forms is replaced while this screen is shown.
			GameSettings.Instance.Configuration.PlayerData.PlayerName = GameSettings.Instance.Configuration.PlayerData.SelectedCharacterName;
			
			GUILayout.Label(GameSettings.Instance.Configuration.PlayerData.PlayerName);
			
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			// The portrait area starts 131 pixels left of centre, which is half the 263-pixel
			// portrait width rounded down, so the picture sits centred.
			GUILayout.BeginArea(new Rect((Screen.width / 2) - 131, Screen.height / 4, 3 * Screen.width/4, 3 * Screen.height / 4), string.Empty);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			
			// The portrait is chosen by comparing PlayerName with two fixed character names. Any
			// other name draws no portrait.
			if(GameSettings.Instance.Configuration.PlayerData.PlayerName == "Zeya")
			{
				GUI.DrawTexture(new Rect(0f, 0f, 263f, 390f), ZeyaCap, ScaleMode.StretchToFill);
			}
			if(GameSettings.Instance.Configuration.PlayerData.PlayerName == "Grace")
			{
				GUI.DrawTexture(new Rect(0f, 0f, 263f, 390f), GraceCap, ScaleMode.StretchToFill);
			}
			
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			// The Switch Character box sits 40 pixels from the right edge, its left side at
			// Screen.width - 240, and is vertically centred.
			GUILayout.BeginArea(new Rect(Screen.width - 200 - buttonPos, (Screen.height / 2)-25, 200, 50), GUI.skin.box);
			
			//change button text for different languages
			int selLanguages = gameSettings.CurrentLanguage;
			switch (selLanguages)
			{
				case 0: backbut = "Back"; forbut = "Continue";switchbut = "Switch Character"; break; //eng
				case 1: backbut = "Back"; forbut = "Continue";switchbut = "Switch Character"; break; //eng for malay
				case 2: backbut = "Zurück"; forbut = "Weiter";switchbut = "Charakter ändern";break; //german
			}
			
			if(GUILayout.Button(switchbut, GUILayout.Height(30), GUILayout.Width(180)))
			{
				// Advances SelectedCharacterId and wraps to 0 after the last name. Example: with
				// two names, id 1 fails 2 <= 1 and becomes 0.
				if (GameSettings.Instance.Configuration.PlayerData.SelectedCharacterId + 1 <= playerDatabase.NpcBotNames.Count - 1) 
				{
					GameSettings.Instance.Configuration.PlayerData.SelectedCharacterId = GameSettings.Instance.Configuration.PlayerData.SelectedCharacterId + 1;
				}
				else 
				{
					GameSettings.Instance.Configuration.PlayerData.SelectedCharacterId = 0;
				}
				GameSettings.Instance.Configuration.PlayerData.SelectedCharacterName = playerDatabase.NpcBotNames[GameSettings.Instance.Configuration.PlayerData.SelectedCharacterId];
			}
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(windowPos, Screen.height - buttonHeight - 20, windowWidth, buttonHeight), GUI.skin.box);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button(backbut, GUILayout.Height(30), GUILayout.Width(100)))
			{
				if (networkManager.searchingForServer)
				{
					networkManager.StopServerSearch();
				}
				if (Network.peerType != NetworkPeerType.Disconnected)
				{
					networkManager.StartOrStopServer();
				}
				
				// Back leads to FirstRun, not Introduction. The session, or the server that Single
				// Player starts, is torn down first if this peer is connected.
				ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.FirstRun;
			}
			GUILayout.Space(10);
			// Continue saves the name and hands the matching avatar clone to SpawnManager as the
			// player. The clones exist only because Start instantiated them, and they are found
			// through Unity's "(Clone)" naming.
			if (GUILayout.Button(forbut, GUILayout.Height(30), GUILayout.Width(200)))
			{
				PlayerPrefs.SetString("PlayerName", GameSettings.Instance.Configuration.PlayerData.PlayerName);
				print ("PlayerName set to: " + GameSettings.Instance.Configuration.PlayerData.PlayerName + " from customise player!");
				
				if (GameSettings.Instance.Configuration.PlayerData.PlayerName == "Zeya") 
				{
					GameObject velnefen = GameObject.Find ("Avatar100(Clone)");
					if(velnefen != null) 
					{
						spawnManager.Player = velnefen;
					}
					else 
					{
						print ("velnefen game object not found by name");
					}
				}
				if(GameSettings.Instance.Configuration.PlayerData.PlayerName == "Grace") 
				{
					GameObject grace = GameObject.Find ("Avatar200(Clone)");
					if(grace != null) 
					{
						spawnManager.Player = grace;
					}
					else 
					{
						print ("velnefen game object not found by name");
					}
				}
				
				// In a multiplayer game this peer announces it is ready, then waits for everyone
				// when SynchronizedStart is on, or counts down otherwise. Single player goes to
				// the Information screen instead of the countdown.
				if (ShellOptions.IsAMultiplayerGame && ShellPlayback.CurrentGameType == ShellPlayback.GameType.MultiPlayer)
				{
					// The RPC is sent buffered to all, so players who connect later still receive
					// this ready message. networkView requires a NetworkView component on this
					// GameObject.
					networkView.RPC("SendServerPlayerReady", RPCMode.AllBuffered, new object[] {Network.player});
					if (GameSettings.Instance.Configuration.GameData.SynchronizedStart)
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Waiting;
					}
					else
					{
						ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Countdown;
					}
				}
				else
					ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Information;
			}
			GUILayout.Space(10);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			GUILayout.EndArea();
			#endregion
		}
		if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Waiting)
		{
			string message = "Connections: ";
			message += Network.connections.Length;
			GUILayout.Label(message);
			#region "Waiting Screen"
			GUILayout.Label("Waiting for other players: " + NetworkManager.Instance.NumPlayersReady + "/" + NetworkManager.Instance.NumPlayersConnected);
			// Only the server sends the start. It does so when the ready count equals
			// MaxNumOfPlayers, and repeats the send on every GUI pass while this peer stays on
			// Waiting with the counts equal.
			if (NetworkManager.Instance.NumPlayersReady == gameSettings.Configuration.EngineData.MaxNumOfPlayers && Network.peerType == NetworkPeerType.Server)
			{
				networkView.RPC("SendSynchronizedGameStart", RPCMode.AllBuffered, new object[] {});
			}
			#endregion
		}
		if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Countdown)
		{
			#region "Countdown Screen"
			// The label rounds up by adding 1 before truncating. 4.3 seconds left shows 5, and 0.2
			// shows 1, so 0 is never shown.
			if (SecondsLeft > 0)
			{
				GUILayout.Label("Countdown: " + ((int)(SecondsLeft + 1)).ToString());
			}
			else
			{
				// When the timer runs out it is reset for next time, the screen moves to GamePlay,
				// and spawning happens here. The spawn starts the game, so Update does not spawn
				// again.
				SecondsLeft = CountdownPeriod;
				ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
				if(ShellPlayback.CurrentGameType == ShellPlayback.GameType.SinglePlayer)
				{
					// The stored match type int is cast to the MatchType enum. DeathMatch spawns
					// the bots before the player.
					switch ((ShellPlayback.MatchType)GameSettings.Instance.Configuration.GameData.SelectedMatchType)
					{
						case ShellPlayback.MatchType.DeathMatch:
							spawnManager.SpawnNpcBots();
							spawnManager.SpawnRandomLocation();
						break;
					
						// Team spawns by the PlayerTeam string. Any value other than "Red" or
						// "Blue" falls back to the red spawn.
						case ShellPlayback.MatchType.Team:
							print("Need to impliment team spawn");
							if(GameSettings.Instance.Configuration.PlayerData.PlayerTeam == "Red")
								spawnManager.SpawnRedTeamPlayer();
							else
							if(GameSettings.Instance.Configuration.PlayerData.PlayerTeam == "Blue")
								spawnManager.SpawnBlueTeamPlayer();
							else
								spawnManager.SpawnRedTeamPlayer();
						break;
					
						// CoOp spawns nothing, yet the screen is already GamePlay and GameStarted
						// is set below, so Update does not spawn either.
						case ShellPlayback.MatchType.CoOp:
							print("Need to impliment coop spawn");
						break;
					}
				}
				else
				{
					// Every multiplayer game uses the red team spawn, whatever the match type.
					spawnManager.SpawnRedTeamPlayer();
				}
				// This is the only place in the class that sets GameStarted through the property,
				// so only the countdown path raises GameStartedEvent.
				GameStarted = true;
			}
			#endregion
		}
		
		if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay)
		{
			
		}
		
        
    }

    /// <summary>
    /// Draws the information-group panels. Each shows a heading label and an empty boxed area at
    /// (10, 40) inside the content panel. The Settings and Help sub-screens draw only the box here.
    /// </summary>
    void DrawGameScreenSettingsInformation()
    {
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Settings)
            {
                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.About)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.AboutSubSettingButton + ": " + interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].GameTitle);
                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Controls)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.ViewControlsTitle);
                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Update)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.CheckForUpdatesTitle);
                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Reset)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.ResetToDefaultsTitle);
                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Help)
            {
                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
    }

    void DrawGameScreenSettingsMultiplayer()
    {
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Multiplayer)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.MultiplayerInstructionsTitle);

                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            // The host panel needs both the Host sub-screen and the Host connection type. After a
            // switch to Client, the Host sub-screen draws nothing.
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Host &&
                ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Host)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.PubliclyBroardcastTitle);
                string buttonText = string.Empty;
                if (gameSettings.Configuration.LocalData.BroardcastServer)
                {
                    buttonText = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.OnButton;
                }
                else
                {
                    buttonText = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.OffButton;
                }
                if (GUILayout.Button(buttonText, GUILayout.Height(30)))
                {
                    // The button flips the broadcast flag stored in LocalData, and its label shows
                    // the new state on the next pass.
                    gameSettings.Configuration.LocalData.BroardcastServer = !gameSettings.Configuration.LocalData.BroardcastServer;
                    if (gameSettings.Configuration.LocalData.BroardcastServer)
                        if (Network.isServer)
                        {
                        }
                }
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.InputHostServerNameTitle);
                // The passed 100 is the text field's maximum length in characters.
                gameSettings.Configuration.GameData.HostServerName = GUILayout.TextField(gameSettings.Configuration.GameData.HostServerName, 100);
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.InputHostServerPortTitle);
                // Same parse rule as the other port fields: a non-numeric entry keeps the old port.
                gameSettings.Configuration.GameData.ServerPort = PortField(GUILayout.TextField(gameSettings.Configuration.GameData.ServerPort.ToString(), 100), gameSettings.Configuration.GameData.ServerPort);
                GUILayout.Space(5);
                string btnDisplayText = string.Empty;
                // The button label follows networkManager.ServerStarted, and the same
                // StartOrStopServer call both starts and stops the server.
                if (!networkManager.ServerStarted)
                {
                    btnDisplayText = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.StartServerButton;
                }
                else
                {
                    btnDisplayText = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.StopServerButton;
                }
                if (GUILayout.Button(btnDisplayText, GUILayout.Height(30)))
                {
                    networkManager.StartOrStopServer();
                }
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Client)
            {
                // The Manual and Automatic choice is shown only while the connection type is
                // Client. The panels below depend only on the client setting.
                if (ShellPlayback.CurrentConnectionType == ShellPlayback.ConnectionType.Client)
                {
                    GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.ClientConnetionTypeTitle);
                    GUILayout.BeginHorizontal();
                    if (ShellPlayback.CurrentClientConnection == ShellPlayback.ClientConnection.Manual)
                        GUI.enabled = false;
                    if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ManualConnectionButton, GUILayout.Height(30.0f)))
                    {
                        // Manual is saved to PlayerPrefs and LocalData, and any running search is
                        // stopped. Automatic below writes only LocalData and starts a search
                        // unless one is already running.
                        ShellPlayback.CurrentClientConnection = ShellPlayback.ClientConnection.Manual;
						PlayerPrefs.SetString("ClientConnection", ((int)ShellPlayback.CurrentClientConnection).ToString());
						gameSettings.Configuration.LocalData.CurrentClientConnection = (int)ShellPlayback.CurrentClientConnection;
                        if (networkManager.searchingForServer)
                        {
                            networkManager.StopServerSearch();
                        }

                        print("Connection type set to: " + ShellPlayback.CurrentClientConnection);
                    }
                    GUI.enabled = true;
                    GUILayout.Space(5);
                    if (ShellPlayback.CurrentClientConnection == ShellPlayback.ClientConnection.Automatic)
                        GUI.enabled = false;
                    if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.AutomaticConnectionButton, GUILayout.Height(30.0f)))
                    {
                        ShellPlayback.CurrentClientConnection = ShellPlayback.ClientConnection.Automatic;
						gameSettings.Configuration.LocalData.CurrentClientConnection = (int)ShellPlayback.CurrentClientConnection;
                        if (!networkManager.searchingForServer)
                        {
                            networkManager.StartServerSearch();
                        }
                        print("Connection type set to: " + ShellPlayback.CurrentClientConnection);
                    }
                    GUI.enabled = true;
                    GUILayout.EndHorizontal();
                }
                // The manual form shows only while disconnected. Its Connect button stays on the
                // Settings screen and saves PlayerName, unlike the Set Connection form, which
                // moves to Connecting.
                if (ShellPlayback.CurrentClientConnection == ShellPlayback.ClientConnection.Manual)
                {
                    if (Network.peerType == NetworkPeerType.Disconnected)
                    {
                        GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.InputHostServerIpTitle);
                        gameSettings.Configuration.GameData.ServerIp = GUILayout.TextField(gameSettings.Configuration.GameData.ServerIp, 100);
                        GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.InputHostServerPortTitle);
                        gameSettings.Configuration.GameData.ServerPort = int.Parse(GUILayout.TextField(gameSettings.Configuration.GameData.ServerPort.ToString(), 100));
                        GUILayout.Space(5);
                        GUI.enabled = true;
                        if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ConnectButton, GUILayout.Height(30.0f)))
                        {
                            if (GameSettings.Instance.Configuration.PlayerData.PlayerName != string.Empty &&
                                gameSettings.Configuration.GameData.ServerIp != string.Empty &&
                                gameSettings.Configuration.GameData.ServerPort.ToString() != string.Empty)
                            {
                                try
                                {
                                    Network.Connect(gameSettings.Configuration.GameData.ServerIp, gameSettings.Configuration.GameData.ServerPort);
                                    PlayerPrefs.SetString("PlayerName", GameSettings.Instance.Configuration.PlayerData.PlayerName);

                                    print("Called Connecting!");
                                }
                                catch (Exception e)
                                {
                                    Debug.Log("Exeption: " + e.Message.ToString());
                                }
                            }
                        }
                    }
                    // As a client, the server is the only connection, so Network.connections[0] is
                    // the host whose ping is shown.
                    if (Network.peerType == NetworkPeerType.Client)
                    {
                        GUI.enabled = true;
                        GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ConnectToHostServerTitle);
                        GUILayout.BeginArea(new Rect(10, 96, 370, 110), GUI.skin.box);
                        GUILayout.Label("Connected to: " + gameSettings.Configuration.GameData.HostServerName);
                        GUILayout.Label("Ping: " + Network.GetAveragePing(Network.connections[0]));
                        GUILayout.Space(10);
                        if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.DisconnectButton, GUILayout.Height(30)))
                        {
                            Network.Disconnect();
                        }
                        GUILayout.EndArea();
                    }
                    // While connecting, a disabled button stands in for a status line. Its click
                    // block is empty.
                    if (Network.peerType == NetworkPeerType.Connecting)
                    {
                        GUI.enabled = false;
                        if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.AttemptingConnectionButton, GUILayout.Height(30)))
                        {
                        }
                        GUI.enabled = true;
                    }
                }
                if (ShellPlayback.CurrentClientConnection == ShellPlayback.ClientConnection.Automatic)
                {
                    GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ConnectToHostServerTitle);
                    GUILayout.BeginArea(new Rect(10, 96, 370, 110), GUI.skin.box);
                    if (Network.peerType == NetworkPeerType.Disconnected)
                    {
                        if (networkManager.serverDictionary != null)
                        {
                            // Here the minimum content height is 93 against a 92-pixel view.
                            // Example: one server gives 93, and four give 200, which scrolls.
                            int scrollPanelContainerHeight = networkManager.serverDictionary.Count * 50;
                            if (scrollPanelContainerHeight < 93) scrollPanelContainerHeight = 93;
                            clientScrollPosition = GUI.BeginScrollView(new Rect(10, 10, 350, 92), clientScrollPosition, new Rect(0, 0, 280, scrollPanelContainerHeight));
                            foreach (KeyValuePair<string, string> sentSGS in networkManager.serverDictionary)
                            {
                                if (GUILayout.Button(sentSGS.Key, GUILayout.Height(30), GUILayout.Width(310)))
                                {
                                    networkManager.ConnectAsClient(sentSGS.Value, gameSettings.Configuration.GameData.ServerPort);
                                    gameSettings.Configuration.GameData.HostServerName = sentSGS.Key;
                                    networkManager.StopServerSearch();
                                    connectToAServer = false;
                                    autoConnection = false;
                                }
                                GUILayout.Space(10);
                            }
                            GUI.EndScrollView();
                        }
                    }
                    else
                    {
                        if (Network.peerType == NetworkPeerType.Client)
                        {
                            GUILayout.Label("Connected to: " + gameSettings.Configuration.GameData.HostServerName);
                            GUILayout.Label("Ping: " + Network.GetAveragePing(Network.connections[0]));
                        }
                        GUILayout.Space(10);
                        // After disconnecting, the search is restarted so the list fills again
                        // with servers that answer.
                        if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.DisconnectButton, GUILayout.Height(30), GUILayout.Width(350)))
                        {
                            Network.Disconnect();
                            networkManager.StartServerSearch();
                        }
                    }
                    GUILayout.EndArea();
                }
            }
        }
    }

    /// <summary>
    /// Draws the match-group panels. A cycling button moves through a list from the current
    /// language and wraps to 0, and a toggle flips a GameData flag. Each change is also written to
    /// PlayerPrefs as a string.
    /// </summary>
    void DrawGameScreenSettingsOptions()
    {
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Settings)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SettingInstructionsTitle);

                GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                GUILayout.EndArea();
            }
        }
        // The Audio panel needs AudioOnSettingsScreen as well as the Audio sub-screen. It draws
        // only a heading and an empty box.
        if (ShellOptions.AudioOnSettingsScreen)
        {
            if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
            {
                if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Audio)
                {
                    GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SettingAudioTitle);

                    GUILayout.BeginArea(new Rect(10, 40, 370, 165), string.Empty, GUI.skin.box);
                    GUILayout.EndArea();
                }
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Match)
            {
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.MatchTypeTitle);
                // SelectedMatchType indexes the current language's MatchTypeList. Its value must
                // stay below that list's count, and the Countdown screen casts the same int to
                // MatchType.
                if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.MatchTypeList[GameSettings.Instance.Configuration.GameData.SelectedMatchType], GUILayout.Height(30)))
                {
                    int maxMatchTypes = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.MatchTypeList.Count;
                    int SelectedMatchType = GameSettings.Instance.Configuration.GameData.SelectedMatchType;
                    if (SelectedMatchType + 1 < maxMatchTypes)
                    {
                        GameSettings.Instance.Configuration.GameData.SelectedMatchType = SelectedMatchType + 1;
                    }
                    else
                    {
                        GameSettings.Instance.Configuration.GameData.SelectedMatchType = 0;
                    }
                    PlayerPrefs.SetString("MatchType", GameSettings.Instance.Configuration.GameData.SelectedMatchType.ToString());
                }
                GUILayout.EndVertical();
                
                GUILayout.Space(10);
                GUILayout.BeginVertical();
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.LicenceToKillTitle);
                string btnLabel = string.Empty;
                if (GameSettings.Instance.Configuration.GameData.LicenceToKill)
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.YesButton;
                }
                else
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.NoButton;
                }
                if (GUILayout.Button(btnLabel, GUILayout.Height(30)))
                {
                    GameSettings.Instance.Configuration.GameData.LicenceToKill = !GameSettings.Instance.Configuration.GameData.LicenceToKill;
                    PlayerPrefs.SetString("LicenceToKill", GameSettings.Instance.Configuration.GameData.LicenceToKill.ToString());
                }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.WeaponSelectionTitle);
                // Weapons cycle the same way as match type, using WeaponTypeList and
                // SelectedWeapons.
                if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.WeaponTypeList[GameSettings.Instance.Configuration.GameData.SelectedWeapons], GUILayout.Height(30)))
                {
                    int maxWeaponTypes = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.WeaponTypeList.Count;
                    int SelectedWeaponTypes = GameSettings.Instance.Configuration.GameData.SelectedWeapons;
                    if (SelectedWeaponTypes + 1 < maxWeaponTypes)
                    {
                        GameSettings.Instance.Configuration.GameData.SelectedWeapons = SelectedWeaponTypes + 1;
                    }
                    else
                    {
                        GameSettings.Instance.Configuration.GameData.SelectedWeapons = 0;
                    }
                    PlayerPrefs.SetString("SelectedWeapons", GameSettings.Instance.Configuration.GameData.SelectedWeapons.ToString());
                }

            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Level)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.LevelSelectionTitle);
                // SelectedLevel picks both the level name here and the picture in
                // ShellInterface.LevelTextures below.
                if (GUILayout.Button(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.SelectedLevelList[GameSettings.Instance.Configuration.GameData.SelectedLevel], GUILayout.Height(30)))
                {
                    int maxLevelTypes = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.SelectedLevelList.Count;
                    int SelectedLevelType = GameSettings.Instance.Configuration.GameData.SelectedLevel;
                    if (SelectedLevelType + 1 < maxLevelTypes)
                    {
                        GameSettings.Instance.Configuration.GameData.SelectedLevel = SelectedLevelType + 1;
                    }
                    else
                    {
                        GameSettings.Instance.Configuration.GameData.SelectedLevel = 0;
                    }
                    PlayerPrefs.SetString("SelectedLevel", GameSettings.Instance.Configuration.GameData.SelectedLevel.ToString());
                }

                GUILayout.BeginArea(new Rect(10, 78, 370, 125), string.Empty, GUI.skin.box);
                if (ShellInterface.LevelTextures != null && ShellInterface.LevelTextures.Length >= 1)
                {
                    GUI.DrawTexture(new Rect(10, 10, 350, 105), ShellInterface.LevelTextures[GameSettings.Instance.Configuration.GameData.SelectedLevel]);
                }
                GUILayout.EndArea();
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Bots)
            {
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.UseBotsTitle);
                string btnLabel = string.Empty;
                // The bots toggle flips UseBotsInMatch and saves "True" or "False" to PlayerPrefs.
                if (GameSettings.Instance.Configuration.GameData.UseBotsInMatch)
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.YesButton;
                }
                else
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.NoButton;
                }
                if (GUILayout.Button(btnLabel, GUILayout.Height(30)))
                {
                    GameSettings.Instance.Configuration.GameData.UseBotsInMatch = !GameSettings.Instance.Configuration.GameData.UseBotsInMatch;
                    PlayerPrefs.SetString("UseBotsInMatch", GameSettings.Instance.Configuration.GameData.UseBotsInMatch.ToString());
                }
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.NumberOfBotsTitle + ": " + Mathf.Round(GameSettings.Instance.Configuration.GameData.NumberOfBots));
                // The slider holds an unrounded float. PlayerPrefs is written only when the
                // rounded value changes. Example: dragging from 3.2 to 3.4 saves nothing, and
                // dragging on to 3.6 saves 4.
                float originalNumberOfBotsValue = Mathf.Round(GameSettings.Instance.Configuration.GameData.NumberOfBots);
                GameSettings.Instance.Configuration.GameData.NumberOfBots = GUILayout.HorizontalSlider(
                    GameSettings.Instance.Configuration.GameData.NumberOfBots,
                    (float)GameSettings.Instance.Configuration.EngineData.MinNumOfBots,
                    (float)GameSettings.Instance.Configuration.EngineData.MaxNumOfBots);
                if (Mathf.Round(GameSettings.Instance.Configuration.GameData.NumberOfBots) != originalNumberOfBotsValue)
                {
                    PlayerPrefs.SetFloat("NumberOfBots", (int)Mathf.Round(GameSettings.Instance.Configuration.GameData.NumberOfBots));
                }
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.BotIntelligenceTitle + ": " + Mathf.Round(GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence));
                // Bot intelligence uses the same rule as the number of bots, clamped to the
                // engine's minimum and maximum.
                float originalBotIntelligenceLevel = Mathf.Round(GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence);
                GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence = GUILayout.HorizontalSlider(
                    GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence,
                    (float)GameSettings.Instance.Configuration.EngineData.MinBotIntelligence,
                    (float)GameSettings.Instance.Configuration.EngineData.MaxBotIntelligence);
                if (Mathf.Round(GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence) != originalBotIntelligenceLevel)
                {
                    PlayerPrefs.SetFloat("LevelOfBotIntelligence", (int)Mathf.Round(GameSettings.Instance.Configuration.GameData.LevelOfBotIntelligence));
                }
                // The player-bot override toggle appears only in multiplayer games.
                if (ShellOptions.IsAMultiplayerGame)
                {
                    GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.PlayerBotOverrideTitle);
                    btnLabel = string.Empty;
                    if (GameSettings.Instance.Configuration.GameData.PlayerBotOverride)
                    {
                        btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.YesButton;
                    }
                    else
                    {
                        btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.NoButton;
                    }
                    if (GUILayout.Button(btnLabel, GUILayout.Height(30)))
                    {
                        GameSettings.Instance.Configuration.GameData.PlayerBotOverride = !GameSettings.Instance.Configuration.GameData.PlayerBotOverride;
                        PlayerPrefs.SetString("PlayerBotOverride", GameSettings.Instance.Configuration.GameData.PlayerBotOverride.ToString());
                    }
                }
            }
        }
        if (ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Settings)
        {
            if (ShellPlayback.CurrentSubScreen == ShellPlayback.SettingSubScreen.Misc)
            {
                string btnLabel = string.Empty;
                // The SynchronizedStart toggle appears only in multiplayer games. The Continue
                // button on Customise Player reads it to choose between Waiting and Countdown.
                if (ShellOptions.IsAMultiplayerGame)
                {
                    GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.SynchronizedStartTitle);

                    btnLabel = string.Empty;
                    if (GameSettings.Instance.Configuration.GameData.SynchronizedStart)
                    {
                        btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.YesButton;
                    }
                    else
                    {
                        btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.NoButton;
                    }
                    if (GUILayout.Button(btnLabel, GUILayout.Height(30)))
                    {
                        GameSettings.Instance.Configuration.GameData.SynchronizedStart = !GameSettings.Instance.Configuration.GameData.SynchronizedStart;
                        PlayerPrefs.SetString("SynchronizedStart", GameSettings.Instance.Configuration.GameData.SynchronizedStart.ToString());
                    }
                }
                // ShowRadar and AutoAim are plain toggles, each saved to PlayerPrefs as "True" or
                // "False".
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.ShowRadarTitle);

                btnLabel = string.Empty;
                if (GameSettings.Instance.Configuration.GameData.ShowRadar)
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.YesButton;
                }
                else
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.NoButton;
                }
                if (GUILayout.Button(btnLabel, GUILayout.Height(30)))
                {
                    GameSettings.Instance.Configuration.GameData.ShowRadar = !GameSettings.Instance.Configuration.GameData.ShowRadar;
                    PlayerPrefs.SetString("ShowRadar", GameSettings.Instance.Configuration.GameData.ShowRadar.ToString());
                }
                GUILayout.Label(interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.AutoAimTitle);

                btnLabel = string.Empty;
                if (GameSettings.Instance.Configuration.GameData.AutoAim)
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.YesButton;
                }
                else
                {
                    btnLabel = interfaceStrings.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.NoButton;
                }
                if (GUILayout.Button(btnLabel, GUILayout.Height(30)))
                {
                    GameSettings.Instance.Configuration.GameData.AutoAim = !GameSettings.Instance.Configuration.GameData.AutoAim;
                    PlayerPrefs.SetString("AutoAim", GameSettings.Instance.Configuration.GameData.AutoAim.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Handler for GameStartedEvent; it only prints. The countdown end is the one path in this
    /// class that raises the event.
    /// </summary>
    public void GameManager_GameStartedEvent()
    {
        print("Starting Game");
    }

	/// <summary>
	/// Stops a running server or connection, then reloads the scene.
	/// </summary>
	public void GameManager_GameEndedEvent()
	{
        print("Ending Game");
        if (Network.peerType != NetworkPeerType.Disconnected)
            NetworkManager.Instance.StartOrStopServer();
        Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Handler for SceneManager.GameFeedbackEvent; it only prints.
	/// </summary>
	private void GameManager_GameFeedbackEvent()
	{
        print("Calculating Feedback!");
	}

	/// <summary>
	/// The port typed into a port field, or the port it had when the text is not a number.
	/// </summary>
	int PortField(string text, int port)
	{
		// Example: "7777" gives 7777, while "" or "77a" keeps the old port. A value too big for an
		// int also keeps it. A signed entry such as "-5" parses and is returned as -5.
		int typed;
		return int.TryParse(text, out typed) ? typed : port;
	}

	public void GameManager_PlayerInstantiatedEvent(GameObject player)
	{
		try
		{
			// Puts the new player's controller in the TPS mode with side-step off. The catch also
			// covers a player without a TP_Controller, where GetComponent returns null and the
			// member access throws.
			player.GetComponent<TP_Controller>().ControlMode = TP_Controller.ControlType.TPS;
			player.GetComponent<TP_Controller>().EnableSideStep = false;
		}
		catch(Exception e)
		{
			print("Set Camera Error: " + e.Message);
		}
	}
}
