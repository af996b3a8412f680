/*
 * Attaches an interaction to a trigger collider. When a collider that is not on the ignore list
 * enters and the action is not Null, pressing the Action button runs the action. For Talk, that
 * hands this trigger to the conversation manager and puts the scene into the Talking state. Start
 * caches the shared singletons, can spawn an NPC avatar as a child, and for Talk loads the
 * conversation XML for the current language. OnGUI shows the prompt only during gameplay and only
 * while no conversation or scene action is running.
 */
using UnityEngine;
using System;
using NorsaNex.LoadSaveAndSerialise;
using System.Collections.Generic;

public class TriggerScript : MonoBehaviour {

	//SCRIPT REFERENCES
	InterfaceStrings interfaceStrings;
	GameManager gameManager;
	ConvoManager convoManager;
	SceneManager sceneManager;
	GameSettings gameSettings;

	//IMPORTED CLASSES
		public string FilePath = "Conversation_T.xml";
		/// <summary>
		/// Overwritten from the language list in InitialiseConversation; Update compares it with
		/// the current selection to detect a language change.
		/// </summary>
		public string Language = "English";
		public string ConvoName = "Conversation 2";
		
	public Animator PathMovement;
	public Animator AvatarMotion;
	
	/// <summary>
	/// Set in the inspector to a prefab; InstantiateAvatar replaces it with the spawned copy.
	/// </summary>
	public GameObject MyAvatar;
	public string AvatarName;
	public Vector3 AvatarLocation;
	public Vector3 AvatarRotation;
	public CharacterController Controller;
	
	public string TriggerCaller;
	/// <summary>
	/// Colliders with these names neither show nor hide the prompt.
	/// </summary>
	public List<string> IgnoreList;
	
	/// <summary>
	/// Set on a counted enter and cleared on a counted exit, so the first exit hides the prompt
	/// even if another collider is still inside.
	/// </summary>
	bool showActionName;
	public ActionType Action;

	//GUI AND STYLE
		public GUISkin GameShellSkin;
		
	public Conversation Conversation;
	public Dictionary<string, Element> ElementDictionary;
	
	public Element WorkingElement;
	public Answer WorkingAnswer;
	public int WorkingAnswerID;
	public string DefaultStartElement; //Copy for Triggered Dialogue
	public string CurrentStartElement;

	//ADD BY DEFAULT
		public List<string> TaskStartPoints;
	
	public bool IsPlaying = false;
	public bool SwapCameraOnUpdate = true;

	//TRIGGER ACTION TYPES
	public enum ActionType {
		Null,
		Talk,
		Read,
		Use,
		Sit,
		Stand,
		Open,
		Close,
		Quiz
	}

	// Use this for initialization
	void Start () {
		//Script Refs
			interfaceStrings = InterfaceStrings.Instance;
			gameManager = GameManager.Instance;
			convoManager = ConvoManager.Instance;
			sceneManager = SceneManager.Instance;
			gameSettings = GameSettings.Instance;

		//Initialise Avatar
			if (MyAvatar != null) {
				InstantiateAvatar();
			}

		//Initialise Conversation
			if (Action == ActionType.Talk) {
				InitialiseConversation ();
			}
	}

	/// <summary>
	/// If the load throws, the message is logged and the previous Conversation is kept. With the
	/// default FilePath and a language entry of English, the path is the streaming assets folder
	/// followed by /English/Conversation_T.xml.
	/// </summary>
	public void InitialiseConversation()
	{
		//Create Filepath
			Language = interfaceStrings.LanguageList[gameSettings.CurrentLanguage];
			if (FilePath == null || Language == null) {
				return;
			}
		
			string filePath = Application.streamingAssetsPath + "/" + Language + "/" + FilePath;
			try {
				//LOAD CONVERSATION
				Conversation = LoadSaveSerialiseXml.LoadFileViaPath<Conversation>(filePath);
			} catch (Exception e) {
				print("Conversation load error: " + e.Message.ToString());
				return;
			}

			//Rename Conversation based off Reference - Determines where Conversation has been activated from.
				Conversation.Name = ConvoName;
	}

	//CALL ON START() | INSTANTIATE PERSON BETWEEN PATHS
	void InstantiateAvatar() {
		// Position defaults to this trigger's, but rotation is always taken from AvatarRotation as
		// Euler angles, so a zero AvatarRotation gives identity rather than the trigger's
		// rotation.
		Vector3 location = transform.position;
		Quaternion rotation = transform.rotation;

		if(AvatarLocation != new Vector3()) {
			location = AvatarLocation;
		}
		rotation = Quaternion.Euler (AvatarRotation);

		MyAvatar = (GameObject)Instantiate(MyAvatar, location, rotation);
		// Only a copy with a CharacterController is set up as an NPC: its controller, motor and
		// camera script are disabled, and it is renamed, tagged and parented. Otherwise it stays
		// unparented and AvatarMotion stays unset.
		if(MyAvatar.GetComponent<CharacterController>() != null) {
			Controller = MyAvatar.GetComponent<CharacterController>();
			MyAvatar.GetComponent<TP_Controller>().IsNpcBot = true;
			MyAvatar.GetComponent<TP_Controller>().enabled = false;
			MyAvatar.GetComponent<TP_Motor>().enabled = false;
			MyAvatar.GetComponentInChildren<Camera>().tag = "PlayerCamera";
			MyAvatar.GetComponentInChildren<Camera>().GetComponent<TP_Camera>().enabled = false;
			MyAvatar.tag = "NPC";
			MyAvatar.name = AvatarName;

		//GENERAL VARIABLES
			MyAvatar.transform.parent = this.gameObject.transform;
			AvatarMotion = MyAvatar.GetComponent<Animator>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay) {
			return;
		}
		if (Action == ActionType.Talk) {
			// Language is updated before the load is tried, so a failed reload is not retried
			// until the selection changes again.
			if (Language != interfaceStrings.LanguageList[gameSettings.CurrentLanguage])
				InitialiseConversation();
		}
		//ENABLE PROMPT
		if(showActionName && Input.GetButtonDown("Action")) {
			CallAction();
		}
	}
	
