/*
 * Manages one scene: Start caches the singletons, empties the working inventory, loads item data
 * for the current language from StreamingAssets, and subscribes to its own static events and to
 * ShellPlayback's screen-change event. When the shell reaches the Feedback screen, the
 * screen-change handler raises GameFeedbackEvent, whose handler gathers task counts from
 * TaskManager into FeedbackData and passes them on through UpdateFeedbackEvent; while on that
 * screen a new press of Action raises GameEndedEvent. Update also reloads item data when the
 * language changes and opens QuickLinks from gameplay, and OnGUI draws the mission help panel.
 */
using UnityEngine;
using NorsaNex.LoadSaveAndSerialise;

public class SceneManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the most recently awakened component.
    /// </summary>
    public static SceneManager Instance;

    private InterfaceStrings interfaceStrings;
    private GameManager gameManager;
    private ConvoManager convoManager;
    private SceneManager sceneManager;
    private GameSettings gameSettings;

    /// <summary>
    /// Emptied in Start and searched by IsItemInWorkingInventory.
    /// </summary>
    public Inventory WorkingInventory = new Inventory();
    public Inventory CacheInventory = new Inventory();
    public Inventory Inventory;
    public EnviroItemData WorkingEnviroItemData;
    public EnviroItem WorkingEnviroItem;
    public int SelectedInventoryItem;
    /// <summary>
    /// Replaced by a new object each time feedback is gathered, so anyone holding the old one keeps
    /// the old counts.
    /// </summary>
    public FeedbackData FeedbackData;

    /// <summary>
    /// File name joined under StreamingAssets and the current language's folder.
    /// </summary>
    public string ItemDataFilePath = "ItemData.xml";

    public bool ShowInstructionsOnStart = true;
    public bool ShowInformationOnStart = true;
    public bool ExitAfterFeedback = true;

    /// <summary>
    /// Language of the item data last loaded; Update compares it with the current language each
    /// frame.
    /// </summary>
    private int setLanguage;
    public SceneManager.ActionState State;
    /// <summary>
    /// True when Action was not held at the last Update.
    /// </summary>
    private bool ActionReleased;

    public enum ActionState
    {
        Nothing,
        Talking,
        Reading,
        Using,
        Sitting,
        Standing,
        Opening,
        Closing,
    }

    //GUI Properties
    private int FrameWidth = 600;
    private int FrameHeight = 380;


    //Events
    public delegate void GameEndedEventHandler();
    /// <summary>
    /// Static, so all subscribers share it across instances; UpdateFeedbackScreen raises it.
    /// </summary>
    public static event GameEndedEventHandler GameEndedEvent;

    public delegate void GameFeedbackEventHandler();
    /// <summary>
    /// Raised when the shell reaches the Feedback screen.
    /// </summary>
    public static event GameFeedbackEventHandler GameFeedbackEvent;

    public delegate void UpdateFeedbackEventHandler(FeedbackData feedback);
    /// <summary>
    /// Carries the newly built FeedbackData to its subscribers.
    /// </summary>
    public static event UpdateFeedbackEventHandler UpdateFeedbackEvent;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        interfaceStrings = InterfaceStrings.Instance;
        gameManager = GameManager.Instance;
        convoManager = ConvoManager.Instance;
        sceneManager = SceneManager.Instance;
        gameSettings = GameSettings.Instance;

        // Records the language loaded below, so that Update can notice a later change.
        setLanguage = gameSettings.CurrentLanguage;

        WorkingInventory.Items.Clear();

        LoadAndPopulateEnviroItemData();

        // These handlers are static events, so OnDestroy removes them again.
        SceneManager.GameEndedEvent += new SceneManager.GameEndedEventHandler(SceneManager_GameEndedEvent);
        SceneManager.GameFeedbackEvent += new SceneManager.GameFeedbackEventHandler(SceneManager_GameFeedbackEvent);
        SceneManager.UpdateFeedbackEvent += new SceneManager.UpdateFeedbackEventHandler(SceneManager_UpdateFeedbackEvent);
        ShellPlayback.ScreenUpdateEvent += new ShellPlayback.ScreenUpdateEventHandler(SceneManager_ScreenUpdateEvent);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // ActionReleased still holds the previous frame's state here, because UpdateFeedbackScreen
        // reads it before it changes again.
        UpdateFeedbackScreen();

        #region Check Loop for Action Button (Not Released at first then released up, allow )
        // Set after UpdateFeedbackScreen has run, so the next frame sees this frame's state.
        if (!Input.GetButton("Action"))
        {
            ActionReleased = true;
        }
        else
        {
            ActionReleased = false;
        }
        #endregion

        // Example: CurrentLanguage changes from 0 to 1; setLanguage becomes 1 and item data is
        // reloaded from the folder at LanguageList[1].
        if (setLanguage != gameSettings.CurrentLanguage)
        {
            setLanguage = gameSettings.CurrentLanguage;
            LoadAndPopulateEnviroItemData();
        }

        #region Show Quick Links Button Input
        // QuickLinks opens only from GamePlay; pressing the button on any other screen, QuickLinks
        // included, changes nothing.
        if (Input.GetButtonDown("Show Quick Links"))
        {
            if (GameManager.Instance.ShellPlayback.CurrentGameScreen !=
                ShellPlayback.GameScreen.QuickLinks)
            {
                if (GameManager.Instance.ShellPlayback.CurrentGameScreen !=
                    ShellPlayback.GameScreen.GamePlay)
                {
                    return;
                }

                GameManager.Instance.ShellPlayback.CurrentGameScreen =
                    ShellPlayback.GameScreen.QuickLinks;
            }
        }
        #endregion
	}

    private void OnGUI()
    {
        #region Help Screen GUI

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen ==
           ShellPlayback.GameScreen.HelpScreen)
        {
            // Centres the panel; on a 1280 by 720 screen it starts at x = (1280 - 600) / 2 = 340
            // and y = (720 - 380) / 2 = 170.
            GUILayout.BeginArea(new Rect((Screen.width - FrameWidth) / 2,
                                        (Screen.height - FrameHeight) / 2,
                                        FrameWidth,
                                        FrameHeight), "Mission", GUI.skin.box);

            // Shows TaskManager's current task and subtask, then lists every task of the current
            // mission.
            GUILayout.Label(TaskManager.Instance.WorkingTask.Name);
            GUILayout.Label(TaskManager.Instance.WorkingTask.Description);

            GUILayout.Space(10);

            GUILayout.Label(TaskManager.Instance.WorkingSubTask.Name);
            GUILayout.Label(TaskManager.Instance.WorkingSubTask.Description);

            GUILayout.Space(30);

            for (int i = 0; i < TaskManager.Instance.WorkingMission.Tasks.Count; i++)
            {
                // Tasks are numbered from 1; the button results are not read, so the buttons act
                // as a numbered list.
                string btnText = (i + 1).ToString() + ". " + TaskManager.Instance.WorkingMission.Tasks[i].Name;
                GUILayout.Button(btnText, GUILayout.Width(150));
            }

            GUILayout.EndArea();
        }
        #endregion
    }

	void OnDestroy() 
    {
        // A new delegate for the same target and method matches the one added in Start, so each
        // removal takes out that subscription.
        SceneManager.GameEndedEvent -= new SceneManager.GameEndedEventHandler(SceneManager_GameEndedEvent);
        SceneManager.GameFeedbackEvent -= new SceneManager.GameFeedbackEventHandler(SceneManager_GameFeedbackEvent);
        SceneManager.UpdateFeedbackEvent -= new SceneManager.UpdateFeedbackEventHandler(SceneManager_UpdateFeedbackEvent);
        ShellPlayback.ScreenUpdateEvent -= new ShellPlayback.ScreenUpdateEventHandler(SceneManager_ScreenUpdateEvent);
	}

    #region Event helpers to Feedback Screen
    
    void SceneManager_GameEndedEvent()
    {

    }

    void SceneManager_UpdateFeedbackEvent(FeedbackData feedback)
    {}

    /// <summary>
    /// The game's feedback is worked out when the game reaches the Feedback screen.
    /// </summary>
    void SceneManager_ScreenUpdateEvent(ShellPlayback.GameScreen screen)
    {
        // The null check skips raising the event when nothing is subscribed.
        if (screen == ShellPlayback.GameScreen.Feedback && GameFeedbackEvent != null)
            GameFeedbackEvent();
    }

    void SceneManager_GameFeedbackEvent()
    {
        // The totals and completed counts come from TaskManager at the moment the Feedback screen
        // is reached.
        FeedbackData = new FeedbackData();
        FeedbackData.TotalTasksCount = TaskManager.Instance.GetTotalTaskCount();
        FeedbackData.TotalSubTasksCount = TaskManager.Instance.GetTotalSubTaskCount();
        FeedbackData.CompletedSubTaskCount = TaskManager.Instance.GetCompletedSubTaskCount();
        FeedbackData.CompletedTaskCount = TaskManager.Instance.GetCompletedTaskCount();

        if (UpdateFeedbackEvent != null)
        {
            UpdateFeedbackEvent(FeedbackData);
        }
    }

    void UpdateFeedbackScreen()
    {
        // Ends the game only on the Feedback screen, when the previous frame had Action up and this
        // one has it down, so holding Action fires it once.
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Feedback) return;
        if (!ActionReleased) return;

        // Action counts as pressed only when the previous frame had it up.
        if (Input.GetButton("Action"))
        {
            if (GameEndedEvent != null)
            {
                GameEndedEvent();
            }
        }
    }
    
    #endregion

    /// <summary>
    /// Builds the path StreamingAssets/&lt;language folder&gt;/ItemData.xml from the current
    /// language's entry in LanguageList and loads it as EnviroItemData. A load failure is printed
    /// and leaves the previous WorkingEnviroItemData in place.
    /// </summary>
    void LoadAndPopulateEnviroItemData()
    {
        string path = interfaceStrings.LanguageList[gameSettings.CurrentLanguage];

        // A missing file name or language folder returns without loading and keeps the earlier
        // data.
        if (ItemDataFilePath == null || path == null) return;

     
        string workingPath = Application.streamingAssetsPath + "/" + path + "/" + ItemDataFilePath;

        try
        {
            WorkingEnviroItemData = LoadSaveSerialiseXml.LoadFileViaPath<EnviroItemData>(workingPath);
        }
        catch (System.Exception ex)
        {
            print("Item data load error: " + ex.Message.ToString());
        }
    }

    /// <summary>
    /// Returns the index of the first item in the Instance's working inventory whose name matches
    /// exactly, or -1. Example: items [Key, Map] give 1 for "Map" and -1 for "Lamp".
    /// </summary>
    public int IsItemInWorkingInventory(string name)
    {
        int Value = -1;

        for (int i = 0; i < SceneManager.Instance.WorkingInventory.Items.Count; i++)
        {
            if (SceneManager.Instance.WorkingInventory.Items[i].Name == name)
            {
                Value = i;
                break;
            }
        }
            
        return Value;
    }
}
