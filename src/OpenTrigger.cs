/*
 * Toggles an animated door or container through an Animator when the Action button is pressed
 * inside its trigger, and can require a key item first. CallAction flips isOpen and passes it to
 * the Animator's isOpen bool. The tracked Action state changes only when AnimationTriggerElement
 * receives a state name. When that state becomes Open on an item cache, its inventory goes to
 * InventoryManager and the game switches to the inventory screen; Closed removes it again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OpenTrigger : MonoBehaviour {
    private enum ActionType {
        Open,
        Closed,
        Opening,
        Closing,
        Locked,
        UnLock,
        Null
    };

    private InterfaceStrings interfaceStrings;
    private GameManager gameManager;
    private ConvoManager convoManager;
    private SceneManager sceneManager;
    private GameSettings gameSettings;
    private TaskManager taskManager;

    public string[] DefaultItemsList;
    public bool IsItemCache = true;
    public Inventory CacheInventory;
    public List<string> IgnoreList;
    private bool showActionName;
    /// <summary>
    /// This starts as Open or Closed from isOpen and afterwards changes only through
    /// AnimationTriggerElement, so it can differ from isOpen until that call comes.
    /// </summary>
    private ActionType Action;

    public string CompletesSubTask;
    public string CompletesTask;
    public string SetSubTask;
    public string SetTask;
    public bool CompletesJustTask;
    public bool SetsJustTask;

    private int setLanguage;
    private bool showErrorMessage;

    public bool isOpen;
    private bool isLocked = true;
    /// <summary>
    /// CallAction clears this the first time the key item is found, so the key is needed only once.
    /// </summary>
    public bool NeedsKey;
    public string KeyName;
    public Animator Animator;

	// Use this for initialization
	void Start () {
        interfaceStrings = InterfaceStrings.Instance;
        gameManager = GameManager.Instance;
        convoManager = ConvoManager.Instance;
        sceneManager = SceneManager.Instance;
        gameSettings = GameSettings.Instance;
        setLanguage = gameSettings.CurrentLanguage;
        taskManager = TaskManager.Instance;

        if (isOpen) {
            Action = ActionType.Open;
        }
        else {
            Action = ActionType.Closed;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay) {
            return;
        }

        if (setLanguage != gameSettings.CurrentLanguage) {
            setLanguage = gameSettings.CurrentLanguage;
            
        }
        // Presses are accepted only in the two resting states, so a press while Action is Opening
        // or Closing is ignored. The screen test here repeats the early return above.
        if (Action == ActionType.Open || (Action == ActionType.Closed && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay )) {
            if (Input.GetButtonDown("Action")) {
                if (showActionName) {
                    CallAction();
                }
            }
        }
        
    }

    void OnTriggerEnter(Collider other) {

        if (IgnoreList.Contains(other.gameObject.name)) {
            return;
        }

        // Colliders whose name contains "Locker" never show the prompt, as well as those in
        // IgnoreList.
        if (other.gameObject.name.Contains("Locker")) {
            return;
        }

        if (Action == ActionType.Null) {
            return;
        }

        Debug.Log("Enter: "+other.gameObject.name);
        showActionName = true;

    }


    void OnTriggerExit(Collider other) {
        if (IgnoreList.Contains(other.gameObject.name)) {
            return;
        }

        if (Action == ActionType.Null) {
            return;
        }

        Debug.Log("Exit: "+other.gameObject.name);
        showActionName = false;
    }

    void OnTriggerStay(Collider other) {
        if (IgnoreList.Contains(other.gameObject.name)) {
            return;
        }
    }

    /// <summary>
    /// A name that matches the current state changes nothing. Names other than the four listed
    /// return before the cache logic, so "Locked", "UnLock" or "Null" are ignored.
    /// </summary>
    public void AnimationTriggerElement(string state) {
        if (Action.ToString() != state) {
            switch (state) {
                case "Open":
                    Action = ActionType.Open;
                    break;
                case "Closed":
                    Action = ActionType.Closed;
                    break;
                case "Opening":
                    Action = ActionType.Opening;
                    break;
                case "Closing":
                    Action = ActionType.Closing;
                    break;
                default:
                    return;
            }

            // Switching to the inventory screen makes Update and OnGUI here return early until the
            // game goes back to gameplay.
            if (IsItemCache) {
                if (Action == ActionType.Open) {
                    if (CacheInventory == null) {
                        CacheInventory = new Inventory();
                        CacheInventory.Items=new List<InventoryItem>();
                    }
                    InventoryManager.Instance.CacheInventory = CacheInventory;
                    GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Inventory; 
                }
                if (Action == ActionType.Closed) {
                    InventoryManager.Instance.CacheInventory = null;
                }
            }
        }
    }

    private void CallAction() {

        // Only a null KeyName is caught here. The checks below treat a result of -1 from
        // IsItemInInventory as the key being absent.
        if (NeedsKey && KeyName == null) {
            Debug.Log("Keyname not defined Error!");
            return;
        }

        if (NeedsKey && InventoryManager.Instance.IsItemInInventory(KeyName) == -1) {
            return;
        }

        if (NeedsKey && InventoryManager.Instance.IsItemInInventory(KeyName) != -1) {
            NeedsKey = false;
        }

        // The Animator gets the new value at once; Action follows when AnimationTriggerElement
        // reports the new state.
        isOpen = !isOpen;
        Animator.SetBool("isOpen", isOpen);
        
    }

    void OnGUI() {
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay) {
            return;
        }
        if (showActionName) {
            string actionText = string.Empty;

            // An open object always offers Close, even if NeedsKey is still set; otherwise the key
            // state picks Locked, Un-Lock or Open.
            if (isOpen) {
                actionText = "Close";
            }

            else if (NeedsKey && InventoryManager.Instance.IsItemInInventory(KeyName)==-1) {
                actionText = "Locked";
            }

            else if (NeedsKey && InventoryManager.Instance.IsItemInInventory(KeyName) != -1) {
                actionText = "Un-Lock";
            }

            else {
                actionText = "Open";
            }

            Rect actionBox = TaskManager.Instance.ActionBox;
            Rect box = new Rect(Screen.width - actionBox.xMin, actionBox.yMin, actionBox.width, actionBox.height);
            GUILayout.BeginArea(box, GUI.skin.box);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(actionText);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }
}
