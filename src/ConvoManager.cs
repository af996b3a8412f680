/*
 * Runs the branching dialogue shown when a trigger is assigned to CurrentTrigger. The setter loads
 * that trigger's conversation into a name-keyed element dictionary, picks a start element from
 * stored state and the current task, zeroes the player's motor overrides and switches the shell to
 * the conversation screen. Each frame, Update reads the Action, Left, Right, Up and Down buttons,
 * and OnGUI draws the speaker's line, the answer picker and a confidence bar. Selecting an answer
 * adds its weighting to the running score and appends per-language feedback for that question
 * number; LoadNextElement then applies the outgoing element's effects and moves to the target. An
 * end element restores gameplay and raises the static ended event, and state is shared through the
 * static Instance, feedback strings and audio sources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConvoManager : MonoBehaviour {

    /// <summary>
    /// Supplies every layout size and skin that OnGUI and DrawAnswerGroup use; both read it without
    /// a null check, so it must be assigned before a conversation is drawn.
    /// </summary>
    public ConvoGUI ConvoGUI;
    public static ConvoManager Instance;

    private GameManager gameManager;
    private SceneManager sceneManager;
    /// <summary>
    /// When true, QueConversation prints the starting element's name, text, question flag and
    /// character each time a conversation is queued.
    /// </summary>
    public bool DebugScript = true;
    public bool SwapCameraOnUpdate = true;

    public int ConversationId;
    /// <summary>
    /// Gates both Update and OnGUI. It becomes true only at the end of InitialiseNewConversation,
    /// after WorkingElement has been assigned, and becomes false in StopConversation and on a
    /// conversation swap.
    /// </summary>
    public bool PlayingConversation;

    //changes for score bar
    public int scoreBarHeight;
    /// <summary>
    /// Single-pixel textures that Start fills with yellow and grey; drawScoreBar stretches them
    /// into the filled and unfilled parts of the bar.
    /// </summary>
    Texture2D background;
    Texture2D foreground;
    /// <summary>
    /// Scale artwork that drawScoreBar draws over both fills; Start replaces the blank texture with
    /// one loaded from Resources.
    /// </summary>
    Texture2D guageTexture;

    /// <summary>
    /// Size of the mood label box drawn beside the bar; the width is set in Start from the
    /// language.
    /// </summary>
    public int confidenceBoxHeight;
    public int confidenceBoxWidth;

    /// <summary>
    /// Refilled from the MainCamera tag every time SwapConvoCamera finds a talk camera, so cameras
    /// added later are still moved.
    /// </summary>
    GameObject[] MainCameras;
    /// <summary>
    /// Float copy of ConversationScore used by the bar and the feedback summary; because it is a
    /// float, the bar's division keeps fractions, so 13 of 26 gives exactly 0.5 of the bar.
    /// </summary>
    public float scoreAB;
    /// <summary>
    /// Denominator for the bar fill and the "out of" figure in the summary; this class never
    /// assigns it, so it holds whatever value the public field was given.
    /// </summary>
    public int maxscoreAB;
    /// <summary>
    /// Static, so the text is shared by every manager and persists between conversations; the
    /// feedback writers append one tip per question, and this class never clears it.
    /// </summary>
    public static string feedbackString;
    /// <summary>
    /// Only read here: the writers place it between the score statement and the accumulated tips
    /// when they build feedbackTotalString.
    /// </summary>
    public static string feedbackIntro;
    public static string feedbackScoreStatement;
    /// <summary>
    /// Complete feedback text; it is built only when the question counter reaches 14, so it stays
    /// unchanged until then.
    /// </summary>
    public static string feedbackTotalString;

    /// <summary>
    /// The events are static so listeners need no reference to the manager; the manager subscribes
    /// its own handlers in Start and removes them in OnDestroy.
    /// </summary>
    public delegate void ConvoStartedHandler(TriggerScript trigger);
    public static event ConvoStartedHandler ConvoStartedEvent;

    public delegate void ConvoEndedHandler(TriggerScript trigger);
    public static event ConvoEndedHandler ConvoEndedEvent;

    public delegate void AnsweredQuestionHandler(TriggerScript trigger, string question, string answer);
    public static event AnsweredQuestionHandler AnsweredQuestionEvent;

    //Audio feedback
    static GameObject playlistObj;
    /// <summary>
    /// AudioSources on the language's sound object; LoadNextElement plays the one whose clip is
    /// named after the element being entered.
    /// </summary>
    static AudioSource[] sources;
    /// <summary>
    /// The source currently voicing an element, kept so that entering the next element can stop it
    /// before another clip starts.
    /// </summary>
    static AudioSource source1;

    //Language Settings for audio feedback
    int setLanguage;

    //Set the maximum score possible per question
    public int MaxScoreValue = 2;
    /// <summary>
    /// Scroll offset of the answer text; every answer or element change resets it to (0, 5), and
    /// holding Up or Down moves it by 1 per frame.
    /// </summary>
    Vector2 answerScrollPos = Vector2.zero;

    /// <summary>
    /// Assigning this property runs the whole of InitialiseNewConversation, even when the same
    /// trigger is assigned again; the getter has no side effects, so code here reads the backing
    /// field or the getter freely.
    /// </summary>
    public TriggerScript CurrentTrigger
    {
        get {
            return currentTrigger;
        }
        set
        {
            // The field must be stored before initialising, because InitialiseNewConversation and
            // the methods it calls read both CurrentTrigger and currentTrigger.
            currentTrigger = value;
            InitialiseNewConversation();
        }
    }

    /// <summary>
    /// Advanced by each feedback writer call, which happens once per question answered with
    /// weighting 0, 1 or 2. Its value picks the tip that is appended, and 14 triggers the summary.
    /// This class never resets it.
    /// </summary>
    public int currentQuestion = 0;

    TriggerScript currentTrigger;
    /// <summary>
    /// Copied from the trigger in InitialiseNewConversation; PopulateElements,
    /// CalculatePotentialConversationScore and PopulateQuizDictionary all iterate its Elements.
    /// </summary>
    public Conversation Conversation;
    public string DefaultStartElement;
    /// <summary>
    /// Start element for the next queue. It is taken from the trigger's stored value, then
    /// overridden by a matching start node; if neither applies, it keeps its previous value. It is
    /// also set when an end element names a target other than "Feed".
    /// </summary>
    public string CurrentStartElement;

    public int ConversationScore = 0;
    /// <summary>
    /// Holds the sum of the highest answer weighting of every answered element once
    /// InitialiseNewConversation has finished.
    /// </summary>
    public int PossibleScore;

    /// <summary>
    /// Rebuilt for each conversation; element names must be unique, because Dictionary.Add throws
    /// ArgumentException on a repeated key.
    /// </summary>
    public Dictionary<string, Element> ElementDictionary;

    /// <summary>
    /// The element on screen. Its IsQuestion flag decides which input and GUI apply, and its
    /// mission, bespoke, swap and end flags are acted on when the player leaves it.
    /// </summary>
    public Element WorkingElement = null;
    public Answer WorkingAnswer = null;
    /// <summary>
    /// Index into WorkingElement.Answers; the left and right handlers wrap it at both ends.
    /// </summary>
    public int WorkingAnswerID;

    /// <summary>
    /// When false, the answer box has no Continue button, so only the Action button selects; the
    /// arrow buttons are still drawn.
    /// </summary>
    public bool DrawContinueButton;
    /// <summary>
    /// Set when a conversation opens so that an Action press already held at that moment cannot
    /// select an answer; Update clears it on the next button release.
    /// </summary>
    bool AwaitingRelease;

    /// <summary>
    /// Created once in Start and keyed by QuizID. It is never cleared, so quiz results accumulate
    /// across every conversation that shares an id.
    /// </summary>
    public Dictionary<string, QuizData> QuizDictionary;


    private Rect box = new Rect(10, 10, 40, 1000);

    /// <summary>
    /// Set and cleared only by the started and ended handlers at the bottom of this class.
    /// </summary>
    public bool Talking = false;

    void Awake() {
        // Each Awake overwrites the static Instance, so the manager that woke last is the one
        // other code and the conversation swap reach.
        Instance = this;
    }

    /// <summary>
    /// Update and OnGUI both return while gameManager is null, so nothing is handled or drawn
    /// before this method has cached it.
    /// </summary>
    void Start () {
        //Find the appropriate set of audio clips for the specified language
        setLanguage = GameSettings.Instance.CurrentLanguage;
        // Language index 0 selects SoundsIrish, 1 SoundsEnglish and 2 SoundsDeutsch; any other
        // value leaves playlistObj as it was.
        switch (setLanguage)
        {
            case 0:
                playlistObj = GameObject.Find("SoundsIrish");
                print("Irish Conversation Loaded");
                break;
            case 1:
                playlistObj = GameObject.Find("SoundsEnglish");
                print("English Conversation Loaded");
                break;
            case 2:
                playlistObj = GameObject.Find("SoundsDeutsch");
                print("German Conversation Loaded");
                break;
        }

        // A failed Find sets playlistObj to null, so sources keeps the array from the last
        // successful lookup.
        if (playlistObj != null)
        {
            sources = playlistObj.GetComponents<AudioSource>();
        }

        // gameManager is only used as a readiness check; the rest of the class goes through
        // GameManager.Instance directly, while sceneManager is used by StopConversation.
        gameManager = GameManager.Instance;
        sceneManager = SceneManager.Instance;

        //Instantiate variables for confidence guage
        background = new Texture2D(1, 1, TextureFormat.RGB24, false);
        foreground = new Texture2D(1, 1, TextureFormat.RGB24, false);
        guageTexture = new Texture2D(185, 1024);

        // The loaded texture replaces the blank one created on the line above.
        guageTexture = Resources.Load("scale10a", typeof(Texture2D)) as Texture2D;

        background.SetPixel(0, 0, Color.yellow);
        foreground.SetPixel(0, 0, Color.grey);

        // Apply uploads the SetPixel change to the texture; without it the fills would not show
        // the new colours.
        background.Apply();
        foreground.Apply();

        // Integer arithmetic: a 1080-pixel-high screen gives 1080 * 6 / 10 = 648 pixels of bar.
        scoreBarHeight = Screen.height * 6 / 10;
        confidenceBoxHeight = 35;

        // Language 2 gets a 240-pixel label box instead of 150 because its mood strings are
        // longer.
        if (setLanguage != 2)
        {
            confidenceBoxWidth = 150;
        }
        else
        {
            confidenceBoxWidth = 240;
        }

        // Created here rather than per conversation, which is why quiz data outlives a single
        // conversation.
        QuizDictionary = new Dictionary<string, QuizData>();

        // The events are static and outlive this object, so these subscriptions are paired with
        // the removals in OnDestroy.
        ConvoStartedEvent += new ConvoStartedHandler(ConvoManager_ConvoStartedEvent);
        ConvoEndedEvent += new ConvoEndedHandler(ConvoManager_ConvoEndedEvent);
        AnsweredQuestionEvent += new AnsweredQuestionHandler(ConvoManager_AnsweredQuestionEvent);
    }

    void OnDestroy() {
        // A new delegate built from the same target and method compares equal to the one added in
        // Start, so each -= removes that subscription.
        ConvoStartedEvent -= new ConvoStartedHandler(ConvoManager_ConvoStartedEvent);
        ConvoEndedEvent -= new ConvoEndedHandler(ConvoManager_ConvoEndedEvent);
        AnsweredQuestionEvent -= new AnsweredQuestionHandler(ConvoManager_AnsweredQuestionEvent);
    }

    void Update() {

        if (gameManager == null)
            return;

        // Together with the next check, only the Conversation screen gets past; GamePlay passes
        // this test but is rejected by the next one.
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay &&
            GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Conversation)
            return;

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Conversation)
            return;

        if (!PlayingConversation)
            return;

        // While AwaitingRelease is true, presses are ignored and only a release is looked for.
        // Once the button has been let go, the next press selects the current answer or continues
        // past a statement.
        if(Input.GetButtonDown("Action") && !AwaitingRelease) {
            SelectAnswer();
        } else if(Input.GetButtonUp("Action") && AwaitingRelease) {
            AwaitingRelease = false;
        }

        // WorkingElement is set before PlayingConversation becomes true, so it is not null here;
        // the arrow buttons only act on question elements.
        if (WorkingElement.IsQuestion) {
            if (Input.GetButtonDown("Left")) {
                UpdateAnswerLeft();
            }

            if (Input.GetButtonDown("Right")) {
                UpdateAnswerRight();
            }

            // GetButton is true every frame the button is held, so the scroll offset changes by 1
            // per frame rather than once per press.
            if (Input.GetButton("Up")) {
                answerScrollPos = new Vector2(answerScrollPos.x, answerScrollPos.y + 1);
            }

            if (Input.GetButton("Down")) {
                answerScrollPos = new Vector2(answerScrollPos.x, answerScrollPos.y - 1);
            }
        }
    }

    /// <summary>
    /// Moves from the current element to the one named goTo. The outgoing element's task, subtask,
    /// bespoke and swap effects are applied first, then either the conversation ends or the new
    /// element is loaded with its voice clip, camera and item swap.
    /// </summary>
    void LoadNextElement(string goTo) {
        print("GoTo: " + goTo);

        print("Performing update task check!");
        // check for task updates
        if (WorkingElement.MissionEffect.NewTask != null && WorkingElement.MissionEffect.NewTask != string.Empty)
        {
            TaskManager.Instance.SetCurrentMissionTask(WorkingElement.MissionEffect.NewTask);
            print("Updated task to: " + TaskManager.Instance.CurrentTask);
        }

        if (WorkingElement.MissionEffect.NewSubTask != null && WorkingElement.MissionEffect.NewSubTask != string.Empty)
        {
            // The element's NewTask is passed as the parent of the new subtask, even when that
            // task field is empty.
            TaskManager.Instance.SetCurrentMissionSubTask(WorkingElement.MissionEffect.NewTask, WorkingElement.MissionEffect.NewSubTask);
            print("Updated sub task to: " + TaskManager.Instance.CurrentSubTask);
        }

        print("Performing complete sub task check!");
        // check for task SubTask completions
        if (WorkingElement.MissionEffect.CompletesSubTask && WorkingElement.MissionEffect.SubTaskName != string.Empty)
        {
            TaskManager.Instance.CompleteMissionSubTaskStatus(WorkingElement.MissionEffect.SubTaskName, true);
            print("Completed sub task: " + WorkingElement.MissionEffect.SubTaskName);
        }

        print("Performing bespoke update check!");
        // Receives the outgoing element, before WorkingElement is replaced below.
        BespokeUpdate.PerformBespokeUpdateCheck(WorkingElement);

        print("Performing convo swap check!");
        // Reloads the trigger from the swap file, resets the playing state and scene action, and
        // calls the conversation again. No return follows, so the end check and the element change
        // below still run afterward.
        if (WorkingElement.IsConvoSwap) {
            CurrentTrigger.FilePath = WorkingElement.ConvoSwap.File;
            CurrentTrigger.InitialiseConversation();

            PlayingConversation = false;
            SceneManager.Instance.State = SceneManager.ActionState.Nothing;
            Instance.CurrentTrigger.CallConversation();
        }

        print("Performing convo end check!");
        // An end element stops the conversation without looking goTo up. For example, goTo "B7"
        // becomes the next CurrentStartElement, while "Feed" opens the feedback screen.
        if (WorkingElement.IsEnd) {
            StopConversation();
            if (goTo != System.String.Empty && goTo != "Feed")
            {
                CurrentStartElement = goTo;
            }
            if (goTo != System.String.Empty && goTo == "Feed")
            {
                GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Feedback;
            }
            // The trigger stores goTo in every case, empty and "Feed" included. A stored name with
            // no matching element later makes QueConversation fall back to the first element.
            this.currentTrigger.CurrentStartElement = goTo;
            return;
        }

        print("Performing element swap to: " + goTo);
        //Find the appropriate set of audio clips for the specified language
        setLanguage = GameSettings.Instance.CurrentLanguage;
        switch (setLanguage)
        {
            case 0:
                playlistObj = GameObject.Find("SoundsIrish");
                print("Irish Audio Element Loaded");
                break;
            case 1:
                playlistObj = GameObject.Find("SoundsEnglish");
                print("English Audio Element Loaded");
                break;
            case 2:
                playlistObj = GameObject.Find("SoundsDeutsch");
                print("German Audio Element Loaded");
                break;
        }

        if (playlistObj != null)
        {
            sources = playlistObj.GetComponents<AudioSource>();
        }

        // Every source whose clip name equals goTo is played, and each one stops the previous one.
        // If two clips share the name, the later one in the array is left playing.
        for (int x = 0; x < sources.Length; x++)
        {
            if (sources[x].clip.name == goTo)
            {
                if (source1 != null && source1.isPlaying)
                {
                    source1.Stop();
                }
                source1 = sources[x];
                source1.Play();
            }
        }

        // An unknown goTo throws KeyNotFoundException here, which SelectAnswer and SetNextElement
        // catch and print. By then the mission effects and audio have already run, and
        // WorkingElement still holds the old element.
        WorkingElement = ElementDictionary[goTo];
        SwapConvoCamera();

        // A question with no answers leaves WorkingAnswer and WorkingAnswerID at their previous
        // values.
        if (WorkingElement.IsQuestion && WorkingElement.Answers.Count > 0) {
            WorkingAnswerID = 0;
            WorkingAnswer = WorkingElement.Answers[WorkingAnswerID];
        }

        answerScrollPos = new Vector2(0, 5);

        // Moves the named item from the From object's inventory to the To object's inventory; both
        // are found by GameObject name.
        if (WorkingElement.IsSwap && WorkingElement.ItemSwap != null) {
            try {
                // The finder returns -1 when the item is absent. The throw sends that case to the
                // same catch as a missing object or component, so every failure is printed and the
                // step still completes.
                int invIndex = InventoryManager.Instance.FindInventoryItemByName( GameObject.Find(WorkingElement.ItemSwap.From).GetComponent<InventoryScript>().Inventory, WorkingElement.ItemSwap.Name);
                if (invIndex == -1) throw new System.Exception("Item not found in inventory");
                InventoryManager.Instance.SwapItemsBetweenDictionary(
                    GameObject.Find(WorkingElement.ItemSwap.From).GetComponent<InventoryScript>().Inventory,
                    GameObject.Find(WorkingElement.ItemSwap.To).GetComponent<InventoryScript>().Inventory,
                    invIndex);
            } catch (System.Exception e) {
                print("Inventory Swap Error: " + e.Message.ToString());
            }
        }
    }

    private void SwapConvoCamera() {
        // Reads the trigger's flag, not the manager's SwapCameraOnUpdate field, so each trigger
        // decides whether speakers get their own view.
        if (!currentTrigger.SwapCameraOnUpdate) return;
        if (WorkingElement.Character != null)
        {
            string name = WorkingElement.Character;
            print("Talking: " + WorkingElement.Character);
            if (name != null && name != string.Empty)
            {
                GameObject talker = GameObject.Find(name);

                if (talker != null)
                {
                    print("Found Talker: " + name);

                    Camera[] talkerCameras = talker.GetComponentsInChildren<Camera>();

                    foreach (Camera cam in talkerCameras)
                    {
                        // The first child camera tagged TalkCam wins; break stops the search so
                        // later tagged cameras are ignored.
                        if (cam.tag == "TalkCam")
                        {
                            // Every MainCamera-tagged object's camera takes the talk camera's
                            // position and rotation through the legacy camera shortcut property.
                            // Nothing restores their earlier pose here.
                            MainCameras = GameObject.FindGameObjectsWithTag("MainCamera");

                            foreach (GameObject item in MainCameras)
                            {
                                item.camera.transform.position = cam.transform.position;
                                item.camera.transform.rotation = cam.transform.rotation;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses the start element from the current task state. With no StartNodes list it returns at
    /// once and leaves CurrentStartElement unchanged.
    /// </summary>
    private void CheckConversationStartNodes() {
        print("Checking Start Nodes for: " + currentTrigger.name);
        if (currentTrigger.Conversation.StartNodes == null) return;

        bool foundNode = false;
        foreach (StartNode node in currentTrigger.Conversation.StartNodes) {
            // A node matches only when both its task and subtask names equal the current ones. The
            // first match in list order wins.
            if (node.TaskName == TaskManager.Instance.CurrentTask &&
                node.SubTaskName == TaskManager.Instance.CurrentSubTask) {
                print("Found StartNode: " + node.Name);
                CurrentStartElement = node.StartElement;
                foundNode = true;
                break;
            }
        }
        // With no match, CurrentStartElement keeps the trigger's stored value or, failing that,
        // the value left by the previous conversation.
        if (!foundNode) {
            print("No start node found!");
        }
    }

    void InitialiseNewConversation() {

        // Unity's implicit bool on an object is false for null or destroyed objects. The activity
        // is paused here, and StopConversation reactivates it.
        if(TaskManager.Instance.PerformingActivity)
        {
            TaskManager.Instance.PerformingActivity.Activated = false;
        }

        // Sets the player motor's speed, strafe and turn overrides to 0 before the conversation
        // screen takes over.
        GameManager.Instance.Player.GetComponent<TP_Motor>().OverrideSpeed(0.0f);
        GameManager.Instance.Player.GetComponent<TP_Motor>().OverrideStrafe(0.0f);
        GameManager.Instance.Player.GetComponent<TP_Motor>().OverrideTurn(0.0f);
        print("Initialising new conversation");
        print("Conversation: " + CurrentTrigger.name);

        // Blocks the first selection until the Action button has been released once.
        AwaitingRelease = true;
        GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Conversation;

        Conversation = CurrentTrigger.Conversation;

        print("Test: " + currentTrigger.CurrentStartElement);
        // Only null is skipped. An empty string is copied over and later treated by
        // QueConversation as having no start element.
        if (currentTrigger.CurrentStartElement != null) {
            CurrentStartElement = currentTrigger.CurrentStartElement;
        }
        // Start nodes must be checked before PopulateElements, because PopulateElements ends by
        // queueing from CurrentStartElement.
        CheckConversationStartNodes();
        PopulateElements();

        // Overwrites the value PopulateElements accumulated. For example, three elements whose
        // best answers weigh 2 give a PossibleScore of 6.
        PossibleScore = CalculatePotentialConversationScore();

        // Adds this conversation's quiz questions to the dictionary shared across conversations.
        PopulateQuizDictionary();

        // Set only after the element, answer and quiz data are ready, so Update and OnGUI never
        // see a half-built conversation.
        PlayingConversation = true;

        if (currentTrigger.SwapCameraOnUpdate)
            SwapConvoCamera();

        // Raised last, after the screen has switched and the activity has been paused, so the
        // started handler sees the activity as inactive.
        if(ConvoStartedEvent != null) {
            ConvoStartedEvent(currentTrigger);
        }
    }

    /// <summary>
    /// Builds the name lookup for the conversation and then queues it, so callers get a ready
    /// WorkingElement from this single call.
    /// </summary>
    void PopulateElements() {
        ElementDictionary = new Dictionary<string, Element>();
        foreach (Element element in Conversation.Elements) {
            ElementDictionary.Add(element.Name, element);

            // Adds MaxScoreValue for each scoring question; InitialiseNewConversation then
            // replaces PossibleScore with the computed sum.
            if (element.IsQuestion && element.IsScore) {
                PossibleScore += MaxScoreValue;
            }
        }
        QueConversation();
    }

    /// <summary>
    /// Picks WorkingElement from CurrentStartElement and readies the first answer and scroll
    /// position.
    /// </summary>
    void QueConversation() {

        if(CurrentStartElement != null && CurrentStartElement != string.Empty) {
            try {
                WorkingElement = ElementDictionary[CurrentStartElement];
            } catch (KeyNotFoundException) {
                print("Reset as current start element: " + CurrentStartElement + " not found");
                // Enumerable.First throws InvalidOperationException when the dictionary is empty,
                // so a conversation needs at least one element.
                WorkingElement = ElementDictionary.Values.First();
            }
        } else {
            print("Reset current start element!!");
            WorkingElement = ElementDictionary.Values.First();
        }

        // The first answer is preselected, so left and right start from index 0.
        if (WorkingElement.IsQuestion && WorkingElement.Answers.Count > 0) {
            WorkingAnswerID = 0;
            WorkingAnswer = WorkingElement.Answers[WorkingAnswerID];
        }

        answerScrollPos = new Vector2(0, 5);

        if (DebugScript) {
            print("Current ID: " + WorkingElement.Name);
            print(WorkingElement.ElementText);
            print(WorkingElement.IsQuestion);
            print(WorkingElement.Character);
        }
    }

    /// <summary>
    /// Returns control to gameplay: it clears the playing flag and scene action, restores the
    /// GamePlay screen, resumes any paused activity, realigns the first-person camera and raises
    /// the ended event.
    /// </summary>
    void StopConversation() {

        PlayingConversation = false;
        sceneManager.State = SceneManager.ActionState.Nothing;
        GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;

        if(TaskManager.Instance.PerformingActivity != null) {
            TaskManager.Instance.PerformingActivity.Activated = true;
        }

        // In FPS control mode, the first-person camera is moved back to its look-at target's
        // position, undoing any talk-camera placement.
        if (GameManager.Instance.Player.GetComponent<TP_Controller>().ControlMode == TP_Controller.ControlType.FPS) {
            GameManager.Instance.Player.GetComponentInChildren<FP_Camera>().MyCamera.transform.position = GameManager.Instance.Player.GetComponentInChildren<FP_Camera>().TargetLookAt.transform.position;
        }

        // Raised after the state has been restored, so listeners see gameplay already active.
        if(ConvoEndedEvent != null) {
            ConvoEndedEvent(currentTrigger);
        }
    }

    /// <summary>
    /// Moves one answer back and wraps at the start. With 3 answers, index 0 becomes 2, and 2
    /// becomes 1. With no answers the index becomes -1 and the list indexer throws.
    /// </summary>
    void UpdateAnswerLeft() {
        if( (WorkingAnswerID - 1) >= 0 ) {
            WorkingAnswerID -= 1;
        } else {
            WorkingAnswerID = WorkingElement.Answers.Count - 1;
        }

        WorkingAnswer = WorkingElement.Answers[WorkingAnswerID];
        answerScrollPos = new Vector2(0, 5);
    }

    /// <summary>
    /// Moves one answer forward and wraps at the end. With 3 answers, index 2 becomes 0.
    /// </summary>
    void UpdateAnswerRight() {
        if( (WorkingAnswerID + 1) < WorkingElement.Answers.Count ) {
            WorkingAnswerID += 1;
        } else {
            WorkingAnswerID = 0;
        }

        WorkingAnswer = WorkingElement.Answers[WorkingAnswerID];
        answerScrollPos = new Vector2(0, 5);
    }

    /// <summary>
    /// Uses the element's own GoToName for statements and the chosen answer's GoToName for
    /// questions. It scores the answer, plays a sound and writes feedback by weighting, records
    /// quiz correctness, then loads the target.
    /// </summary>
    void SelectAnswer() {
        string goTo = WorkingElement.GoToName;
        if (WorkingElement.IsQuestion) {
            goTo = WorkingAnswer.GoToName;
            // ConversationScore is never reset in this class, so it accumulates across
            // conversations. scoreAB follows it here, so the summary written below counts this
            // answer too.
            ConversationScore = ConversationScore + WorkingAnswer.AnswerWeighting;
            scoreAB = ConversationScore;

            // Play different feedback sounds if wrong answer is given
            if(WorkingAnswer.AnswerWeighting == 0)
            {
                GameObject go = GameObject.Find("SoundCube2");
                AudioSource sound = go.GetComponent<AudioSource>();
                sound.Play();

                // Language 0 and 1 both write the English tips, and 2 writes the German ones.
                switch (setLanguage)
                {
                    case 0: writeFeedback0Eng(); break;
                    case 1: writeFeedback0Eng(); break;
                    case 2: writeFeedback0DL(); break;

                }
                print (feedbackString);
            }

            // Play different feedback sounds if right answer is given
            if(WorkingAnswer.AnswerWeighting == 2)
            {
                GameObject go = GameObject.Find("SoundCube1");
                AudioSource sound = go.GetComponent<AudioSource>();
                sound.Play();

                switch (setLanguage)
                {
                    case 0: writeFeedback2Eng(); break;
                    case 1: writeFeedback2Eng(); break;
                    case 2: writeFeedback2DL(); break;

                }
                print (feedbackString);

            }

            // Play different feedback sounds if average answer is given
            if (WorkingAnswer.AnswerWeighting == 1)
            {
                GameObject go = GameObject.Find("SoundCube3");
                AudioSource sound = go.GetComponent<AudioSource>();
                sound.Play();

                switch (setLanguage)
                {
                    case 0: writeFeedback1Eng(); break;
                    case 1: writeFeedback1Eng(); break;
                    case 2: writeFeedback1DL(); break;

                }
                print (feedbackString);

            }

            print("AnswerId: " + WorkingAnswer.AnswerId);
            print("Answer GoTo: " + goTo);
        }

        // A quiz answer counts as correct when its AnswerId equals the id stored for this element
        // name, which is the element's highest-weighted answer. It is then marked, counted and its
        // weighting added, and a wrong answer changes nothing.
        if (WorkingElement.QuizID != null && WorkingElement.QuizID != string.Empty &&
            QuizDictionary.ContainsKey(WorkingElement.QuizID) &&
            QuizDictionary[WorkingElement.QuizID].CorrectAnswers[WorkingElement.Name] == WorkingAnswer.AnswerId) {
            QuizDictionary[WorkingElement.QuizID].PlayerAnswers[WorkingElement.Name] = true;
            QuizDictionary[WorkingElement.QuizID].CorrectAnswerTotal++;
            QuizDictionary[WorkingElement.QuizID].CurrentScore += WorkingAnswer.AnswerWeighting;
        }

        // A missing target is printed with the conversation name instead of propagating, so the
        // conversation stays on its current element.
        try {
            LoadNextElement(goTo);
        } catch (KeyNotFoundException e) {
            print("Missing Key: " + goTo + " for conversation: " + Conversation.Name + " Error: " + e.Message.ToString());
        }
    }

    /// <summary>
    /// Lets other code jump to a named element without scoring or feedback. It uses the same
    /// effects and the same missing-key handling as a selected answer.
    /// </summary>
    public void SetNextElement(string goTo) {
        try {
            LoadNextElement(goTo);
        } catch (KeyNotFoundException e) {
            print("Missing Key: " + goTo + " for conversation: " + Conversation.Name + " Error: " + e.Message.ToString());
        }

    }


    /// <summary>
    /// Unity calls OnGUI for several GUI events per frame, so the draw methods below run more than
    /// once each frame and handle the button clicks.
    /// </summary>
    void OnGUI() {
        
        if (!PlayingConversation)
            return;

        if (gameManager == null)
            return;

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay &&
            GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Conversation)
            return;

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Conversation)
            return;


        // The bespoke skin wins when it exists and is enabled. The shell's skin is used only when
        // a bespoke skin exists but is disabled; otherwise GUI.skin is not set here.
        if (ConvoGUI.GameShellSkin != null && ConvoGUI.UseBespokeSkin)
        {
            GUI.skin = ConvoGUI.GameShellSkin;
        }
        else if (ConvoGUI.GameShellSkin != null && !ConvoGUI.UseBespokeSkin && GameManager.Instance.ShellInterface.GameShellSkin != null)
        {
            GUI.skin = GameManager.Instance.ShellInterface.GameShellSkin;
        }
        // Draw order puts the score bar first, then the speaker box, then the answer picker for
        // questions.
        drawScoreBar();

        DrawWorkingConversation();

        if (WorkingElement.IsQuestion) {
            DrawAnswerGroup();
        }   

    }


    /// <summary>
    /// Sums the highest weighting of every element with at least one answer, whether or not it is
    /// flagged as scoring. Elements with answers weighted 0, 1 and 2 add 2 each.
    /// </summary>
    public int CalculatePotentialConversationScore() {
        int max = 0;

        foreach (Element element in Conversation.Elements) {
            // A null or empty Answers list is skipped, which keeps GetTheMaxScoreElement from
            // indexing an empty list.
            if (element.Answers != null && element.Answers.Count >= 1) {
                max = max + GetTheMaxScoreElement(element).AnswerWeighting;
            }
        }

        return max;
    }

    /// <summary>
    /// Starts from the first answer and replaces it only on a strictly greater weighting. Weights
    /// [1, 2, 2] return the second answer, and all-zero weights return the first. An empty list
    /// throws.
    /// </summary>
    public Answer GetTheMaxScoreElement(Element element) {

        Answer highestAnswer = element.Answers[0];
        int max = 0;

        foreach (Answer answer in element.Answers) {
            if (answer.AnswerWeighting > max) {
                max = answer.AnswerWeighting;
                highestAnswer = answer;
            }
        }

        return highestAnswer;
    }

    /// <summary>
    /// Registers each quiz element's correct answer id, an unanswered flag and the best weighting
    /// under its QuizID. Repeated conversations reuse existing entries.
    /// </summary>
    public void PopulateQuizDictionary() {
        foreach (Element element in Conversation.Elements) {
            if (element.QuizID != null && element.QuizID != string.Empty) {
                // The fresh QuizData is stored only when the id is new. The line after the check
                // always switches to the stored entry, so existing data is never replaced.
                QuizData workingData = new QuizData();
                if (!QuizDictionary.ContainsKey(element.QuizID)) {
                    workingData.Name = element.QuizID;
                    QuizDictionary.Add(element.QuizID, workingData);
                }

                workingData = QuizDictionary[element.QuizID];

                // An element name already registered is skipped, so running the same conversation
                // again does not add its points to the quiz's PossibleScore twice.
                if (!workingData.CorrectAnswers.ContainsKey(element.Name)) {
                    
                    Answer maxAnswer = GetTheMaxScoreElement(element);
                    workingData.CorrectAnswers.Add(element.Name, maxAnswer.AnswerId);
                    workingData.PlayerAnswers.Add(element.Name, false);
                    // For a quiz whose two elements have best weightings 2 and 1, PossibleScore
                    // ends at 3.
                    workingData.PossibleScore += maxAnswer.AnswerWeighting;
                }
            }
        }
    }

    /// <summary>
    /// Nested areas place their children relative to the container, which is centred horizontally
    /// 20 pixels above the bottom. With a width of 1280 and an AnswerBoxWidth of 600, it starts at
    /// x 340.
    /// </summary>
    void DrawAnswerGroup() {
        // Answer Container
        GUILayout.BeginArea(new Rect(Screen.width / 2 - ConvoGUI.AnswerBoxWidth / 2, Screen.height - ConvoGUI.AnswerBoxHeight - 20, ConvoGUI.AnswerBoxWidth, ConvoGUI.AnswerBoxHeight), string.Empty, GUI.skin.box);

        // Left Button
        GUILayout.BeginArea(new Rect(10, 10, 40, ConvoGUI.AnswerBoxHeight));

        // The button is AnswerBoxHeight minus 20 tall, which leaves 10 pixels above and below
        // inside the 10-pixel-offset area.
        if (GUILayout.Button("<", GUILayout.Width(20), GUILayout.Height(ConvoGUI.AnswerBoxHeight - 20))) {
            UpdateAnswerLeft();
        }
        GUILayout.EndArea(); // End Left Button

        // Answer Display Box
        GUILayout.BeginArea(new Rect(ConvoGUI.ScrollPadding / 2, 10, ConvoGUI.AnswerBoxWidth - ConvoGUI.ScrollPadding, ConvoGUI.AnswerTxtHeight), GUI.skin.box);
        // The area closes as soon as it opens, so it only paints a framed background behind the
        // text area opened next.
        GUILayout.EndArea(); // End Answer Display Box

        // Answer Display Area
        GUILayout.BeginArea(new Rect(ConvoGUI.ScrollPadding / 2, 15, ConvoGUI.AnswerBoxWidth - ConvoGUI.ScrollPadding, ConvoGUI.AnswerTxtHeight));

        // The two boolean arguments hide the horizontal scrollbar and always show the vertical
        // one. The returned position is stored so that scrolling persists between frames.
        answerScrollPos = GUILayout.BeginScrollView(answerScrollPos, false, true, GUILayout.Width(ConvoGUI.AnswerTxtWidth), GUILayout.Height(ConvoGUI.AnswerScrollHeight));
        GUILayout.Label(WorkingAnswer.AnswerText);
        GUILayout.EndScrollView();

        GUILayout.EndArea(); // End Answer Text Box

        // Next Button
        GUILayout.BeginArea(new Rect(ConvoGUI.AnswerBoxWidth - 30, 10, 40, ConvoGUI.AnswerBoxHeight));

        // The right button sits 30 pixels in from the container's right edge, mirroring the left
        // button.
        if (GUILayout.Button(">", GUILayout.Width(20), GUILayout.Height(ConvoGUI.AnswerBoxHeight - 20))) {
            UpdateAnswerRight();
        }

        GUILayout.EndArea();
        // End Next Button

        if (DrawContinueButton) {
            GUILayout.BeginArea(new Rect(ConvoGUI.ScrollPadding / 2, ConvoGUI.AnswerBoxHeight - ConvoGUI.SelectButtonHeight - ConvoGUI.AnswerButtonPadding, ConvoGUI.AnswerBoxWidth - ConvoGUI.ScrollPadding, ConvoGUI.SelectButtonHeight));

            // This click path calls SelectAnswer directly, bypassing the AwaitingRelease check
            // that Update applies to the Action button.
            if (GUILayout.Button("Continue", GUILayout.Height(ConvoGUI.SelectButtonHeight))) {
                SelectAnswer();
            }

            GUILayout.EndArea();
        }

        GUILayout.EndArea(); // End Answer Container
    }

    /// <summary>
    /// Draws the current line in a box sized to fit the text and tinted with the speaker's colour;
    /// it does nothing until an element is loaded.
    /// </summary>
    void DrawWorkingConversation() {
        if (WorkingElement == null) return;

        // Measures the wrapped height at the box width minus 20, so the box grows with longer
        // lines and keeps 20 pixels of padding.
        float textHeight = GUI.skin.label.CalcHeight(new GUIContent(WorkingElement.ElementText), ConvoGUI.TopBoxWidth - 20);
        GUILayout.BeginArea(new Rect(Screen.width / 2 - ConvoGUI.TopBoxWidth / 2, 20, ConvoGUI.TopBoxWidth, textHeight + 20), string.Empty, GUI.skin.box);

        string name = WorkingElement.Character;
        Color guiCol = GUI.color;
        Color talkCol = GetTalkColour(name);
        // Rebuilding the colour from its RGB parts gives an alpha of 1, so a transparent speaker
        // colour still draws opaque text.
        GUI.color = new Color(talkCol.r, talkCol.g, talkCol.b);
        GUILayout.Label(WorkingElement.ElementText);
        // Restores the previous GUI colour so later widgets are not tinted.
        GUI.color = guiCol;

        GUILayout.EndArea();
    }

    /// <summary>
    /// Any failure, such as no object with that name or no TP_Controller on it, is swallowed, and
    /// the text is drawn white.
    /// </summary>
    Color GetTalkColour(string name) {
        Color outCol = Color.white;
        try {
            GameObject talker = GameObject.Find(name);
            outCol = talker.GetComponent<TP_Controller>().SpokenColour;
        } catch {
            // ignore and return white.
        }
        return outCol;
    }
    //Score Bar Function
    private void drawScoreBar()
    {
        // The bar fills upward. The grey foreground covers the top portion in proportion to the
        // missing score, and the mood label follows the fill line.
        scoreAB = ConversationScore;
        int master_width = Screen.width;
        int master_height = Screen.height;
        int bar_height = scoreBarHeight;

        // Positions are fractions of the screen. On 1920x1080 the bar starts at x 96 and y 140.4
        // and is 153.6 wide.
        GUI.DrawTexture(new Rect((0.05f * master_width), 0.13f * master_height, 0.08f * master_width, bar_height), background, ScaleMode.StretchToFill);
        // The grey height is bar_height - bar_height * score / max. With 648, 13 and 26 this gives
        // 324, so the lower half stays yellow.
        GUI.DrawTexture(new Rect((0.05f * master_width), 0.13f * master_height, 0.08f * master_width, bar_height - (bar_height * scoreAB) / maxscoreAB), foreground, ScaleMode.StretchToFill);
        // The scale starts 3% of the screen higher and is 1.22 times the bar height, 790.56 for a
        // 648 bar, so it frames the fills.
        GUI.DrawTexture(new Rect((0.05f * master_width), 0.10f * master_height, 0.08f * master_width, bar_height * 1.22f), guageTexture, ScaleMode.StretchToFill);

        if (setLanguage != 2)
        {
            // Each band draws one label at the fill line plus a fifth of the bar. With 648, 13 and
            // 26 it sits at y 324 + 129 = 453, and x is 5 * width / 40, giving 240 at 1920. Scores
            // below 0 or above 26 draw no label.
            if (scoreAB >= 0 && scoreAB <= 3)
            {
                GUI.Box(new Rect((5 * master_width) / 40, bar_height - (bar_height * scoreAB) / maxscoreAB + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling Terrified", GUI.skin.box);

            }

            if (scoreAB > 3 && scoreAB <= 6)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling very nervous");

            }

            if (scoreAB > 6 && scoreAB <= 9)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling nervous");

            }

            if (scoreAB > 9 && scoreAB <= 12)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling worried");

            }

            if (scoreAB > 12 && scoreAB <= 15)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling OK");

            }

            if (scoreAB > 15 && scoreAB <= 18)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling good");

            }

            if (scoreAB > 18 && scoreAB <= 23)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Feeling great");

            }

            if (scoreAB > 23 && scoreAB <= 26)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Really confident");

            }

        }

        // The German branch uses the same bands, positions and box size as above, with German
        // label text.
        if (setLanguage == 2)
        {
            if (scoreAB >= 0 && scoreAB <= 3)
            {
                GUI.Box(new Rect((5 * master_width) / 40, bar_height - (bar_height * scoreAB) / maxscoreAB + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du fühlst Dich eingeschüchtert", GUI.skin.box);

            }

            if (scoreAB > 3 && scoreAB <= 6)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du bist sehr angespannt");

            }

            if (scoreAB > 6 && scoreAB <= 9)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "u bist angespannt");

            }

            if (scoreAB > 9 && scoreAB <= 12)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du bist etwas verunsichert");

            }

            if (scoreAB > 12 && scoreAB <= 15)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du wartest einfach ab, was als nächstes kommt");

            }

            if (scoreAB > 15 && scoreAB <= 18)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du wartest gespannt ab, was als nächstes kommt");

            }

            if (scoreAB > 18 && scoreAB <= 23)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du fühlst Dich sehr wohl");

            }

            if (scoreAB > 23 && scoreAB <= 26)
            {
                GUI.Box(new Rect((5 * master_width) / 40, (bar_height - (bar_height * scoreAB) / maxscoreAB) + bar_height / 5, confidenceBoxWidth, confidenceBoxHeight), "Du fühlst Dich sehr wohl und selbstbewusst");

            }
        }
    }

    /// <summary>
    /// Appends the tip for weighting 1 that matches the question counter. Question 14 appends its
    /// tip and then builds the score statement and the full feedback text.
    /// </summary>
    private void writeFeedback1Eng()
    {
        currentQuestion++;

        switch (currentQuestion)
        {
            case 1:
                feedbackString += "- You should remember and use the interviewers' names and be polite.\n";
            break;
            case 2:
                feedbackString += "- It is expected that you would shake hands with your interviewers before taking a seat.\n";
            break;
            case 3:
                feedbackString += "- Try to give a good amount of information about yourself, especially about your skills and interests.\n";
            break;
            case 4:
                feedbackString += "- Try to give reasons for the qualities you list.\n";
            break;
            case 5:
                    feedbackString += "- Try to avoid sounding too confident. Saying overly positive things might not sound realistic/true to the interviewer.\n";
            break;
            case 6:
                feedbackString += "- It is better to talk more about your skills than your personality in relation to the company and the job.\n";
            break;
            case 7:
                feedbackString += "- Always remember to talk about any work experience you might have in Ireland as well as from your home country.\n";
            break;
            case 8:
                feedbackString += "- You should mention any training you have done during the gap to prepare for a job.\n";
            break;
            case 9:
                feedbackString += "- It is better to ask directly if you do not fully understand what was asked or said.\n";
            break;
            case 10:
                feedbackString += "- It is more polite and professional to tell the manager yourself if you cannot come to work.\n";
            break;
            case 11:
                feedbackString += "- You could explain to the person that he/she was being offensive instead of staying silent.\n";
            break;
            case 12:
                feedbackString += "- It is a good idea to be able to talk about a plan for your professional future.\n";
            break;
            case 13:
                feedbackString += "- It is best to talk about your professional strengths and how you would fit into the company.\n";
            break;
            case 14:
                    feedbackString += "- It is always good to have a few questions prepared to ask about the company and the job. \n";
                    
                    // The score statement is replaced rather than appended, so only the latest
                    // summary is kept.
                    feedbackScoreStatement = "You scored " + scoreAB + " out of " + maxscoreAB + ". \n";
                    
                    // Bands are 22 to 27 for really well, 17 to 21 for fairly well and 0 to 16 for
                    // could do better. A score of 18 reads "fairly well", and scores outside 0 to
                    // 27 get only the score line.
                    if (scoreAB > 21 && scoreAB <= 27)
                    {
                        feedbackScoreStatement += "You did really well in the interview! \n\n";
                    }
                    if (scoreAB > 16 && scoreAB <= 21)
                    {
                        feedbackScoreStatement += "You did fairly well in the interview. \n\n";
                    }
                    if (scoreAB > -1 && scoreAB <= 16)
                    {
                    feedbackScoreStatement += "You could have done better in the interview. \n\n" ;
                    }

                    // Final order is the score statement, then the intro, then every tip collected
                    // so far.
                    feedbackTotalString = feedbackScoreStatement + feedbackIntro + feedbackString; 

            break;
        }
    }


    /// <summary>
    /// Same structure as the weighting 1 writer, with the tips for a weighting 0 answer on each
    /// question.
    /// </summary>
    private void writeFeedback0Eng()
    {
        currentQuestion++;

        switch (currentQuestion)
        {
            case 1:
                feedbackString += "- You should not be too informal, You should remember and use the interviewers' names and be polite.\n";
            break;
            case 2:
                feedbackString += "- It is expected that you would smile and make eye contact with the interviewers during your introduction and through the interview.\n";
            break;
            case 3:
                feedbackString += "- Try to be positive and optimistic when explaining your situation and past experiences.\n";
            break;
            case 4:
                feedbackString += "- Try to avoid sounding too confident, it may offend people.\n";
            break;
            case 5:
                feedbackString += "- Try to give enough information and examples when asked to describe things about yourself.\n";
            break;
            case 6:
                feedbackString += "- It is best if you can show the interviewer that you have done some research and are interested in the company.\n";
            break;
            case 7:
                feedbackString += "- Remember to mention your work experience from your home country, you can benefit from including it.\n";
            break;
            case 8:
                feedbackString += "- It is a good idea to give some information (without being too personal) about a gap in your work experience.  If you have done any training or volunteering, tell the interviewer.\n";
            break;
            case 9:
                feedbackString += "- It is always a good idea to ask questions when you are unsure. Don't agree to something you don't understand.\n";
            break;
            case 10:
                feedbackString += "- If you don't contact work, people might be worried about you or think you that you don't care about the job. You should tell them if you cannot come to work.\n";
            break;
            case 11:
                feedbackString += "- You should be polite and try to explain that she was offensive. You should avoid becoming angry or aggressive in a work situation.\n";
            break;
            case 12:
                feedbackString += "- You should always give the impression that the job you are interviewing for is a job that you really want!\n";
            break;
            case 13:
                feedbackString += "- Try to be specific, connect your skills to the company and the position you are interviewing for.\n";
            break;
            case 14:
                feedbackString += "- You should always ask more about the work than the holidays you will get. You will sound more professional. \n";

                feedbackScoreStatement = "You scored " + scoreAB + " out of " + maxscoreAB + ". \n";
                    
                if (scoreAB > 21 && scoreAB <= 27)
                {
                    feedbackScoreStatement += "You did really well in the interview! \n\n ";
                }

                if (scoreAB > 16 && scoreAB <= 21)
                {
                    feedbackScoreStatement += "You did fairly well in the interview. \n\n ";
                }

                if (scoreAB > -1 && scoreAB <= 16)
                {
                    feedbackScoreStatement += "You could have done better in the interview. \n\n" ;
                }

                feedbackTotalString = feedbackScoreStatement + feedbackIntro + feedbackString; 
            break;
        }
    }

    /// <summary>
    /// Advances the counter but adds no tip for questions 1 to 13. Question 14 adds a blank line
    /// and builds the same summary as the other English writers.
    /// </summary>
    private void writeFeedback2Eng()
    {
        currentQuestion++;

        switch (currentQuestion)
        {
            case 14:
                feedbackString += " \n";

                feedbackScoreStatement = "You scored " + scoreAB + " out of " + maxscoreAB + ". \n";

                if (scoreAB > 21 && scoreAB <= 27)
                {
                    feedbackScoreStatement += "You did really well in the interview! \n\n";
                }
                if (scoreAB > 16 && scoreAB <= 21)
                {
                    feedbackScoreStatement += "You did fairly well in the interview. \n\n";
                }
                if (scoreAB > -1 && scoreAB <= 16)
                {
                    feedbackScoreStatement += "You could have done better in the interview. \n\n";
                }

                feedbackTotalString = feedbackScoreStatement + feedbackIntro + feedbackString; 
                print(feedbackString);
                break;
        }
    }

    /// <summary>
    /// German tips for weighting 1; question 14 adds a blank line and a closing tip before building
    /// the German summary with the same score bands.
    /// </summary>
    private void writeFeedback1DL()
    {
        currentQuestion++;

        switch (currentQuestion)
        {
            case 1:
                feedbackString += "Sprechen Sie Ihre Gesprächspartner mit ihrem Namen an.\n";
            break;
            case 2:
                feedbackString += "Geben Sie Ihren Gesprächspartnern zur Begrüßung die Hand, bevor Sie sich hinsetzen.\n";
            break;
            case 3:
                feedbackString += "Erzählen Sie etwas mehr über sich und lassen Sie auch Informationen über Ihre Interessen, Kenntnisse und Berufserfahrung einfließen.\n";
            break;
            case 4:
                feedbackString += "Erzählen Sie von Situationen, in denen Ihnen Ihre Stärken weiter geholfen haben. Überlegen Sie sich Beispiele.\n";
            break;
                case 5:
                    feedbackString += "Versuchen Sie, nicht zu selbstbewusst zu wirken. Wenn Sie sich übertrieben positiv beschreiben, klingt das am Ende nicht mehrglaubwürdig.\n";
            break;
            case 6:
                feedbackString += "Setzen Sie die Aktivitäten der Firma mehr in Bezug zu Ihren Kompetenzen und Fähigkeiten und weniger in Bezug zu ihrer Persönlichkeit. Sagen Sie, in welchen der Einsatzbereiche, die Sie kennen, Sie sich gut einbringen könnten.\n";
            break;
            case 7:
                feedbackString += "Falls Sie in Deutschland auch schon berufliche Erfahrungen sammeln konnten, z.B. in einem Praktikum, erwähnen Sie das im Gespräch unbedingt.\n";
            break;
            case 8:
                feedbackString += "Wenn Sie während der Lücke im Lebenslauf Weiterbildungsmaßnahmen besucht haben, sollten Sie das auf jeden Fall ansprechen.\n";
            break;
            case 9:
                feedbackString += "Wenn Sie eine Aussage oder eine Frage nicht verstanden haben, ist es besser, direkt danach zu fragen.\n";
            break;
            case 10:
                feedbackString += "Es ist höflich und professionell, dem Vorgesetzten persönlich Bescheid zu geben, dass Sie nicht zur Arbeit kommen können.\n";
            break;
            case 11:
                feedbackString += "Höflich zu bleiben bedeutet nicht, dass Sie sich alles gefallen lassen. Sie können in so einer Situation ruhig und höflich erklären, dass Sie sich beleidigt gefühlt haben.\n";
            break;
            case 12:
                feedbackString += "Es wird einen guten Eindruck machen, wenn Sie verdeutlichen, dass Sie Pläne für Ihre berufliche Zukunft haben.\n";
            break;
            case 13:
                feedbackString += "Es ist eine gute Idee, die eigenen beruflichen Erfahrungen und Fähigkeiten zu betonen. Verknüpfen Sie diese noch mit den Anforderungen der Stelle sowie dem Profil der Firma.\n";
            break;
            case 14:
                feedbackString += " \n";
                feedbackString += "Es macht immer einen guten Eindruck, einige Fragen zur Firma oder zu dem Job zu stellen. Das signalisiert Interesse. Überlegen Sie sich bereits vor dem Gespräch mögliche Fragen, um vorbereitet zu sein. \n";

                    feedbackScoreStatement = "Sie haben " + scoreAB + " Punkte von " + maxscoreAB + " erreicht. \n";
                    
                    if (scoreAB > 21 && scoreAB <= 27)
                    {
                        feedbackScoreStatement += "Sie haben in dem Vorstellungsgespräch sehr gut abgeschnitten und sich wirklich gut verhalten. \n\n";
                    }
                    if (scoreAB > 16 && scoreAB <= 21)
                    {
                        feedbackScoreStatement += "Sie haben in dem Vorstellungsgespräch ganz ordentlich abgeschnitten. \n\n";
                    }
                    if (scoreAB > -1 && scoreAB <= 16)
                    {
                    feedbackScoreStatement += "Das Vorstellungsgespräch hätte besser laufen können. \n\n" ;
                    }

                feedbackTotalString = feedbackScoreStatement + feedbackIntro + feedbackString; 

                break;
        }
    }


    /// <summary>
    /// German tips for weighting 0. It follows the same counter, bands and final order as the other
    /// writers.
    /// </summary>
    private void writeFeedback0DL()
    {
        currentQuestion++;

        switch (currentQuestion)
        {
            case 1:
                feedbackString += "Sie sollten nicht zu locker wirken. Sie sollten Ihre Gesprächspartner mit ihrem Namen ansprechen und höflich sein.\n";
            break;
            case 2:
                feedbackString += "Lächeln Sie bei der Begrüßung uns suchen Sie von Anfang an, aber auch beim Gespräch immer wieder den Blickkontakt zu ihren Gesprächspartnern.\n";
            break;
            case 3:
                feedbackString += "Beschreiben Sie Ihre Situation aus einer positive und optimistischen Perspektive. \n";
            break;
            case 4:
                feedbackString += "Versuchen Sie, nicht zu selbstsicher und selbstbewusst zu wirken. Das könnte Ihre Gesprächspartner irritieren.\n";
            break;
            case 5:
                feedbackString += "Versuchen Sie immer, Antworten auf die Fragen Ihrer Gesprächspartner zu finden bzw. versuchen Sie, mehr Informationen über sich selbst in die Antworten einfließen zu lassen.\n";
            break;
            case 6:
                feedbackString += "Sie sollten Ihrem Gesprächspartner auf jeden Fall zeigen können, dass Sie sich über die Firma informiert haben. Dadurch drücken Sie Ihr Interesse an der Firma und der Stelle aus.\n";
            break;
            case 7:
                feedbackString += "Denken Sie unbedingt daran, auch die Berufserfahrungen zu erwähnen, die Sie in Ihrem Heimatland gesammelt haben.\n";
            break;
            case 8:
                feedbackString += "Sie sollten einige Informationen (ohne zu persönlich zu werden) geben können, warum es in Ihrem Lebenslauf eine Lücke gibt. Sollten Sie eine Weiterbildung gemacht haben oder sich ehrenamtlich engagiert haben, erzählen Sie das während des Gesprächs.\n";
            break;
            case 9:
                feedbackString += "Sie sollten immer nachfragen, wenn Sie etwas nicht verstanden haben. Stimmen Sie auf keinen Fall Aussagen zu, die Sie nicht verstanden haben.\n";
            break;
            case 10:
                feedbackString += "Es ist höflich, professionell und unbedingt erforderlich, sich am gleichen Tag in der Arbeit für das Fehlen zu entschuldigen.\n";
            break;
            case 11:
                feedbackString += "Das ist kein Beispiel für eine gelungene Konfliktlösung. Auch, wenn das Verhalten eines Kunden unverschämt ist, müssen Sie professionell bleiben und dürfen nicht wütend oder aggressiv reagieren.\n";
            break;
            case 12:
                feedbackString += "Sie sollten immer den Eindruck erwecken, dass Sie den Arbeitsplatz, für den Sie sich gerade vorstellen, auch wirklich haben möchten. Erklären Sie, wie dieser Job Ihnen dabei helfen kann, sich weiterzuentwickeln.\n";
            break;
            case 13:
                feedbackString += "Wenn Sie über Ihre Fähigkeiten, Erfahrungen und Kenntnisse sprechen, versuchen Sie, diese mit den Einsatzbereichen der Firma zu verknüpfen und mit den Anforderungen der Stelle, für die Sie sich vorstellen..\n";
            break;
            case 14:
                feedbackString += " \n";
                feedbackString += "Es macht immer einen guten Eindruck, einige Fragen zur Firma oder zu dem Job zu stellen. Das signalisiert Interesse. Überlegen Sie sich bereits vor dem Gespräch mögliche Fragen, um vorbereitet zu sein. \n";

                feedbackScoreStatement = "Sie haben " + scoreAB + " Punkte von " + maxscoreAB + " erreicht. \n";
                    
                if (scoreAB > 21 && scoreAB <= 27)
                {
                    feedbackScoreStatement += "Sie haben in dem Vorstellungsgespräch sehr gut abgeschnitten und sich wirklich gut verhalten. \n\n";
                }
                if (scoreAB > 16 && scoreAB <= 21)
                {
                    feedbackScoreStatement += "Sie haben in dem Vorstellungsgespräch ganz ordentlich abgeschnitten. \n\n";
                }
                if (scoreAB > -1 && scoreAB <= 16)
                {
                    feedbackScoreStatement += "Das Vorstellungsgespräch hätte besser laufen können. \n\n" ;
                }

                feedbackTotalString = feedbackScoreStatement + feedbackIntro + feedbackString; 
                break;
        }
    }

    /// <summary>
    /// German writer for weighting 2. Only question 14 adds text: a blank line, the closing tip and
    /// the summary.
    /// </summary>
    private void writeFeedback2DL()
    {
        currentQuestion++;

        switch (currentQuestion)
        {
            case 14:
                feedbackString += " \n";
                feedbackString += "Es macht immer einen guten Eindruck, einige Fragen zur Firma oder zu dem Job zu stellen. Das signalisiert Interesse. Überlegen Sie sich bereits vor dem Gespräch mögliche Fragen, um vorbereitet zu sein. \n";

                feedbackScoreStatement = "Sie haben " + scoreAB + " Punkte von " + maxscoreAB + " erreicht. \n";

                if (scoreAB > 21 && scoreAB <= 27)
                {
                    feedbackScoreStatement += "Sie haben in dem Vorstellungsgespräch sehr gut abgeschnitten und sich wirklich gut verhalten. \n\n";
                }
                if (scoreAB > 16 && scoreAB <= 21)
                {
                    feedbackScoreStatement += "Sie haben in dem Vorstellungsgespräch ganz ordentlich abgeschnitten. \n\n";
                }
                if (scoreAB > -1 && scoreAB <= 16)
                {
                    feedbackScoreStatement += "Das Vorstellungsgespräch hätte besser laufen können. \n\n";
                }

                feedbackTotalString = feedbackScoreStatement + feedbackIntro + feedbackString; 
                print(feedbackString);
                break;
        }
    }

    /// <summary>
    /// StopConversation has already resumed the activity before raising the event, so the first
    /// step repeats it; Talking is cleared whenever a conversation ends.
    /// </summary>
    void ConvoManager_ConvoEndedEvent(TriggerScript trigger) {
        if (TaskManager.Instance.PerformingActivity != null) {
            TaskManager.Instance.PerformingActivity.Activated = true;
        }

        Talking = false;
    }

    /// <summary>
    /// InitialiseNewConversation pauses any activity before raising this event, so this handler
    /// returns early whenever an activity exists. Talking only becomes true when none is being
    /// performed.
    /// </summary>
    void ConvoManager_ConvoStartedEvent(TriggerScript trigger) {
        if (TaskManager.Instance.PerformingActivity != null && !TaskManager.Instance.PerformingActivity.Activated) return;
        Talking = true;

    }

    void ConvoManager_AnsweredQuestionEvent(TriggerScript trigger, string question, string answer) {

    }
}
