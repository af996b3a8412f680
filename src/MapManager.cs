/*
 * Runs the map screen: a map texture with selectable markers, a notes panel for the selected
 * marker, and a bottom bar holding a description and navigation buttons. Update switches the
 * shared game screen on input, moves the selection with Left and Right, and completes configured
 * tasks once the player holds an item named "Map". OnGUI draws only while the screen recorded from
 * ShellPlayback's screen event is the map screen. It turns mouse hover into a selection through
 * each button's tooltip, which carries that marker's index. Zone events swap the map texture, and
 * language events change which entry of each per-language list is shown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class MapManager : MonoBehaviour {
    public static MapManager Instance;
    
    public Texture MapTexture;
    /// <summary>
    /// Indexed by the id a zone event supplies; entering a zone replaces MapTexture with the
    /// matching entry.
    /// </summary>
    public Texture[] ZoneTextures;
	public List<MapItem> MapItems;
	public MapGUI MapGUI;
	public string CompTask;
	public string CompSubTask;

	/// <summary>
	/// LanguageId selects the entry shown from every per-language list in MapItem and from
	/// ItemNotViewed. LanguageString is used only in the message for a missing name.
	/// </summary>
	private string LanguageString;
	private int LanguageId;
	public List<string> ItemNotViewed;
	
	private MapItem SelectedItem;
	/// <summary>
	/// Index of the highlighted marker. Keyboard input and mouse hover change it, and OnGUI then
	/// makes SelectedItem follow it.
	/// </summary>
	private int currentPosition = 0;
	
	public GUIStyle empty;
	public GUIStyle selected;
	
	private ShellPlayback.GameScreen ThisScreen;
	/// <summary>
	/// Set only by the ShellPlayback screen event, so drawing and arrow input stay inactive until
	/// that event has fired.
	/// </summary>
	private ShellPlayback.GameScreen CurrentScreen;

	public Rect InfoBox;
	public int InfoBoxWidth = 300;
	public int InfoBoxHeight = 40;
	public bool CenterXInfoBox;
	public BottomBar BottomBar;
	
	private bool completedTask;
	/// <summary>
	/// Last tooltip seen on repaint, used to detect when the mouse moves onto a different marker.
	/// </summary>
	private string lastTooltip = string.Empty;
	
	// Use this for initialization
	private void Start () {
		// Instance is set in Start rather than Awake, so other components should not expect it to
		// be ready in their own Start.
		Instance = this;
		ZoneTrigger.ZoneEnterEvent += ZoneTrigger_ZoneEnterEvent;
		ZoneTrigger.ZoneExitEvent += ZoneTrigger_ZoneExitEvent;
		GameSettings.LanguageChangedEvent += GameSettings_LanguageChangedEvent;
		ShellPlayback.ScreenUpdateEvent += ShellPlayback_ScreenUpdateEvent;
		
		LanguageId = GameSettings.Instance.CurrentLanguage;
		LanguageString = GameSettings.Instance.LanguageString;
		ThisScreen = ShellPlayback.GameScreen.MapScreen;
	}
	
	// Update is called once per frame
	private void Update () {
		
		if(Input.GetButtonDown("Show Map") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay)
		{
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.MapScreen;
		}
		else if(Input.GetButtonDown("Show Map") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.MapScreen)
		{
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
		}

		if(Input.GetButtonDown("Pause") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.MapScreen)
		{
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
			print("Closed Map");
		}
		
		if( CurrentScreen == ThisScreen && Input.GetButtonDown("Left") )
		{
			// When nothing is selected, GetMapItemId returns -1. Left then wraps to the last item
			// (-1 - 1 < 0), and Right goes to item 0 (-1 + 1 = 0).
			var thisItem = GetMapItemId(SelectedItem);

			// select the item to the left
			if( thisItem - 1 < 0 )
			{
				thisItem = MapItems.Count - 1;
			}
			else
			{
				thisItem--;
			}
			
			currentPosition = thisItem; 
		}
		if( CurrentScreen == ThisScreen && Input.GetButtonDown("Right") )
		{
			var thisItem = GetMapItemId(SelectedItem);

			if( thisItem + 1 < MapItems.Count )
			{
				thisItem++;
			}
			else
			{
				thisItem = 0;
			}
			
			currentPosition = thisItem;
		}

		// Task completion waits until the player's inventory holds an item named exactly "Map".
		int position = InventoryManager.Instance.FindInventoryItemByName(InventoryManager.Instance.PlayerInventory, "Map");
		if(position != -1)
		{
			if(!completedTask)
			{
				// completedTask makes the mission task complete only once. When both a task and a
				// subtask are set, the subtask is completed through the task. When only a subtask
				// is set, it is completed on its own and the flag is set.
				if(CompTask != null && CompTask != string.Empty)
				{
					TaskManager.Instance.CompleteMissionTaskStatus(CompTask, true);
					completedTask = true;
				}
				
				if(CompSubTask != null && CompSubTask != string.Empty && CompTask != null && CompTask != string.Empty)
				{
					TaskManager.Instance.CompleteMissionSubTaskStatus(CompTask, CompSubTask, true);
				}
				else if(CompSubTask != null && CompSubTask != string.Empty)
				{
					if((CompTask == null || CompTask == string.Empty))
					{
						
						TaskManager.Instance.CompleteMissionSubTaskStatus(CompSubTask, true);
						completedTask = true;
					}
				}
			}
		}
	}

    void OnGUI()
    {
		//exit if we are not on this screen
		if(CurrentScreen != ThisScreen)
			return;

	    // Make a new gui if it does not exist,
	    // mostly for testing in the editor
	    if(MapGUI == null)
	    {
	        MapGUI = new MapGUI();
	    }

 		// GUI.skin is shared by all GUI code, so the label's alignment and wrapping are saved here
 		// and restored after each block that changes them.
 		TextAnchor orgAnchor = GUI.skin.label.alignment;
 		bool orgWrap = GUI.skin.label.wordWrap;
		string title = InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].MiscStrings.Map;

		bool hasMap = false; 
		// An exception while looking for the map, such as the inventory not being ready, is only
		// printed, and the screen is drawn as if the player had no map.
		try{
			int position = InventoryManager.Instance.FindInventoryItemByName(InventoryManager.Instance.PlayerInventory, "Map");
			
			if(position != -1)
			{
				hasMap = true;
			}
		} catch(Exception e){
			print("Map Exception: " + e.Message.ToString()); 
		}

		Rect ContainerPosition = new Rect((Screen.width - MapGUI.FrameWidth) / 2, (Screen.height - MapGUI.FrameHeight) / 2, MapGUI.FrameWidth, MapGUI.FrameHeight);
	    GUILayout.BeginArea(ContainerPosition, title, GUI.skin.box);
		
		//draw the main display
		if(hasMap)
		{
			// The texture is inset by 10 on every side inside the framed group. A 380x200 display
			// draws the map at (10, 10) with a size of 360x180.
			Rect relDisplay = MapGUI.MapDisplay;
			relDisplay.width -= 20;
			relDisplay.height -= 20;
			relDisplay.x = 10;
			relDisplay.y = 10;
			GUI.BeginGroup(MapGUI.MapDisplay, GUI.skin.box);//frame
			GUI.DrawTexture(relDisplay, MapTexture, ScaleMode.StretchToFill);
			GUI.EndGroup();
		
		}
		else
		{
			GUI.Box(MapGUI.MapDisplay, string.Empty);
		}
		
		if(hasMap)
		{
			GUILayout.BeginArea(MapGUI.MapDisplay);		
			for(int i = 0; i < MapItems.Count; i++)
			{  
				GUIStyle currentStyle;
				if(currentPosition == i)
				{
					currentStyle = selected;
				}
				else
				{
					currentStyle = empty;
				}
				
				// draw mapitem at the position/state of the item
				var thisContent = new GUIContent(MapItems[i].Textures[LanguageId], i.ToString());
				
				Rect thisItemPosition = MapItems[i].MapGUI.ItemPosition;
				// Each button gets a name so that GUI.FocusControl can give keyboard focus to the
				// selected marker.
				GUI.SetNextControlName("Map " + i);
				
				if(GUI.Button(thisItemPosition, thisContent, currentStyle))
				{
				}

			}
			GUILayout.EndArea();	
		}

		//draw the center display
		GUILayout.BeginArea(MapGUI.NoteDisplay, GUI.skin.box);//frame
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				GUILayout.Label("...Notes...");
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		string itemTitle;
		try
		{
			// A missing item, or a missing name for the current language, falls back to a
			// placeholder title.
			itemTitle = SelectedItem.Name[LanguageId];
		}
		catch
		{
			itemTitle = "Missing Name for item for: " + LanguageString; 
		}
		
		if(hasMap)
		{
			try
			{
			GUI.skin.label.wordWrap = true;
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
					GUILayout.Label(itemTitle, GUILayout.Width(MapGUI.NoteDisplay.width-20));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();	
			GUI.skin.label.alignment = orgAnchor;
			GUI.skin.label.wordWrap = orgWrap;
			}
			catch(Exception e)
			{
				print(e.Message.ToString());
			}
			
			try{
				if(SelectedItem.Notes != null)
				{
					if(SelectedItem.Notes[LanguageId] != null)
					{
						if(SelectedItem.Notes[LanguageId].Content != null)
						{
							if(SelectedItem.Notes[LanguageId].Content.Count >= 1)
							{
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.BeginVertical();
					
									List<string> currentContent = SelectedItem.Notes[LanguageId].Content;
									
									GUI.skin.label.wordWrap = true;
									GUI.skin.label.alignment = TextAnchor.UpperCenter;
					
									// Inactive items show the ItemNotViewed text for the current
									// language instead of their notes.
									if(SelectedItem.Active)
									{
										foreach(string line in currentContent)
										{
											GUILayout.Label(line, GUILayout.Width(MapGUI.NoteDisplay.width-20));
										}
									}
									else
									{
										GUILayout.Label(ItemNotViewed[LanguageId], GUILayout.Width(MapGUI.NoteDisplay.width-20));
									}
									
									GUI.skin.label.alignment = orgAnchor;
									GUI.skin.label.wordWrap = orgWrap;
									GUILayout.EndVertical();
									GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				print(e.Message.ToString());
			}
		}
		
		GUILayout.EndArea();
		
		Rect bbContainer = BottomBar.Container;
		// With RelativeToFrameY, y is measured up from the frame's bottom edge. For a 380-high
		// frame and a container with y 10 and height 50, the new y is 380 - 60 = 320.
		if(BottomBar.RelativeToFrameY)
   			bbContainer.y = ContainerPosition.height - (bbContainer.y + bbContainer.height);
		if(BottomBar.CenterToFrameX)
  			bbContainer.x = (ContainerPosition.width - bbContainer.width) / 2;		
		
		
		GUILayout.BeginArea(bbContainer, GUI.skin.box);//frame
		
		string backButtonString = InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.MenuButton;
		if(GUI.Button(BottomBar.LButton, backButtonString))
		{//Back Button
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.QuickLinks;//Back
		}
		
		Rect contentContainer = BottomBar.Content;
		if(BottomBar.CenterToFrameX)
  			contentContainer.x = (bbContainer.width - contentContainer.width) / 2;
  			
		//draw the left display
		string description = string.Empty;
		if(hasMap)
		{
			// Uses the selected item's index, so an item must already be selected while the map is
			// held.
			description = MapItems[GetMapItemId(SelectedItem)].Description[LanguageId];
		}
		GUI.skin.label.wordWrap = true;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUILayout.BeginArea(contentContainer, GUI.skin.box);//frame
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
	    		GUILayout.Label(description, GUILayout.Width(contentContainer.width-20));
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
		GUI.skin.label.alignment = orgAnchor;
		GUI.skin.label.wordWrap = orgWrap;
		
	
		Rect RightButtonPosition = BottomBar.RButton;
		// RButton.x is treated as a distance from the right edge. For a 500-wide bar and a button
		// with x 10 and width 100, the button is placed at x 390.
		RightButtonPosition.x = bbContainer.width - (RightButtonPosition.width + RightButtonPosition.x);
		
		//draw the right display button
		string continueButtonString = InterfaceStrings.Instance.GUILanguages[GameSettings.Instance.CurrentLanguage].ButtonStrings.ContinueButton;
		if(GUI.Button(RightButtonPosition, continueButtonString ))
		{
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
		}
		GUILayout.EndArea();

		//end the main container
		GUILayout.EndArea();

		//update selection
		if(UnityEngine.Event.current.type == EventType.Repaint)
		{
			if( GUI.tooltip != lastTooltip )
			{
				if( lastTooltip != string.Empty )
				{
					SendMessage(lastTooltip + "OnMouseOut", SendMessageOptions.DontRequireReceiver);
				}
				if( GUI.tooltip != string.Empty )
				{
					print("Mouse Over");
					// we have a new tooltip, so the mouse has moved over something new
					currentPosition = int.Parse(GUI.tooltip);
					SendMessage(GUI.tooltip + "OnMouseOver", SendMessageOptions.DontRequireReceiver);	
				}
				
				lastTooltip = GUI.tooltip;
			}
		}
	
		// Moves SelectedItem to the marker at currentPosition whenever the two differ, so keyboard
		// and mouse changes both update the notes and the description.
		if(GetMapItemId(SelectedItem) != currentPosition)
		{
			SelectedItem = MapItems[currentPosition]; 
			GUI.FocusControl("Map "+currentPosition);
		}

    }
    
	void OnDestroy()
	{
		ZoneTrigger.ZoneEnterEvent -= ZoneTrigger_ZoneEnterEvent;
		ZoneTrigger.ZoneExitEvent -= ZoneTrigger_ZoneExitEvent;
		GameSettings.LanguageChangedEvent -= GameSettings_LanguageChangedEvent;
		ShellPlayback.ScreenUpdateEvent -= ShellPlayback_ScreenUpdateEvent;
	}
	
	public void GameSettings_LanguageChangedEvent (string language, int id)
	{
		LanguageString = language;
		LanguageId = id;
	}

    /// <summary>
    /// Records every screen change. When the map screen opens with nothing selected, the first item
    /// is selected if the list has any.
    /// </summary>
    public void ShellPlayback_ScreenUpdateEvent(ShellPlayback.GameScreen screen)
    {
    	print("Event Screen Updated to: " + screen);
		CurrentScreen = screen;
	    if(CurrentScreen != ThisScreen)
	    	return;
    	
    	if(SelectedItem == null && MapItems != null && MapItems.Count >= 1)
    	{
    		SelectedItem = MapItems[0];
    	}
    	
    	print("Event Screen Updated to: " + screen);
    }
    
	void SceneManager_GameEndedEvent ()
	{
	}
	
	void SceneManager_GameFeedbackEvent ()
	{
	}
	
	void ZoneTrigger_ZoneEnterEvent (string zone, int id)
	{
		print("Entered zone: " + zone);
		try{
			// An id of -1 keeps the current texture. An out-of-range id is caught and only
			// printed.
			if(id != -1)
			{
				if(ZoneTextures != null)
				{
					MapTexture = ZoneTextures[id];
				}
			}
		}
		catch(Exception e)
		{
			print("Error updating map to reflect zone: " + e.Message.ToString());
		}
	}
	
	void ZoneTrigger_ZoneExitEvent (string zone, int id)
	{
		print("Exited zone: " + zone);
	}
	
	/// <summary>
	/// Compares against the item's name in the current language and returns the first matching
	/// index, or -1.
	/// </summary>
	protected int GetMapItemId(string itemName)
	{
	
	int retval = -1;
		for(int i=0; i < MapItems.Count; i++)
		{
			if(MapItems[i].Name[LanguageId] == itemName)
			{
				return i;
			}
		}
	
		return retval;
	}

	/// <summary>
	/// Matches by reference, so only an object taken from MapItems is found; anything else,
	/// including null, gives -1.
	/// </summary>
	protected int GetMapItemId(MapItem item)
	{
		int retval = -1;
		for(int i=0; i < MapItems.Count; i++)
		{
			if(MapItems[i] == item)
			{
				return i;
			}
		}
	
		return retval;
	}
}


[Serializable]
public class MapGUI
{
	public int FrameWidth = 600;
    public int FrameHeight = 380;
    
	/// <summary>
	/// Area of the map and its markers inside the frame; the map texture, the marker buttons and
	/// the empty placeholder box all use it.
	/// </summary>
	public Rect MapDisplay = new Rect(20, 70, 380, 200);
	public Rect NoteDisplay;
	public bool CenterInfoX = true;
}

[Serializable]
public class MapItem
{
	public bool Active;
	public List<string> Name;
	public List<string> Description;
	public List<Texture2D> Textures;
	public List<Texture2D> ActiveTexture;
	public List<Notes> Notes;
	public MapItemGUI MapGUI;
}

[Serializable]
public class Notes
{
	public List<string> Content;
}

[Serializable]
public class MapItemGUI
{
	public int PositionX;
	public int PositionY;
	public int Width;
	public int Height;

	/// <summary>
	/// OnGUI uses this rectangle, relative to the map display area, for the marker's button.
	/// </summary>
	public Rect ItemPosition;
}

[Serializable]
public class MapNoteGUI
{
	public Rect NotePosition;
}
