using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// <para>GenericScreen Class</para>	
/// <para>Basic Functionality for a 'menu' Screen</para>
/// <para>Base Class for all other Screens</para>
/// <para>Optional rendering of a bottom bar</para>
/// </summary>
public class GenericScreen : MonoBehaviour
{

    /// <summary>
    /// <para>SelectedItemUpdateEventHandler Class</para>	
    /// </summary>
    public delegate void SelectedItemUpdateEventHandler(ScreenItem item);
    /// <summary>
    /// <para>MouseOverEventHandler Class</para>	
    /// </summary>
    public delegate void MouseOverEventHandler(int item);

    public ShellPlayback.GameScreen ThisScreen;
    public List<string> ScreenTitle;
    public GUISkin ScreenSkin;
    public GUIStyle ItemEmptyStyle;
    public GUIStyle ItemSelectedStyle;
    public List<ScreenItem> ScreenItems;

    public bool DrawBackgroundRect = true;
    public Rect Background = new Rect(0, 0, 600, 380);

    protected string LanguageString;
    protected int LanguageId;
    protected ShellPlayback.GameScreen CurrentScreen;
    protected ScreenItem SelectedItem;
    protected string lastTooltip = string.Empty;
    protected string ContentStringOverride = string.Empty;
    public string BespokeFunction;
    protected int currentPosition = 0;

    public bool DrawBottomBar;
    public BottomBar BottomBar;
    private int leftID;
    private int rightID;


    public static event SelectedItemUpdateEventHandler SelectedItemUpdateEvent;
    public static event MouseOverEventHandler MouseOverEvent;

    public virtual void Awake()
    {
        // setup to update current language
        GameSettings.LanguageChangedEvent += new GameSettings.LanguageChangedEventHandler(GameSettings_LanguageChangedEvent);
        // setup to update current screen
        ShellPlayback.ScreenUpdateEvent += new ShellPlayback.ScreenUpdateEventHandler(ShellPlayback_ScreenUpdateEvent);
    }

    /// <summary>
    /// Runs after every Awake, so ScreenItems and BottomBar defaults are filled in before the first
    /// frame. The static events are subscribed per instance, so every screen's handlers fire on
    /// every mouse-over or selection change, whichever screen raised it.
    /// </summary>
    public virtual void Start()
    {
        if (ScreenItems == null)
            ScreenItems = new List<ScreenItem>();

        if (DrawBottomBar && BottomBar == null)
        {
            BottomBar = new BottomBar();

        }

        // OnDestroy removes these handlers again, so a destroyed screen leaves the static
        // invocation list.
        MouseOverEvent += new MouseOverEventHandler(GenericScreen_MouseOverEvent);
        SelectedItemUpdateEvent += new SelectedItemUpdateEventHandler(GenericScreen_SelectedItemUpdateEvent);
    }

