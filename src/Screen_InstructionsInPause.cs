using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// <para>Screen_InstructionsInPause Class</para>	
/// <para>Shows the instructions texture and message while paused</para>
/// <para>Inherits from GenericScreen</para>
/// </summary>
public class Screen_InstructionsInPause : GenericScreen
{
    public Rect Dimensions = new Rect(0, 0, 520, 200);
    public int ButtonHeight = 40;

    public List<Texture> Instructions;
    public List<string> Message;

    public Screen_InstructionsInPause()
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

        ThisScreen = ShellPlayback.GameScreen.InstructionsInPause;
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


        GUILayout.Space(30);

        if (Message != null && Message.Count >= 1)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Space(40);
            // Changes the shared skin label alignment; GenericScreen.OnGUI restores it once the
            // content is drawn.
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            // A language without a message of its own gets the first one.
            GUILayout.Label(Message[Message.Count > LanguageId ? LanguageId : 0]);
            GUILayout.Space(20);

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }


        GUILayout.Space(10);

        // draw a box to group all screen item buttons together
        Rect g = Dimensions;
        g.width -= 20;
        g.height -= 20;
        // Centres the box in the panel and then shifts it by Dimensions.x and Dimensions.y. With
        // the defaults in a 600x380 panel, the 500x180 box sits at 50,100.
        g.x = ((Background.width - g.width) / 2) + Dimensions.x;
        g.y = ((Background.height - g.height) / 2) + Dimensions.y;
        // The texture is inset 10 px inside the box on every side.
        Rect r = new Rect(10, 10, g.width - 20, g.height - 20);

        // Too few textures take the else branch, as a missing one does.
        if (Instructions != null && Instructions.Count > LanguageId && Instructions[LanguageId] != null)
        {
            GUI.BeginGroup(g, GUI.skin.box);
            GUI.DrawTexture(r, Instructions[LanguageId], ScaleMode.StretchToFill);
            GUI.EndGroup();
        }
        else
        {
            GUI.BeginGroup(g, GUI.skin.box);
            GUILayout.Label("Missing Instructions Texture for: " + LanguageString);
            GUI.EndGroup();
        }

    }

    public override void OnGUIBottomBar()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.OnGUIBottomBar();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }


}