	void OnTriggerEnter(Collider other) {
	 	foreach(string name in IgnoreList) {
			if(other.gameObject.name == name) {
				return;
			}
		}
		
		if (Action == ActionType.Null) {
			return;
		}
		
		print( "Enter: " + other.gameObject.name);
		showActionName = true;
	}
	
	void OnTriggerExit(Collider other) {
		foreach(string name in IgnoreList) {
			if(other.gameObject.name == name) {
				return;
			}
		}
		
		if (Action == ActionType.Null) {
			return;
		}
		
		print( "Exit: " + other.gameObject.name);
		showActionName = false;
	}
	
	void OnTriggerStay(Collider other) {
		foreach(string name in IgnoreList) {
			if(other.gameObject.name == name) {
				return;
			}
		}
	}
	
	void CallAction() {
		print("Action: " + Action + " called on: " + this.gameObject.name);

		// Only Talk does anything; the other values leave the switch without effect.
		switch (Action) {
			case ActionType.Null:
				break;
			case ActionType.Talk:
				CallConversation();
				break;
			case ActionType.Read:
				break;
			case ActionType.Use:
				break;
		}
	}
	
	//LINK TO ANY ANIMATION EVENTS
	void AnimationTriggerSpeed(float speed) {
		AvatarMotion.SetFloat("Speed", speed);
	}

	//DIRECT NPCs ANIMATION LOOKATS to new elements during convo
	void AnimationTriggerElement(string convoID) {
		// A plain ID moves the running conversation to that element. A pair such as "Door,E5"
		// instead sets start element E5 on the TriggerScript of object Door, or on its root's. In
		// both cases the avatar's speed is then set to 0.
		if (!convoID.Contains (",")) {
			convoManager.SetNextElement (convoID);
		} else {
			print ("Animation data: " + convoID);
			string[] var = convoID.Split(',');
			string name = var[0];
			string id = var[1];
			print("Object Name: " + name);
			print("Convo ID: " + id);
		
			//scan for triggerscript now
			if(GameObject.Find (name).GetComponent<TriggerScript>() != null) {
				GameObject.Find (name).GetComponent<TriggerScript>().CurrentStartElement = id;
			} else {
				GameObject.Find (name).transform.root.GetComponent<TriggerScript>().CurrentStartElement = id;
			}
		}

		AvatarMotion.SetFloat("Speed", 0);
	}

	//CALL TRIGGER CONVERSATION WITH A STARTING POINT
	public void CallConversation(string start) {
		// Stored before the guards in CallConversation, so the start point is kept even when the
		// call is refused.
		CurrentStartElement = start;
		CallConversation();
	}

	public void OverrideWorkingElement(string id) {
		try {
			WorkingElement = ElementDictionary[id];
		} catch(KeyNotFoundException) {
			print("Cannot find working element");
		}
	}
			
	//CALLS CONVERSATION
	public void CallConversation() {
		// These guards stop a second trigger from taking over a running conversation or another
		// scene action.
		if (convoManager.PlayingConversation) {
			return;
		}
		if(sceneManager.State != SceneManager.ActionState.Nothing) {
			return;
		}

		//START CONVERSATION
		print("Setting Conversation: " + Conversation.Name);
		// This method plays nothing itself; it registers this trigger, sets the scene state and
		// stops the player.
		convoManager.CurrentTrigger = this;
		sceneManager.State = SceneManager.ActionState.Talking;

		if (gameManager.Player != null) {
			gameManager.Player.GetComponent<TP_Motor>().OverrideSpeed(0);
			gameManager.Player.GetComponent<TP_Motor>().OverrideStrafe(0);
		}
	}
	
	void OnGUI() {
		//Scenario Gamescreen - disable all functions within this trigger 'block'.
			if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay) {
				return;
			}
		if (convoManager.PlayingConversation) {
			return;
		}
		if (sceneManager.State != SceneManager.ActionState.Nothing) {
			return;
		}
		if (showActionName) {
			Rect actionBox = TaskManager.Instance.ActionBox;
			// ActionBox.xMin is used as an offset from the right edge: on a 1920-wide screen with
			// an xMin of 300, the box starts at x 1620.
			Rect adjustedPos = new Rect(Screen.width-actionBox.xMin, actionBox.yMin, actionBox.width, actionBox.height);
			GUILayout.BeginArea(adjustedPos, GUI.skin.box);
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				int curLang = GameSettings.Instance.CurrentLanguage;

				// Triggers other than Talk show their action's name. For Talk, language index 2 gets
				// the German label; every other index falls back to English.
				if (Action != ActionType.Talk) {
					GUILayout.Label (Action.ToString());
				} else if (curLang == 2) {
					GUILayout.Label ("Sprechen");
				} else {
					GUILayout.Label ("Speak");	
				}

				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
}
