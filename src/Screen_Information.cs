using UnityEngine;
/// <summary>
/// <para>Screen_Information Class</para>	
/// <para>Shows the description of the current mission</para>
/// <para>Inherits from GenericScreen</para>
/// </summary>
public class Screen_Information : GenericScreen
{
    public int ButtonHeight = 40;

    public Screen_Information()
        : base()
    {

    }

    public override void Start()
    {
        base.Start();
        // Set after base.Start, so the inspector value for ThisScreen is overwritten.
        ThisScreen = ShellPlayback.GameScreen.Information;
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

        // Requires a WorkingMission to be set while this screen is shown.
        GUILayout.Label(TaskManager.Instance.WorkingMission.Description);

        GUILayout.Space(20);

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }


    public override void OnGUIBottomBar()
    {
        // should display this on all screens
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
