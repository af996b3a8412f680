/*
 * Tracks the current shell screen and sub-screens and the chosen game, connection, client and
 * match types, using nested enums. Setting CurrentGameScreen stores the old value in
 * PreviousScreen and then raises the static ScreenUpdateEvent with the new screen, so each
 * listener learns of every change. The other current fields are plain and raise nothing.
 */
using UnityEngine;

using System;
using System.IO;
using System.Xml.Serialization;

//=======================================================
//===================SHELL PLAYBACK======================
//=======================================================

[System.Serializable]
public class ShellPlayback {


    //Used for Playback of Shell Pages
    public enum GameScreen{
        FirstRun,
        Splash, 
        Introduction, 
        Settings,
        SetConnection,
        Connecting,
        CustomisePlayer,
        GamePlay, 
        Pause,
        Waiting,
        Countdown,
        GameOptions, 
        Conversation,
        Reading,
        Mission,
        Inventory,
        Feedback,
        MapScreen,
        HelpScreen,
        Information,
        Instructions,
        Accident,
        InstructionsInPause,
        Activity,
        QuickLinks,
        FeedbackVelnefen,
        /// <summary>
        /// BottomBar uses this last value as its default target screen.
        /// </summary>
        Null
      
    };

    

    public enum SettingSubScreen{
        Information,
        Multiplayer,
        Settings,
        Level,
        Bots,
        Misc,
        About,
        Controls,
        Update,
        Help,
        Host,
        Client,
        Match,
        Reset,
        Audio
    };

    public enum GameType{
       SinglePlayer,
        MultiPlayer
    };

    public enum ConnectSubScreen{
        SelectConnection,
        SetupServer,
        SetupClient
    };


    public enum ConnectionType {
        Host,
        Client
    };

    public enum ClientConnection{
        Manual,
        Automatic
    };

    public enum MatchType
    {
        DeathMatch,
        Team,
        CoOp
    };


    /// <summary>
    /// Static, so handlers hear screen changes from every ShellPlayback instance until they
    /// unsubscribe.
    /// </summary>
    public static event ScreenUpdateEventHandler ScreenUpdateEvent;  
    public delegate void ScreenUpdateEventHandler(GameScreen screen);

    /// <summary>
    /// Starts at FirstRun, the enum's zero value, until the property is first set.
    /// </summary>
    GameScreen currentScreen;
    public GameScreen PreviousScreen;

    public GameScreen CurrentGameScreen{
        get{ return currentScreen; }
        // Runs even when the value is unchanged, in which case PreviousScreen becomes equal to the
        // current screen; going from Pause to GamePlay leaves PreviousScreen as Pause.
        set{
            PreviousScreen = currentScreen;
            currentScreen = value;
            // Checked because invoking an event with no handlers would throw.
            if(ScreenUpdateEvent != null)
			ScreenUpdateEvent(currentScreen);
        }
    }

    public ConnectSubScreen CurrentConnectSubScreen;
    public MatchType CurrentMatchType;
    public SettingSubScreen CurrentSubScreen;
    public ConnectionType CurrentConnectionType;
    public ClientConnection CurrentClientConnection;
    public GameType CurrentGameType;


}