    public virtual void OnGUIContent()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

    }

    public virtual void OnScreenItems()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;



        // Items are laid out left to right, each followed by flexible space, so the gaps share out
        // the free width evenly.
        if (ScreenItems != null && ScreenItems.Count >= 1)
        {
            GUILayout.Space(40);

            // start the menu
            GUILayout.BeginHorizontal();
            for (int i = 0; i < ScreenItems.Count; i++)
            {

                GUILayout.FlexibleSpace();
                GUILayout.BeginVertical();

                GUIStyle Item_Style;
                // currentPosition, not SelectedItem, picks the highlight, so keyboard and mouse
                // moves show on the next repaint even before SelectedItem catches up.
                if (currentPosition == i)
                    Item_Style = ItemSelectedStyle;
                else
                    Item_Style = ItemEmptyStyle;

                GUIContent Content;
                // A List indexer throws ArgumentOutOfRangeException when an item has fewer images
                // than languages; it then falls back to the first image. If Image is empty the
                // fallback throws as well.
                try
                {
                    // The tooltip carries the item index as text; PerformMouseOver parses it back
                    // with int.Parse to learn which item is under the mouse.
                    Content = new GUIContent(ScreenItems[i].Image[LanguageId], i.ToString());
                }
                catch
                {
                    print("Missing image for screen item: " + i + " " + LanguageString);
                    Content = new GUIContent(ScreenItems[i].Image[0], i.ToString());
                }

                // The name must match the one PerformMouseOver hands to GUI.FocusControl, or focus
                // will not follow the selection.
                GUI.SetNextControlName("Button " + i);
                if (GUILayout.Button(Content,
                        Item_Style,
                        GUILayout.Width(ScreenItems[i].Width),
                        GUILayout.Height(ScreenItems[i].Height)))
                {

                    // A button can both switch screen and run a named function; the screen change
                    // is applied first.
                    if (ScreenItems[i].Screen != ShellPlayback.GameScreen.Null)
                        GameManager.Instance.ShellPlayback.CurrentGameScreen = ScreenItems[i].Screen;



                    if (ScreenItems[i].Function != null)
                    {
                        BespokeUpdate.PerformBespokeFunction(ScreenItems[i].Function);
                    }

                }


                // Only ArgumentOutOfRangeException is caught, so a null Name list still throws. The
                // name is looked up before the group opens, so a missing one leaves no group open.
                try
                {
                    string itemName = ScreenItems[i].Name[LanguageId];
                    GUILayout.BeginHorizontal(GUILayout.Width(ScreenItems[i].Width));
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(itemName);
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                }
                catch (System.ArgumentOutOfRangeException) { } // just ignore this, users will see the images are missing anyway


                // close the menu

                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();
        }
    }

    public virtual void Update()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        PerformKeyboardInput();
    }

    public virtual void LateUpdate()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;
    }

    /// <summary>
    /// Centres the panel on the window each frame. For example, a 600x380 Background on a 1024x768
    /// window is placed at x 212, y 194.
    /// </summary>
    public virtual void OnGUI()
    {
        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;

        if (ScreenSkin != null)
            GUI.skin = ScreenSkin;

        string Title = string.Empty;
		// A language without a title of its own gets the first one.
		if (ScreenTitle != null && ScreenTitle.Count >= 1)
            Title = ScreenTitle[ScreenTitle.Count > LanguageId ? LanguageId : 0];

        // When DrawBackgroundRect is false, this style has no background texture, so the area
        // draws no box.
        GUIStyle Background_Style = new GUIStyle();
        Background_Style.normal.background = null; //make blank texture
        if (DrawBackgroundRect)
            Background_Style = GUI.skin.box;

        // Subclasses change the shared skin label alignment and word wrap in OnGUIContent; they
        // are saved here and restored below so other screens are unaffected.
        TextAnchor refTextAlign = GUI.skin.label.alignment;
        bool refWordWrap = GUI.skin.label.wordWrap;


        Background = new Rect((Screen.width - Background.width) / 2, (Screen.height - Background.height) / 2, Background.width, Background.height);

        GUILayout.BeginArea(Background, Title, Background_Style);

        OnScreenItems();
        OnGUIContent();

        // reset the label wordwrap and align settings back to default
        GUI.skin.label.alignment = refTextAlign;
        GUI.skin.label.wordWrap = refWordWrap;

        // The bottom bar is drawn inside the panel area, so its Container is relative to
        // Background and not to the window.
        if (DrawBottomBar)
        {
            OnGUIBottomBar();
        }

        GUILayout.EndArea();

        // Runs after EndArea, so GUI.tooltip reflects the controls drawn this frame.
        PerformMouseOver();
    }

    /// <summary>
    /// Requires BottomBar to be set; Start only creates one when DrawBottomBar is already true at
    /// that point.
    /// </summary>
    public virtual void OnGUIBottomBar()
    {
        Rect MasterCont = BottomBar.Container;
        // Here Container.y is read as a gap from the bottom of the panel. For example, y 10 and
        // height 60 in a 380 high panel give y 310.
        if (BottomBar.RelativeToFrameY)
            MasterCont.y = Background.height - (MasterCont.y + MasterCont.height);
        if (BottomBar.CenterToFrameX)
            MasterCont.x = (Background.width - MasterCont.width ) / 2;

        GUILayout.BeginArea(MasterCont, GUI.skin.box);
        // setup fallback text in case e.g. L or R Titles missing from XML
        string LTitle = "Left";
        // A List indexer throws ArgumentOutOfRangeException for a missing translation.
        try
        {
        	if (BottomBar.LTitle != null && BottomBar.LTitle.Count >= 1)
        	    LTitle = BottomBar.LTitle[LanguageId];
        }
        catch (ArgumentOutOfRangeException)
        {
            print("Left title has not been populated for language: " + LanguageString);
        }
        // left bottom bar button
        GUIContent lbutContent = new GUIContent(LTitle, "lButton");
        if (GUI.Button(BottomBar.LButton, lbutContent))
        {
            if (BottomBar.GoLeft != ShellPlayback.GameScreen.Null)
                GameManager.Instance.ShellPlayback.CurrentGameScreen = BottomBar.GoLeft;

            if (BottomBar.LFunction != null && BottomBar.LFunction != string.Empty)
            {
                BespokeUpdate.PerformBespokeFunction(BottomBar.LFunction);
            }
        }


        Rect info = BottomBar.Content;
        if (BottomBar.CenterToFrameX)
            info.x = (MasterCont.width - info.width) / 2;

        TextAnchor refTextAlign = GUI.skin.label.alignment;
        bool refWordWrap = GUI.skin.label.wordWrap;

        string Value = string.Empty;
        if (SelectedItem != null && SelectedItem.Description != null && SelectedItem.Description.Count >= 1)
        {
            try
            {
                Value = SelectedItem.Description[LanguageId];
            }
            catch (ArgumentOutOfRangeException) // take default english in case of partialy translated
            {
            	Value = SelectedItem.Description[0];
            }
            catch (KeyNotFoundException) // item has no translations
            {
                Value = "Missing Description";
            }
            
        }

        // A non-empty override always replaces the selected item's description.
        if (ContentStringOverride != string.Empty)
            Value = ContentStringOverride;
		
        // set middle bottom bar info label properties
        GUI.skin.label.wordWrap = true;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;

        GUILayout.BeginArea(info, GUI.skin.box);
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(Value,GUILayout.Width(info.width-20));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();

        // reset the label wordwrap and align settings back to default
        GUI.skin.label.alignment = refTextAlign;
        GUI.skin.label.wordWrap = refWordWrap;

        // right bottom bar button
        Rect rbut = BottomBar.RButton;

        // align button to our right hand side
        rbut.x = MasterCont.width - (rbut.width + rbut.x);

        // setup fallback text in case e.g. L or R Titles missing from XML
        string RTitle = "Right";
        try
        {
        	if (BottomBar.RTitle != null && BottomBar.RTitle.Count >= 1)
            RTitle = BottomBar.RTitle[LanguageId];
        }
        catch (ArgumentOutOfRangeException)
        {
            print("Right title has not been populated for language: " + LanguageString);
        }
        // right bottom bar button
        GUIContent rbutContent = new GUIContent(RTitle, "rButton");
        // The content carries the "rButton" tooltip that PerformMouseOver looks for.
        if (GUI.Button(rbut, rbutContent))
        {
            if (BottomBar.GoRight != ShellPlayback.GameScreen.Null)
                GameManager.Instance.ShellPlayback.CurrentGameScreen = BottomBar.GoRight;

            if (BottomBar.RFunction != null && BottomBar.RFunction != string.Empty)
            {
                BespokeUpdate.PerformBespokeFunction(BottomBar.RFunction);
            }
        }


        GUILayout.EndArea();

    }

    public virtual void OnDestroy()
    {
        // setup to not update current language
        GameSettings.LanguageChangedEvent -= GameSettings_LanguageChangedEvent;
        ShellPlayback.ScreenUpdateEvent -= ShellPlayback_ScreenUpdateEvent;
        MouseOverEvent -= GenericScreen_MouseOverEvent;
        SelectedItemUpdateEvent -= GenericScreen_SelectedItemUpdateEvent;
    }

    /// <summary>
    /// Fires even while the screen is hidden, so LanguageId is already current when the screen is
    /// shown.
    /// </summary>
    private void GameSettings_LanguageChangedEvent(string language, int id)
    {
        LanguageString = language;
        LanguageId = id;
    }

    private void ShellPlayback_ScreenUpdateEvent(ShellPlayback.GameScreen screen)
    {
        CurrentScreen = screen;

        // only run this if we are on the current screen
        if (CurrentScreen != ThisScreen)
            return;


        // Selects the first item on the first visit only; the earlier selection is kept when the
        // screen is shown again.
        if (SelectedItem == null && ScreenItems != null && ScreenItems.Count >= 1)
        {
            SelectedItem = ScreenItems[0];
        }


        if (ThisScreen == screen)
            print("Event Screen Updated to: " + screen);
    }

    public virtual void GenericScreen_MouseOverEvent(int item)
    {

    }

    public virtual void GenericScreen_SelectedItemUpdateEvent(ScreenItem item)
    {

    }


    /// <summary>
    /// Compares against the name in the current language only, and returns -1 when there is no
    /// match.
    /// </summary>
    protected int GetScreenItemId(string itemName)
    {
        int itemId = -1;
        for (int i = 0; i < ScreenItems.Count; i++ )
        {
            if (ScreenItems[i].Name[LanguageId] == itemName)
                return i;
        }
        return itemId;
    }

    /// <summary>
    /// Compares references, so it finds the exact instance only; a null or foreign item gives -1.
    /// </summary>
    protected int GetScreenItemId(ScreenItem item)
    {
        int itemId = -1;
        for (int i = 0; i < ScreenItems.Count; i++)
        {
            if (ScreenItems[i] == item)
                return i;
        }
        return itemId;
    }

    /// <summary>
    /// Tooltips only settle on Repaint events, so enter and leave changes are worked out there
    /// alone. Tooltips other than the two bar buttons must be numeric item indices.
    /// </summary>
    public virtual void PerformMouseOver()
    {        
        if (ScreenItems == null || ScreenItems.Count < 1)
            return;

        if (Event.current.type == EventType.Repaint && GUI.tooltip != lastTooltip)
        {
            if (lastTooltip != string.Empty)
            {
                // Sends messages such as "2OnMouseOut" to this GameObject. A receiver is optional,
                // so nothing fails when no method has that name.
                SendMessage(lastTooltip + "OnMouseOut", SendMessageOptions.DontRequireReceiver);
            }

            if (GUI.tooltip != string.Empty)
            {
                print("Mouse Over");

                if (GUI.tooltip != "lButton" && GUI.tooltip != "rButton")
                {
                    currentPosition = int.Parse(GUI.tooltip);
                    SendMessage(GUI.tooltip + "OnMouseOver", SendMessageOptions.DontRequireReceiver);
                    if (MouseOverEvent != null)
                        MouseOverEvent(currentPosition);
                }                                         
            }

            lastTooltip = GUI.tooltip;
        }
        // Runs on every event, not only on Repaint, and commits the keyboard or mouse position to
        // SelectedItem. It then raises the static SelectedItemUpdateEvent.
        if (GUI.tooltip != "lButton" && GUI.tooltip != "rButton" && GetScreenItemId(SelectedItem) != currentPosition)
        {        
            SelectedItem = ScreenItems[currentPosition];
            GUI.FocusControl("Button " + currentPosition);
            if (SelectedItemUpdateEvent != null)
                SelectedItemUpdateEvent(SelectedItem);
        }
    }

    /// <summary>
    /// Only moves currentPosition; PerformMouseOver, which runs from OnGUI, turns that into
    /// SelectedItem. Both directions wrap around: Left on item 0 of 4 goes to 3, and Right on 3
    /// goes to 0.
    /// </summary>
    public virtual void PerformKeyboardInput()
    {
        if (ScreenItems == null || ScreenItems.Count < 1)
            return;

        if (Input.GetButtonDown("Left"))
        {
            // When SelectedItem is not in the list, this is -1, so Left goes to the last item and
            // Right goes to item 0.
            int currentItem = GetScreenItemId(SelectedItem);
            if (currentItem - 1 < 0)
                currentItem = ScreenItems.Count - 1;
            else
                currentItem--;

            currentPosition = currentItem;
        }


        if (Input.GetButtonDown("Right"))
        {
            int currentItem = GetScreenItemId(SelectedItem);
            if (currentItem + 1 < ScreenItems.Count)
                currentItem++;
            else
                currentItem = 0;

            currentPosition = currentItem;
        }

    }
}
