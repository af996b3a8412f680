/*
 * Runs the inventory screen, on which the player moves items between their own inventory and a
 * second "cache" inventory. Update toggles the shared game screen between gameplay and inventory
 * on input, and OnGUI draws the two item lists only while that screen is active. Clicks in OnGUI
 * call the Move methods, which all apply the same capacity check before transferring an item by
 * index. The player inventory is set when GameManager reports the player object. The name lookups
 * at the end let other components check what the player holds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Frame size of the inventory window; OnGUI reads it from GameManager's ShellInterface and centres
/// a box of this size on screen.
/// </summary>
[Serializable]
public class OptionsGUI
{
    public int FrameWidth = 600;
    public int FrameHeight = 380;
}

public class InventoryManager : MonoBehaviour {
    /// <summary>
    /// Static, so subscribers attach to the type rather than to an instance; Start subscribes this
    /// component's own handler, and OnDestroy removes it.
    /// </summary>
    public static event InventoryUpdateEventHandler InventoryUpdateEvent;
    public delegate void InventoryUpdateEventHandler(InventoryItem item, string state);

    /// <summary>
    /// Assigned in Awake, which Unity runs before any Start, so other components can reach this
    /// manager from their Start or Update.
    /// </summary>
    public static InventoryManager Instance;
    private InterfaceStrings interfaceStrings;
    private GameManager gameManager;
    private ConvoManager convoManager;
    private SceneManager sceneManager;
    private GameSettings gameSettings;
    private TaskManager taskManager;
    public Inventory PlayerInventory;
    public Inventory CacheInventory;
    public Inventory EquipInventory;
    private List<string> alertList;
    
    public List<string> AlertList
    {
    	get{return alertList;}
    	set{alertList = value;}
    }
    
    public int SelectedInventoryItem = 0;
    private Inventory selectedInventory;
    public Inventory SelectedInventory
    {
    	get{return selectedInventory;}
    	set{selectedInventory = value;}
    }
    
    void Awake ()
    {
        Instance = this;
    }

    // Use this for initialization
	void Start () {
		// Other singletons are read in Start, not Awake, so that their own Awake has already set
		// Instance.
		interfaceStrings = InterfaceStrings.Instance;
		gameManager = GameManager.Instance;
		convoManager = ConvoManager.Instance;
		sceneManager = SceneManager.Instance;
		gameSettings = GameSettings.Instance;
		taskManager = TaskManager.Instance;
		
		InventoryUpdateEvent += InventoryManager_InventoryUpdateEvent;
		GameManager.GameStartedEvent += GameManager_GameStartedEvent;
		GameManager.PlayerInstantiatedEvent += GameManager_PlayerInstantiatedEvent;
		
		
		// Null until Start has run.
		AlertList = new List<string>();
	}

	/// <summary>
	/// Detaches from the static events so that they no longer call back into this destroyed
	/// component.
	/// </summary>
	void OnDestroy () {
		InventoryUpdateEvent -= InventoryManager_InventoryUpdateEvent;
		GameManager.GameStartedEvent -= GameManager_GameStartedEvent;
		GameManager.PlayerInstantiatedEvent -= GameManager_PlayerInstantiatedEvent;
	}
	
	// Update is called once per frame
	void Update () {
		
    	// Opening the screen selects the player inventory and clears CacheInventory, so the cache
    	// column stays hidden until other code assigns a cache. Closing clears both selections.
    	if(Input.GetButtonDown("Show Inventory"))
    	{
    		if(GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay)
    		{
    			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Inventory;
    			print("Opened Inventory");
    			SelectedInventory = PlayerInventory;
    			CacheInventory = null;
    		}
    		else if(GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Inventory)
    		{
    			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
    			print("Closed Inventory");
    			SelectedInventory = null;
    			CacheInventory = null;
    		}
    	}
    	
    	// Pause can only close the inventory, never open it.
    	if(Input.GetButtonDown("Pause") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Inventory)
    	{
    		GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
    		print("Closed Inventory");
    		SelectedInventory = null;
    		CacheInventory = null;
    	}
	}
	
	/// <summary>
	/// The inventory screen: the player's items beside the open cache's. Clicking an item moves it
	/// to the other side, if that side has room.
	/// </summary>
	void OnGUI()
	{
		if(GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Inventory)
			return;

		OptionsGUI frame = GameManager.Instance.ShellInterface.OptionsGUI;
		// Centring example: on a 1280x720 screen with a 600x380 frame, the area starts at (340,
		// 170).
		GUILayout.BeginArea(new Rect((Screen.width - frame.FrameWidth) / 2, (Screen.height - frame.FrameHeight) / 2, frame.FrameWidth, frame.FrameHeight), "Inventory", GUI.skin.box);
		GUILayout.BeginHorizontal();

		GUILayout.BeginVertical();
		GUILayout.Label(PlayerInventory.Items.Count + "/" + PlayerInventory.MaxNumberOfItems);
		for(int i = 0; i < PlayerInventory.Items.Count; i++)
		{
			// A click moves the item only when a cache is open. The loop breaks right after the
			// move because the list has just shrunk, and the indices after it have shifted.
			if(GUILayout.Button(PlayerInventory.Items[i].Name + " >") && CacheInventory != null)
			{
				MoveFromPlayerToCacheByID(i);
				break;
			}
		}
		GUILayout.EndVertical();

		if(CacheInventory != null)
		{
			GUILayout.BeginVertical();
			GUILayout.Label(CacheInventory.Items.Count + "/" + CacheInventory.MaxNumberOfItems);
			for(int i = 0; i < CacheInventory.Items.Count; i++)
			{
				if(GUILayout.Button("< " + CacheInventory.Items[i].Name))
				{
					MoveFromCacheToPlayerByID(i);
					break;
				}
			}
			GUILayout.EndVertical();
		}

		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	void GameManager_GameStartedEvent ()
	{	
	}
	
	/// <summary>
	/// Takes the inventory from the player's InventoryScript when it has one; otherwise the player
	/// starts with a new, empty Inventory.
	/// </summary>
	void GameManager_PlayerInstantiatedEvent (GameObject player)
	{
		if(player.GetComponent<InventoryScript>() != null)
        {
            PlayerInventory = player.GetComponent<InventoryScript>().Inventory;
        }
        else
        {
        	PlayerInventory = new Inventory();
        }
	}
	
	void InventoryManager_InventoryUpdateEvent(InventoryItem item, string state)
	{
	}
		
	public void InventoryFull()
	{
		print("Inventory full, move failed!");
	}
	
	/// <summary>
	/// The move is refused when one more item would exceed the destination's maximum. With
	/// MaxNumberOfItems 10, a count of 10 fails (11 &gt; 10) and a count of 9 succeeds. The item is
	/// added to the destination before it is removed from the source, so id must be a valid index
	/// in the source.
	/// </summary>
	public void MoveFromPlayerToCacheByID(int id)
	{
		if(CacheInventory.Items.Count + 1 > CacheInventory.MaxNumberOfItems)
		{
			InventoryFull();
			return;
		}
		
		CacheInventory.Items.Add(PlayerInventory.Items[id]);
		PlayerInventory.Items.RemoveAt(id);
	}
	
	public void MoveFromCacheToPlayerByID(int id)
	{
		if(PlayerInventory.Items.Count + 1 > PlayerInventory.MaxNumberOfItems)
		{
			InventoryFull();
			return;
		}
		
		PlayerInventory.Items.Add(CacheInventory.Items[id]);
		CacheInventory.Items.RemoveAt(id);
	}
	
	/// <summary>
	/// Same as the field-based move, but the cache is passed in, so it works whether or not
	/// CacheInventory is set.
	/// </summary>
	public void MoveFromPlayerToCacheByID(Inventory cacheInventory, int id)
	{
		if(cacheInventory.Items.Count + 1 > cacheInventory.MaxNumberOfItems)
		{
			InventoryFull();
			return;
		}
		
		cacheInventory.Items.Add(PlayerInventory.Items[id]);
		PlayerInventory.Items.RemoveAt(id);
	}
	
	public void MoveFromCacheToPlayerByID(Inventory cacheInventory, int id)
	{
		if(PlayerInventory.Items.Count + 1 > PlayerInventory.MaxNumberOfItems)
		{
			InventoryFull();
			return;
		}
		
		PlayerInventory.Items.Add(cacheInventory.Items[id]);
		cacheInventory.Items.RemoveAt(id);
	}
	
	/// <summary>
	/// Moves the item at id from one inventory to the other. Only the destination's capacity is
	/// checked.
	/// </summary>
	public void SwapItemsBetweenDictionary(Inventory from, Inventory too, int id)
	{
		if(too.Items.Count + 1 > too.MaxNumberOfItems)
		{
			InventoryFull();
			return;
		}
		
		too.Items.Add(from.Items[id]);
		from.Items.RemoveAt(id);
	}
	
	/// <summary>
	/// Returns the index of the first item whose Name equals name exactly, or -1 when there is
	/// none.
	/// </summary>
	public int FindInventoryItemByName(Inventory inventory, string name)
	{
		int retval = -1;
		
		for(int i = 0; i < inventory.Items.Count; i++)
		{		
			if(inventory.Items[i].Name == name)
			{
				retval = i;
				break;
			}
		}
		
		return retval;
	}

	/// <summary>
	/// Despite its name, returns the item's index in PlayerInventory, or -1, rather than a bool.
	/// </summary>
	public int IsItemInInventory(string name)
	{
		int retval = -1;
		
		for(int i = 0; i < PlayerInventory.Items.Count; i++)
		{		
			if(PlayerInventory.Items[i].Name == name)
			{
				retval = i;
				break;
			}
		}
		
		return retval;
	}
	
	/// <summary>
	/// Boolean form of the same player-inventory name search.
	/// </summary>
	public bool IsItemInPlayerInventory(string name)
	{
		bool retval = false;
		
		for(int i = 0; i < PlayerInventory.Items.Count; i++)
		{		
			if(PlayerInventory.Items[i].Name == name)
			{
				retval = true;
				break;
			}
		}
		
		return retval;
	}
	
	/// <summary>
	/// Searches CacheInventory, so the cache must be set before this is called.
	/// </summary>
	public bool IsItemInCacheInventory(string name)
	{
		bool retval = false;
		
		for(int i = 0; i < CacheInventory.Items.Count; i++)
		{		
			if(CacheInventory.Items[i].Name == name)
			{
				retval = true;
				break;
			}
		}
		
		return retval;
	}
}
