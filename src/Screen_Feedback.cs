using UnityEngine;
/// <summary>
/// <para>Screen_Feedback Class</para>	
/// <para>Shows task and quiz results</para>
/// <para>Inherits from GenericScreen</para>
/// </summary>
public class Screen_Feedback : GenericScreen
{
    protected FeedbackData Feedback = null;

    public Screen_Feedback()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        // Set after base.Start, so the inspector value for ThisScreen is overwritten.
        ThisScreen = ShellPlayback.GameScreen.Feedback;

        // OnDestroy removes this subscription again.
        SceneManager.UpdateFeedbackEvent += new SceneManager.UpdateFeedbackEventHandler(SceneManager_UpdateFeedbackEvent);
    }


    public override void Update()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;


        base.Update();


    }

    public override void LateUpdate()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.LateUpdate();
    }

    public override void OnGUI()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.OnGUI();
    }

    public override void OnDestroy()
    {
        SceneManager.UpdateFeedbackEvent -= new SceneManager.UpdateFeedbackEventHandler(SceneManager_UpdateFeedbackEvent);
        base.OnDestroy();
    }

    public override void OnGUIContent()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.OnGUIContent();


        // The task summary is left out until a FeedbackData has arrived from SceneManager.
        if(Feedback != null)
            GUILayout.Label("Well you completed " + Feedback.CompletedTaskCount.ToString() + " out of a possible " + Feedback.TotalTasksCount.ToString() );

        GUILayout.Space(30);


        // One block is drawn per quiz in the dictionary, in the order of its values.
        foreach (QuizData data in ConvoManager.Instance.QuizDictionary.Values)
        {
            GUILayout.Label("Well done you scored " + data.CurrentScore.ToString() + " in the " + data.Name);
            GUILayout.Label("And answered " + data.CorrectAnswerTotal.ToString() + " out of " + data.PlayerAnswers.Count.ToString() + " correctly");
            GUILayout.Space(10);
        }

        
    }


    public override void OnGUIBottomBar()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.OnGUIBottomBar();
    }

    public override void PerformKeyboardInput()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.PerformKeyboardInput();
    }

    public override void PerformMouseOver()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.PerformMouseOver();
    }

    private void SceneManager_UpdateFeedbackEvent(FeedbackData feedback)
    {
        Feedback = feedback;
    }



}
