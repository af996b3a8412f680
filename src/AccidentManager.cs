/*
 * Shows an accident screen with a message and a continue button that restarts the level. Code
 * elsewhere reaches the component through the static Instance set in Awake and calls
 * ThrowNewAccidentEvent. That call notifies the static event's subscribers, switches the shared
 * shell screen to Accident and stores the cause and message. Update and OnGUI do nothing until
 * that screen is active. OnGUI then draws a centred box, titled with the working mission's name,
 * around the stored message.
 */
using UnityEngine;

public class AccidentManager : MonoBehaviour 
{
	public static AccidentManager Instance;


	public delegate void AccidentEventHandler(string cause, string message);
	/// <summary>
	/// The event is static, so subscriptions outlive any one instance; Start adds this instance's
	/// handler and OnDestroy removes it, so a reloaded scene does not keep the destroyed object's
	/// handler.
	/// </summary>
	public static event AccidentEventHandler AccidentEvent;

	public string Message;

	public string Cause;

    public AccidentGUI AccidentGUI;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		AccidentEvent += new AccidentEventHandler(AccidentManager_AccidentEvent); 
	}

	void Update()
	{
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Accident)
        {
            return;
        }
        
	}

	void OnGUI()
	{
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Accident)
        {
            
            return;
        }

        // Integer centring: with the default 600x380 frame on a 1280x720 screen, the box starts at
        // (340, 170).
        GUILayout.BeginArea(new Rect((Screen.width - AccidentGUI.FrameWidth) / 2, (Screen.height - AccidentGUI.FrameHeight) / 2, AccidentGUI.FrameWidth, AccidentGUI.FrameHeight), TaskManager.Instance.WorkingMission.Name, GUI.skin.box);
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
            GUILayout.Space(10);
            GUILayout.Label(Message);
        GUILayout.EndHorizontal();

        // The nested area's coordinates are relative to the outer box: with the default frame it
        // is 40 pixels tall, starts at y 330 and is inset 10 pixels on each side.
        GUILayout.BeginArea(new Rect(10, AccidentGUI.FrameHeight - 50, AccidentGUI.FrameWidth - 20, 40));

        GUILayout.BeginHorizontal();
        // Flexible space on both sides centres the 200-pixel button.
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ContinueButton, GUILayout.Width(200), GUILayout.Height(30)))
        {
            // Like the Pause menu's Quit, it stops a running server, then reloading the current
            // scene restarts the level.
            if (Network.peerType != NetworkPeerType.Disconnected)
                NetworkManager.Instance.StartOrStopServer();
            Application.LoadLevel(Application.loadedLevelName);
            
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        GUILayout.EndArea();
	}

	public void ThrowNewAccidentEvent(string cause, string message)
	{
		// Invoking a static event with no subscribers would throw, hence the null check; listeners
		// run before the screen switches and before Cause and Message change.
		if (AccidentEvent != null)
		{
			AccidentEvent(cause, message);
		}

		// Once this is Accident, Update and OnGUI stop returning early, and the next OnGUI pass
		// reads the Message assigned just below.
		GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Accident;

		Cause = cause;
		Message = message;
	}

	void AccidentManager_AccidentEvent (string cause, string message)
	{



	}

	void OnDestroy()
	{
		AccidentEvent -= new AccidentEventHandler(AccidentManager_AccidentEvent);
	}


}

[System.Serializable]
public class AccidentGUI
{
    public int FrameWidth = 600;
    public int FrameHeight = 380;
}
