using UnityEngine;
/// <summary>
/// <para>Screen_FeedbackVelnefen Class</para>	
/// <para>Shows the total feedback text</para>
/// <para>Inherits from GenericScreen</para>
/// </summary>
public class Screen_FeedbackVelnefen : GenericScreen
{
    public int ButtonHeight = 40;


    public Screen_FeedbackVelnefen()
        : base()
    {

    }

    public override void Start()
    {
        base.Start();
        // Set after base.Start, so the inspector value for ThisScreen is overwritten.
        ThisScreen = ShellPlayback.GameScreen.FeedbackVelnefen;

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

    public override void OnGUIContent()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.OnGUIContent();



        GUILayout.Space(40);

        GUILayout.BeginHorizontal();
        GUILayout.Space(40);

        // Reads a static string, so it shows whatever ConvoManager last stored there.
        GUILayout.Label(ConvoManager.feedbackTotalString);

        GUILayout.Space(20);

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }


    public override void OnGUIBottomBar()
    {
        base.OnGUIBottomBar();
    }

    /// <summary>
    /// Whichever screen is current, the handlers leave the static events.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }


}
