/*
 * A pause-style screen that adds keyboard shortcuts to the map, inventory, mission, settings and
 * pause-instructions screens, plus an Instructions button drawn below the GenericScreen item row.
 * Update, LateUpdate and OnGUI each return early unless this screen is current and has at least
 * one screen item. With an empty ScreenItems list, nothing is drawn and no shortcut works. The
 * remaining overrides hand straight to GenericScreen.
 */
using UnityEngine;
/// <summary>
/// <para>QuickLinks Class</para>	
/// <para>Quick links to other screens via buttons and key shortcuts</para>
/// <para>Inherits from GenericScreen</para>
/// </summary>
public class QuickLinks : GenericScreen
{
    public int TopPadding = 0;
    public int MidPadding = 0;
    public int AboutBoxWidth = 300;
    public int AboutBoxHeight = 40;

    public QuickLinks()
        : base()
    {

    }

    public override void Start()
    {
        base.Start();
    }


    public override void Update()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        // This check comes before base.Update, so without items the shortcuts below are skipped as
        // well as the base arrow-key navigation.
        if (ScreenItems == null || ScreenItems.Count < 1)
            return;


        base.Update();


        // Each shortcut is tested on its own. If several are pressed in one frame, the last
        // matching block's assignment is the one left standing.
        if (Input.GetButtonDown("Show Map"))
        {
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.MapScreen;
        }

        if (Input.GetButtonDown("Show Inventory"))
        {
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Inventory;
        }


        if (Input.GetButtonDown("Show Mission"))
        {
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Mission;
        }


        if (Input.GetButtonDown("Show Settings"))
        {
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GameOptions;
        }

        if (Input.GetButtonDown("Show Instructions"))
        {
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.InstructionsInPause;
        }
    }

    public override void LateUpdate()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        if (ScreenItems == null || ScreenItems.Count < 1)
            return;

        base.LateUpdate();
    }

    public override void OnGUI()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        if (ScreenItems == null || ScreenItems.Count < 1)
            return;

        base.OnGUI();
    }

    public override void OnGUIContent()
    {
        base.OnGUIContent();
        // GenericScreen.OnGUI calls this inside its area after OnScreenItems, so these 60 pixels
        // of space push the button below the item row.
        GUILayout.Space(40);

        GUILayout.Space(20);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Instructions"))
        {
            // The button leads to Instructions, whereas the "Show Instructions" key leads to
            // InstructionsInPause.
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Instructions;        
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

    }


    public override void OnGUIBottomBar()
    {
        base.OnGUIBottomBar();
    }

    public override void PerformMouseOver()
    {
        base.PerformMouseOver();
    }


}
