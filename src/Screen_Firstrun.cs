using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// <para>Screen_Firstrun Class</para>	
/// <para>First run screen, lets the player choose a language</para>
/// <para>Inherits from GenericScreen</para>
/// </summary>
public class Screen_Firstrun : GenericScreen
{
    public Rect MenuBox = new Rect(0, 0, 300, 245);
    public List<string> FirstRunContent;
    Texture2D llpflag;

    public Screen_Firstrun()
        : base()
    {

    }

    public override void Start()
    {
        base.Start();
        ThisScreen = ShellPlayback.GameScreen.FirstRun;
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

    /// <summary>
    /// The base call already returns early off-screen, so the guard that follows changes nothing.
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;


    }

    public override void OnGUIContent()
    {
        base.OnGUIContent();
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        // Loaded from Resources each time the content is drawn, not cached.
        llpflag = Resources.Load("llpflagsm", typeof(Texture2D)) as Texture2D;

        GUILayout.BeginArea(new Rect(230, 220, 450, 300), string.Empty);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        
        // Non-layout drawing in the area's coordinates, so the flag is placed at 230,220 inside
        // the panel, whatever the layout does.
        GUI.DrawTexture(new Rect(0, 0, 140, 46), llpflag, ScaleMode.StretchToFill);


        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();


        if (FirstRunContent != null && FirstRunContent.Count >= 1)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Space(40);
            try
            {
                // A List indexer throws ArgumentOutOfRangeException for a missing entry.
                GUILayout.Label(FirstRunContent[LanguageId]);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                GUILayout.Label(FirstRunContent[0]); // default to total string
            }
            GUILayout.Space(20);

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

        }

        
    }


    public override void OnGUIBottomBar()
    {
        base.OnGUIBottomBar();
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void GenericScreen_MouseOverEvent(int item)
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.GenericScreen_MouseOverEvent(item);

        // Treats the hovered item index as a language id, so the items must be in the same order
        // as the language ids.
        GameSettings.Instance.CurrentLanguage = item;
    }

    public override void GenericScreen_SelectedItemUpdateEvent(ScreenItem item)
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        base.GenericScreen_SelectedItemUpdateEvent(item);

        try
        {
        	// Uses the first Name entry, which must be a language string that
        	// GetLanguageIDFromString accepts.
        	GameSettings.Instance.CurrentLanguage = GameSettings.GetLanguageIDFromString(item.Name[0]);
        }
        catch (KeyNotFoundException)
        {
        }
    }
}
