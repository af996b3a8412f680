/*
 * Lets the player open a container object's inventory while standing inside its trigger. On Start
 * it caches the singleton managers and subscribes to language changes. It then loads the inventory
 * from an XML file in the current language's streaming assets folder when ExternalFile is set, or
 * else builds an empty one whose limits come from engine settings. While the player is inside the
 * trigger and the container is open, OnGUI shows a "View" box, and releasing Action hands the
 * inventory to InventoryManager and switches the shell to the inventory screen. Animation events
 * set IsOpen, which Update mirrors onto the trigger collider.
 */
using System.Collections.Generic;

using UnityEngine;

using NorsaNex.LoadSaveAndSerialise;

public class InventoryScript : MonoBehaviour
{	
	public string InventoryName;
	public string ExternalFile;
	
	public Collider Trigger;
	
	private InterfaceStrings	interfaceStrings;
	private GameManager			gameManager;
	private ConvoManager		convoManager;
	private SceneManager        sceneManager;
	private GameSettings		gameSettings;

    public Inventory Inventory;
    private bool loadingExternalData;

    private bool showActionName		= false;
    public bool IsOpen              = true;
	
    void Awake()
    {
            
    }

    void Start()
    {
        interfaceStrings    = InterfaceStrings.Instance;
        gameManager		    = GameManager.Instance;	
        convoManager	    = ConvoManager.Instance;
        sceneManager        = SceneManager.Instance;
        gameSettings		= GameSettings.Instance;
        // Paired with the removal in OnDestroy, so a destroyed container no longer receives
        // language changes.
        GameSettings.LanguageChangedEvent += GameSettings_LanguageChangedEvent;

        if (ExternalFile != null && ExternalFile != "" && !ExternalFile.Equals(string.Empty))
        {
            print("Loading external inventory!");
            // While this flag is set, Update and OnGUI return at once.
            loadingExternalData = true;
            Inventory           = LoadInventory();
            loadingExternalData = false;
        }

        // Also reached when the external load fails, because LoadInventory returns null then.
        if (Inventory == null)
        {
            // Scenario that this is not externally loaded
            Inventory                   = new Inventory();
            Inventory.Items             = new List<InventoryItem>();
            Inventory.MaxNumberOfItems  = gameSettings.Configuration.EngineData.MaxInventoryItemCount;
            Inventory.WeightLimit       = gameSettings.Configuration.EngineData.MaxInventoryItemWeight;
        }
        // An unnamed inventory takes the game object's name.
        if(InventoryName == null || InventoryName == "")
        { InventoryName = this.gameObject.transform.name; }
    }

    // Update is called once per frame
    void Update()
    {
        if (loadingExternalData) { return; };
        // The collider follows IsOpen, so a closed container stops raising the trigger events that
        // set showActionName.
        if (Trigger != null && IsOpen)
            Trigger.enabled = true;
        else if (Trigger != null && !IsOpen)
            Trigger.enabled = false;
    
	    // GetButtonUp is true only on the frame the button is released, so one press switches the
	    // screen once.
	    if(showActionName && IsOpen && Input.GetButtonUp("Action") == true)
        {
            InventoryManager.Instance.CacheInventory = Inventory;
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Inventory;
        }
    }

    void OnGUI()
    {
        if (loadingExternalData) { return; };
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay && IsOpen)
        {
            if (showActionName)
            {
                Rect actionBox = TaskManager.Instance.ActionBox;
                // Mirrors the task action box horizontally while keeping its size; with a screen
                // width of 1920 and xMin 100, the box starts at x 1820.
                Rect actionBoxInverted = new Rect(Screen.width - actionBox.xMin, actionBox.yMin, actionBox.width, actionBox.height);

                GUILayout.BeginArea(actionBoxInverted, GUI.skin.box);
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.Label("View");
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
            }
        }

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Inventory)   
        { return; }
    }

    void OnDestroy()
    {
        GameSettings.LanguageChangedEvent -= GameSettings_LanguageChangedEvent;
    }

    Inventory LoadInventory()
    {
        // The path includes the current language folder, which is why a language change reloads
        // the file.
        // A file that cannot be read gives null.
        string file = Application.streamingAssetsPath + "/" + gameSettings.LanguageString + "/" + ExternalFile;
        // Any exception during loading is logged and turned into null.
        try { return LoadSaveSerialiseXml.LoadFileViaPath<Inventory>(file); }
        catch (System.Exception e) { print("Inventory load error: " + e.Message); return null; }
    }

    void GameSettings_LanguageChangedEvent(string language, int id)
    {
        if (ExternalFile != null && ExternalFile != "" && !ExternalFile.Equals(string.Empty))
        {
            loadingExternalData = true;
            // Without a file in the new language the container keeps its inventory.
            Inventory = LoadInventory() ?? Inventory;
            loadingExternalData = false;
        }
    }

    void OnTriggerEnter(Collider other) {

        if (GameManager.Instance.Player == null) { return; }
        // The player is recognised by object name, so any collider whose name matches the player's
        // counts as the player.
        if (other.name != GameManager.Instance.Player.name) { return; }
        showActionName = true;   
    }
	
	void OnTriggerExit(Collider other) {
        if (GameManager.Instance.Player == null) { return; }
        if (other.name != GameManager.Instance.Player.name) { return; }
		showActionName = false;
        // Clears the cache only when it still holds this container's inventory, so leaving one
        // container leaves another's cached inventory in place.
        if (InventoryManager.Instance.CacheInventory == Inventory)      
        { InventoryManager.Instance.CacheInventory = null; }
	}

    public void AnimationTriggerElement(string state)
    {
        // Any state other than exactly "Open" closes the container.
        if (state == "Open")
        { IsOpen = true; }
        else { IsOpen = false; }
    }
}
