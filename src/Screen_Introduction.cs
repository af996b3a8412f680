using UnityEngine;

public class Screen_Introduction : GenericScreen {

	public Rect MenuBox = new Rect(0, 0, 300, 245);
	public int ButtonHeight = 40;
	public Screen_Introduction(){ }
	// Awake is called when the script instance is being loaded.
	public override void Awake() {
		base.Awake();
	}
	
	// Triggered before any of the update functions are called
	public override void Start() {
		base.Start();
		ThisScreen = ShellPlayback.GameScreen.Introduction;
		// When multiplayer is not offered the multiplayer button is hidden and the
		// height of the menu is shortened to match.
		if (!GameManager.Instance.ShellOptions.IsAMultiplayerGame ) {
			// The 15 matches the GUILayout.Space(10) after the multiplayer button plus some
			// margin, so the box stays snug around the remaining buttons.
			MenuBox.height -= ButtonHeight + 15;
		}
	}
	
	// Triggered on every frame
	public override void Update() {
		if(CurrentScreen != ThisScreen) return;
		base.Update();
	}
	
	// Triggered after the update functions are called
	public override void LateUpdate() {
		if(CurrentScreen != ThisScreen) return;
		base.LateUpdate();
	}
	
	
	// GUI content for the main menu
	public override void OnGUIContent() {
		base.OnGUIContent();
		// Base GUI content is drawn first even when this screen is not the current one.
		if(CurrentScreen != ThisScreen) return;
		// Recentred on every GUI pass so the menu follows Background's size; only the position
		// changes, and the width and height set in Start are kept.
		MenuBox = new Rect((Background.width - MenuBox.width ) / 2, (Background.height - MenuBox.height) / 2, MenuBox.width, MenuBox.height);
		string TitleString = InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].TitleStrings.MainMenuTitle;
		GUILayout.BeginArea(MenuBox, TitleString, GUI.skin.box);
		GUILayout.Space(20);
		
		// While a network session is already running, single player is greyed out so the player
		// cannot start a local game on top of it.
		if(GameManager.Instance.ShellOptions.IsAMultiplayerGame && Network.peerType != NetworkPeerType.Disconnected) 
			GUI.enabled = false;

		// Single Player
		if (GUILayout.Button(InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.SinglePlayerButton, GUILayout.Height(ButtonHeight)))
		{
			GameManager.Instance.ShellPlayback.CurrentGameType = ShellPlayback.GameType.SinglePlayer;
			NetworkManager.Instance.StartOrStopServer();
			if( GameManager.Instance.ShellOptions.CanCustomisePlayer == true ){
				GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.CustomisePlayer;
			}else{
				GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Information;
			}
		}
		// Re-enabled right after the single-player button so only that button is affected by the
		// disabled state above.
		GUI.enabled = true;
		GUILayout.Space(10);
		
		// Multiplayer
		if (GameManager.Instance.ShellOptions.IsAMultiplayerGame){
			if (GUILayout.Button(InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.MultiPlayerButton, GUILayout.Height(ButtonHeight)) )
			{
			GameManager.Instance.ShellPlayback.CurrentGameType = ShellPlayback.GameType.MultiPlayer;
			// A fresh multiplayer start clears counts and server/client flags before the
			// connection screen; an existing session skips straight ahead.
			if( Network.peerType == NetworkPeerType.Disconnected ){
				NetworkManager.Instance.NumPlayersConnected = 0;
				NetworkManager.Instance.NumPlayersReady = 0;
				GameManager.Instance.setUpAServer = false;
				GameManager.Instance.connectToAServer = false;
				GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.SetConnection;
			}else{
				if( GameManager.Instance.ShellOptions.CanCustomisePlayer == true ){
					GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.CustomisePlayer;
				}else{
					GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
				}
			}
		}

			GUILayout.Space(10);
		}
		
		// Game Settings

		
		if (GUILayout.Button(InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.GameSettingButton, GUILayout.Height(ButtonHeight)))
		{
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Settings;
		}
		
		GUILayout.Space(10);
		
		// Exit
		if (Application.isWebPlayer || Application.isEditor){
			GUI.enabled = false;	
		}
		
		if (GUILayout.Button(InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ExitGameButton, GUILayout.Height(ButtonHeight))) {
			// Checked again because a click can still arrive in those environments.
			if(!Application.isWebPlayer && !Application.isEditor) 
				Application.Quit();
		}
		
		if (Application.isWebPlayer || Application.isEditor){
			GUI.enabled = true;	
		}

		GUILayout.EndArea();
	}
	
	// GUI content for the bottom bar
	public override void OnGUIBottomBar() {
		base.OnGUIBottomBar();
	}
	
	
	// OnGUI is called for rendering and handling GUI events.
	public override void OnGUI() {
		base.OnGUI();
		if(CurrentScreen != ThisScreen) return;
	}
	
	// Triggered when the instance is destoryed
	public override void OnDestroy() {
		base.OnDestroy();
	}
	
}
