/*
 * Runs an action when the player is inside a trigger and presses the Action button. Entering the
 * collider, unless the object's name is on IgnoreList, raises InteractionActiveEvent and shows the
 * action name; CallAction then checks the required item before PerformAction applies effects.
 * PerformAction completes or sets mission tasks, sets the access level, moves items from a local
 * inventory, adds or reactivates map items and starts success feedback. Update counts down the
 * error and success timers, and OnGUI draws the action label, the feedback boxes and the
 * informative text in the language kept current by the GameSettings event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Interaction : MonoBehaviour
{

    /// <summary>
    /// Item the player must hold for the action to run; null or empty means no item is needed.
    /// </summary>
    public string RequiredItem;
	public int AccessLevel;
	/// <summary>
	/// Name and index of the current language, copied in Start and on each language change; the
	/// index selects the entry in Messages.Informatives.
	/// </summary>
	protected string Language;
	protected int LanguageId;
	public InformationGUI InfoGUI;
	/// <summary>
	/// Gates the informative box in OnGUI; only OnGUI reads it in this class.
	/// </summary>
	protected bool Active;

	/// <summary>
	/// Set to this in Start and sent with InteractionActiveEvent, so it is null until Start has
	/// run.
	/// </summary>
	private Interaction Instance;

	/// <summary>
	/// Seconds left on the error and success boxes; each restarts from MessagePeriod when its box
	/// is shown.
	/// </summary>
	private float CurrentMessageTime;
	private float CurrentSuccessTime;
	/// <summary>
	/// Seconds each feedback box stays up, 2 by default.
	/// </summary>
	public float MessagePeriod = 2;

	public enum ActionType
    {
        Null,
        Use,
        Read,
        Door,
        Cache,
        Open,
        Pickup
    };

	/// <summary>
	/// Object names whose trigger events are skipped; Contains is called on every trigger event, so
	/// the list must not be null.
	/// </summary>
	public List<string> IgnoreList;
    /// <summary>
    /// True after a non-ignored collider enters and false after one exits; it gates both the Action
    /// button and the action label.
    /// </summary>
    private bool showActionName;
    /// <summary>
    /// Set by subclasses, as Interaction_Cache does in Start; its name becomes the label shown in
    /// OnGUI.
    /// </summary>
    protected ActionType Action;

    protected bool ShowErrorFeedback;
    protected bool ShowSuccessFeedback;

    /// <summary>
    /// Indexes into Messages.Errors and Messages.Successes; nothing here changes them, so they stay
    /// 0 and the first message is used.
    /// </summary>
    private int CurrentError;
    private int CurrentSuccess;

	public InteractionMessages Messages;
	public InteractionEffects Effects;

    public InteractionInventory Inventory;
	public List<MapItem> MapItems;
	
    public delegate void InteractionActiveHandler(bool state, Interaction interaction);
    /// <summary>
    /// Static, so each handler hears every interaction: true with the instance on trigger enter,
    /// false on exit.
    /// </summary>
    public static event InteractionActiveHandler InteractionActiveEvent;

	protected string actionString;

    /// <summary>
    /// Creates empty message, effect and GUI objects when none were assigned so later code can read
    /// their members, then subscribes to language changes and copies the current language.
    /// </summary>
    protected virtual void Start()
    {
        Instance = this;
		CurrentMessageTime = MessagePeriod;

		if(Messages == null)
			Messages = new InteractionMessages();

		if(Effects == null)
			Effects = new InteractionEffects();
		
		if(InfoGUI == null)
			InfoGUI = new InformationGUI();

		// OnDestroy removes this handler, so a destroyed component stops receiving language
		// changes.
		GameSettings.LanguageChangedEvent += new GameSettings.LanguageChangedEventHandler(GameSettings_LanguageChangedEvent);
		LanguageId = GameSettings.Instance.CurrentLanguage;
		Language = GameSettings.Instance.LanguageString;
    }

    protected virtual void Update()
    {
	    if (Input.GetButtonDown("Action"))
        {
            if (showActionName) //prevent actions without trigger
            {
                CallAction();
            }
        }        

		// Error and success each have their own timer.
		if(ShowErrorFeedback){
            // Example: with MessagePeriod 2 at 60 frames a second the box stays for about 120
            // frames, and the timer is then reset to 2 ready for the next display.
            CurrentMessageTime -= Time.deltaTime;
            if (CurrentMessageTime <= 0)
            {
				CurrentMessageTime = MessagePeriod;
                ShowErrorFeedback = false;
            }           
		}
		
		if(ShowSuccessFeedback){
            CurrentSuccessTime -= Time.deltaTime;
            if (CurrentSuccessTime <= 0)
            {
				CurrentSuccessTime = MessagePeriod;
                ShowSuccessFeedback = false;
            }              
        }
    }

    protected virtual void LateUpdate()
    {

    }
	
    /// <summary>
    /// Returns at once when GameManager holds another active interaction; otherwise draws in order
    /// the action label, which needs the GamePlay screen, then the error box, the success box and
    /// the informative box, which appear on any screen.
    /// </summary>
    protected virtual void OnGUI()
    {
        if (GameManager.Instance.CurrentActiveInteraction != this && GameManager.Instance.CurrentActiveInteraction != null) {
			return;
		}

        if (actionString == string.Empty)
            actionString = Action.ToString();        
        
		if(showActionName && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay)
        {
			Rect ab = TaskManager.Instance.ActionBox;
			// ab.xMin is taken as a distance from the right edge: with xMin 150 on a 1024-wide
			// screen the box starts at x 874.
			Rect r = new Rect() {x= Screen.width - ab.xMin, y= ab.yMin, width= ab.width, height= ab.height};
            GUILayout.BeginArea(r, GUI.skin.box);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(actionString);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        if(ShowErrorFeedback)
        {
			float w = TaskManager.Instance.AlertBox.width; 
			float h = TaskManager.Instance.AlertBox.height;
			// Only the AlertBox size is used and its position is ignored; Screen.width / 2 is
			// integer division, so a width of 1025 gives 512 before the half box width is
			// subtracted.
			float x = (Screen.width / 2) - w / 2;
			float y = (Screen.height / 2) - h / 2;
			
			GUILayout.BeginArea(new Rect(x, y, w, h), GUI.skin.box);
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();	
            // CallAction only sets ShowErrorFeedback when Errors has an entry at CurrentError, so
            // this index exists when the box is drawn.
            GUILayout.Label(Messages.Errors[CurrentError]);           
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea(); 
        }

        if(ShowSuccessFeedback)
        {
			float w = TaskManager.Instance.AlertBox.width; 
			float h = TaskManager.Instance.AlertBox.height; 
			float x = (Screen.width / 2) - w / 2; 
			float y = (Screen.height / 2) - h / 2;
			
			GUILayout.BeginArea(new Rect(x, y, w, h), GUI.skin.box);
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// PerformAction only sets ShowSuccessFeedback when Successes has at least one entry,
			// and CurrentSuccess stays 0.
			GUILayout.Label(Messages.Successes[CurrentSuccess]);                  
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea(); 
        }
		
		
        // Depends on Active alone, not on showActionName or the current screen.
        if(Active && Messages != null && Messages.Informatives != null && Messages.Informatives.Count > 0 )
        {
            string message;
            // Informatives is indexed by language id; a language without an entry gets the
            // missing-message text.
            if (Messages.Informatives.Count <= LanguageId || Messages.Informatives[LanguageId] == null)
                message = "Missing Message for: " + Language;
            else
                message = Messages.Informatives[LanguageId];

			// Placed at InfoGUI.Box, whose default centre comes from the screen size when it was
			// created.
			GUILayout.BeginArea(InfoGUI.Box, GUI.skin.box);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
            GUILayout.Label(message);
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
			GUILayout.EndArea();
        }

        // Cleared on every call so the label is rebuilt from Action on the next GUI event.
        actionString = string.Empty;
    }


    /// <summary>
    /// A new delegate over the same method equals the one added in Start, so this removes that
    /// subscription.
    /// </summary>
    protected virtual void OnDestroy()
    {
		GameSettings.LanguageChangedEvent -= new GameSettings.LanguageChangedEventHandler(GameSettings_LanguageChangedEvent);
	}

    /// <summary>
    /// Exact name match against IgnoreList; any other collider broadcasts activation and enables
    /// the label and the Action button.
    /// </summary>
    private  void OnTriggerEnter(Collider other)
    {
        if (IgnoreList.Contains(other.gameObject.name))
        {
            return;
        }

        Debug.Log("Collision Enter: " + other.gameObject.name);

        if (InteractionActiveEvent != null)
        {
            InteractionActiveEvent(true, Instance);
        }

        showActionName = true;
    }

    /// <summary>
    /// Any non-ignored collider leaving broadcasts deactivation and clears showActionName, whether
    /// or not others are still inside.
    /// </summary>
    private  void OnTriggerExit(Collider other)
    {
        if (IgnoreList.Contains(other.gameObject.name))
        {
            return;
        }

        Debug.Log("Collision Exit: " + other.gameObject.name);

        if (InteractionActiveEvent != null)
        {
            InteractionActiveEvent(false, Instance);
        }

        showActionName = false;
    }

    private  void OnTriggerStay(Collider other)
    {
        if (IgnoreList.Contains(other.gameObject.name))
        {          
            return;
        }
    }

    //Primary Action
    protected virtual void CallAction()
    {

        // Does nothing during a conversation. Runs PerformAction when no item is required or the
        // player inventory holds it; otherwise shows the error box, but only when it is not
        // already shown and Errors has an entry at CurrentError.
        if (ConvoManager.Instance.Talking || ConvoManager.Instance.PlayingConversation) {
            return;
        }


        Debug.Log("Calling Action!");
        if (this.RequiredItem == null || this.RequiredItem == string.Empty)
        {
            PerformAction();

        }
        else if (InventoryManager.Instance.IsItemInPlayerInventory(this.RequiredItem))
        {
            PerformAction();
        }
        else
        {
            //Display an error message. Uses the Errors Collection
            if (ShowErrorFeedback == false && Messages.Errors != null && Messages.Errors.Count > CurrentError)
            {
                // Skipping while the box is already up keeps repeated presses from restarting its
                // timer.
                ShowErrorFeedback = true;
                CurrentMessageTime = MessagePeriod;
                Debug.Log("Feedback: " + Messages.Errors[CurrentError]);
            }

        }
    }
	
    /// <summary>
    /// Applies effects in a fixed order: toggle the activity in progress, complete tasks, start
    /// tasks, set the access level, move inventory, update map items, then show success feedback.
    /// </summary>
    protected virtual void PerformAction()
    {
        if (ConvoManager.Instance.Talking)
            return;

        if (TaskManager.Instance.PerformingActivity != null)
        {
            // Flips Activated, so each action switches the activity in progress on or off.
            TaskManager.Instance.PerformingActivity.Activated = !TaskManager.Instance.PerformingActivity.Activated;
        }

        Debug.Log("Performing Action!");

        //Process Effects- Complete Task
        if (Effects.CompTask != null && Effects.CompTask != string.Empty)
        {
            TaskManager.Instance.CompleteMissionTaskStatus(Effects.CompTask, true);
        }
        // With both names set the subtask is completed under CompTask; with only CompSubTask set
        // the one-argument overload is used instead.
        if (Effects.CompSubTask != null && Effects.CompSubTask != string.Empty && Effects.CompTask != null && Effects.CompTask != string.Empty)
        {
            TaskManager.Instance.CompleteMissionSubTaskStatus(Effects.CompTask, Effects.CompSubTask, true);
        }
        else if (Effects.CompSubTask != null && Effects.CompSubTask != string.Empty)
        {
            if (Effects.CompTask == null || Effects.CompTask == string.Empty)
            {
                TaskManager.Instance.CompleteMissionSubTaskStatus(Effects.CompSubTask, true);
            }
        }

        //Process Effects- Add New Task
        if (Effects.NewTask != null && Effects.NewTask != string.Empty)
        {
            TaskManager.Instance.SetCurrentMissionTask(Effects.NewTask);
        }
        // NewSubTask takes effect only together with NewTask; on its own it is ignored.
        if (Effects.NewSubTask != null && Effects.NewSubTask != string.Empty && Effects.NewTask != null && Effects.NewTask != string.Empty)
        {
            TaskManager.Instance.SetCurrentMissionSubTask(Effects.NewTask, Effects.NewSubTask);
        }

        //Process Effects- Set Access Level
        if (Effects.SetsAccessLevel != 0)
        {
            // Zero means no change; any other value, negative included, replaces the player's
            // access level.
            GameManager.Instance.PlayerAccessLevel = Effects.SetsAccessLevel;
        }

        //Process Inventory
        if (this.Inventory != null && this.Inventory.Local != null)
        {
            // With a Destination object its InventoryScript inventory receives the items; without
            // one the player inventory does.
            if (this.Inventory.Destination != null)
            {
                // A Destination without InventoryScript throws here and is only logged, leaving
                // every local item in place.
                try
                {
                    Inventory destination = this.Inventory.Destination.GetComponent<InventoryScript>().Inventory;
                    // Walks backwards so RemoveAt does not shift items still to be visited; items
                    // already in the destination stay in Local. Example: Local [A, B, C] with B
                    // already in the destination ends as Local [B], and the destination gains C
                    // then A.
                    for (int i = (this.Inventory.Local.Items.Count - 1); i >= 0; i--)
                    {
                        InventoryItem obj = this.Inventory.Local.Items[i];

                        if (!destination.Items.Contains(obj))
                        {
                            destination.Items.Add(obj);
                            this.Inventory.Local.Items.RemoveAt(i);
                        }

                    }
                }
                catch (Exception e)
                {
                    Debug.Log("Cannot find Inventory & or Inventory Item: " + e.Message.ToString());
                }
            }
            else
            {
                // Same backwards transfer into the player inventory, but outside any try, so an
                // exception here leaves PerformAction.
                Inventory destination = InventoryManager.Instance.PlayerInventory;
                for (int i = (this.Inventory.Local.Items.Count - 1); i >= 0; i--)
                {
                    InventoryItem obj = this.Inventory.Local.Items[i];

                    if (!destination.Items.Contains(obj))
                    {
                        destination.Items.Add(obj);
                        this.Inventory.Local.Items.RemoveAt(i);
                    }

                }
            }
        }
        //Process Effects- Add Map Items
        try
        {
			// Runs only when MapManager exists and MapItems has entries; an exception in the loop
			// is logged and the rest of PerformAction still runs.
			if(MapItems != null && MapItems.Count >= 1 && MapManager.Instance != null){
            // Backwards, so new items are appended in reverse: [M1, M2] with neither known adds M2
            // and then M1.
            for (int i = (MapItems.Count - 1); i >= 0; i--)
            {
                bool exist = false;
                for (int j = 0; j < MapManager.Instance.MapItems.Count; j++)
                {
                    // Map items are matched by their first name, which every item has; a match is
                    // reactivated instead of added twice.
                    if (MapManager.Instance.MapItems[j].Name[0] == MapItems[i].Name[0])
                    {
                        exist = true;
                        MapManager.Instance.MapItems[j].Active = true;
                        break;
                    }
                }

                if (!exist)
                {
                    MapManager.Instance.MapItems.Add(MapItems[i]);
                }

            }
			}
        }
        catch (Exception e)
        {
            Debug.Log("Failed to update map item: " + e.Message.ToString());
        }


        //Process Effects- success Message
        if (Messages.Successes != null && Messages.Successes.Count >= 1 && ShowSuccessFeedback == false)
        {
            // Only starts when the box is not already showing and Successes is not empty, so
            // repeated actions do not restart the timer.
            ShowSuccessFeedback = true;
            CurrentSuccessTime = MessagePeriod;
            Debug.Log("Feedback: " + Messages.Successes[CurrentSuccess]);
        }
    }

	/// <summary>
	/// Empty here; overrides run right after Language and LanguageId are updated.
	/// </summary>
	protected virtual void ResetLanguage(){
	}

     /// <summary>
     /// Stores the new name and index before ResetLanguage so overrides see the new values.
     /// </summary>
     protected virtual void GameSettings_LanguageChangedEvent(string language, int id) {
		Language = language;
		LanguageId = id;
		ResetLanguage();
	}
}
