/*
 * Lets a player standing in this object's trigger volume open or close a door with the "Action"
 * button, gated by an optional key item and an access level. The trigger callbacks set a flag.
 * Update reads that flag to route a button press to CallAction, which either switches the state to
 * Opening or Closing or raises a timed feedback message. Update then moves DoorTransform a little
 * each frame, sliding its position or swinging its Euler angles between the pose captured in Start
 * and that pose plus the offsets. It settles on Open or Closed once nothing moves. OnGUI draws a
 * prompt that reflects the state, the lock and the access level, plus the centred feedback
 * message.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 
/// Description: Handles higher level logic for determining whether the player has access this door.
/// 
/// </summary>
public class DoorTrigger : MonoBehaviour 
{
	/// <summary>
	/// Null marks an unset value that Start turns into Closed. Open and Closed are the resting
	/// states in which the action button is accepted. Opening and Closing last while Update is
	/// moving the panel.
	/// </summary>
	public enum DoorStates
    {
		Null,
        Open,
        Closed,
        Opening,
        Closing
    }
    /// <summary>
    /// Slide animates position and Swing animates Euler angles. Fixed matches neither branch in
    /// Update, so a Fixed door goes from Opening to Open, or Closing to Closed, on the next frame
    /// without moving.
    /// </summary>
    public enum DoorTypes
    {
        Fixed,
        Swing,
        Slide
    }
    public Transform DoorTransform; //panel to be animated.
    /// <summary>
    /// Multiplied by Time.deltaTime, so it is world units per second for Slide and degrees per
    /// second for Swing. Every axis steps by this same amount whatever its offset.
    /// </summary>
    public float OpeningSpeed = 0.1f; //speed at which to open door.
	/// <summary>
	/// Matched against the colliding GameObject's name in all three trigger callbacks. A listed
	/// object neither shows nor hides the prompt.
	/// </summary>
	public List<string> IgnoreList;	//list of objects to not respond to.
    public DoorStates DoorState; //state of the door.
    private string Direction = "null";
	/// <summary>
	/// True while a non-ignored collider is inside the trigger. It gates both the action button in
	/// Update and the prompt in OnGUI.
	/// </summary>
	private bool showActionName;
    public DoorTypes DoorType; //type of the door.
    /// <summary>
    /// Captured from DoorTransform in Start, this is the closed pose that Closing returns to.
    /// StartRotation holds eulerAngles, so each of its components lies in 0 to 360.
    /// </summary>
    private Vector3 StartPosition;
    private Vector3 StartRotation;
	/// <summary>
	/// Replaced in Start by the start pose plus OffsetPos (and EndRotation by StartRotation plus
	/// OffsetRot), so the open pose is set through the offsets.
	/// </summary>
	public Vector3 EndPosition;
	public Vector3 EndRotation;
	public Vector3 OffsetPos;
	public Vector3 OffsetRot;
   
    //key
    public bool isLocked; //does door require a key?
    /// <summary>
    /// A null or empty name skips the key check in CallAction entirely.
    /// </summary>
    public string KeyName; //accepted key for door.
	/// <summary>
	/// Compared with GameManager.Instance.PlayerAccessLevel. The door only toggles when that level
	/// is at least this value.
	/// </summary>
	public int AccessLevel; //if player does not have access level, it won't open
	private bool displayLockedMessage;

    //feedback
    public bool ShowFeedback; //to show feedback on false input.
	public float FeedbackDisplayTime = 2f; //how long feedback is displayed.

    /// <summary>
    /// Index into ErrorMessages chosen by CallAction: 0 when the key is missing, 1 when the key is
    /// held but the access level is too low.
    /// </summary>
    private int CurrentFeedback;
    /// <summary>
    /// Needs an entry at each index CallAction can pick, because OnGUI looks up
    /// ErrorMessages[CurrentFeedback] whenever feedback is shown.
    /// </summary>
    public List<string> ErrorMessages;     //feedback messages
    /// <summary>
    /// Seconds left for the current message. It is reset to FeedbackDisplayTime when it runs out,
    /// so the next message starts from the full time.
    /// </summary>
    float CurrentFeedbackTime;

    //collision detection against GameObjects
    public List<string> CollisionIncludeList;

    // Use this for initialization
    void Start()
    {
        CurrentFeedbackTime = FeedbackDisplayTime;

		// Only an unset state defaults to Closed; a state chosen in the inspector is kept.
		if(DoorState == DoorStates.Null)
			DoorState = DoorStates.Closed;
		//get initial position
        StartPosition = DoorTransform.position;
        // The offsets are added after capture, so the open pose is relative to where the door sits
        // at Start. For example, StartPosition (2,0,5) with OffsetPos (0,3,0) gives EndPosition
        // (2,3,5).
        StartRotation = DoorTransform.eulerAngles;
        //calculate where the endposition should be
        EndPosition = StartPosition + OffsetPos;
		EndRotation = StartRotation + OffsetRot;

    }

    // Update is called once per frame
    void Update()
    {

        // A press counts only while the prompt is visible and the door is at rest. Presses during
        // movement are dropped, so a moving door is never reversed midway.
        if(Input.GetButtonDown("Action") && showActionName)
        {
            if (DoorState == DoorStates.Open || DoorState == DoorStates.Closed)
            {
                CallAction();

            }
        }

        if (DoorState == DoorStates.Opening)
        {
            // a, b and c are working copies. Each compound assignment below also updates the copy,
            // so an axis written later keeps the step already made on an earlier axis in the same
            // frame instead of undoing it.
            float a = DoorTransform.position.x;
            float b = DoorTransform.position.y;
            float c = DoorTransform.position.z;

            // For example, StartRotation.y 350 and OffsetRot.y 20 give EndRotation.y 370. After
            // crossing 360, eulerAngles.y reads 10, DeltaAngle(350, 10) is 20, and y becomes 370,
            // which meets the target.
            float x = StartRotation.x + Mathf.DeltaAngle(StartRotation.x, DoorTransform.eulerAngles.x);
            float y = StartRotation.y + Mathf.DeltaAngle(StartRotation.y, DoorTransform.eulerAngles.y);
            float z = StartRotation.z + Mathf.DeltaAngle(StartRotation.z, DoorTransform.eulerAngles.z);
            // Snapshot of the pose before any step, compared after the type branches to tell
            // whether anything moved this frame.
            Vector3 position = DoorTransform.position, angles = DoorTransform.eulerAngles;
            if (DoorType == DoorTypes.Slide)
            {
                // Each axis moves toward EndPosition, in the direction given by comparing
                // StartPosition with EndPosition. The door is Open once no axis moves any more,
                // so every axis reaches its target.
                if (a > EndPosition.x && StartPosition.x > EndPosition.x)
                    DoorTransform.position = new Vector3(a -= OpeningSpeed * Time.deltaTime, b, c);
                else if (a <= EndPosition.x && StartPosition.x > EndPosition.x)
                    DoorState = DoorStates.Open;
                // Trace: StartPosition.x 0, EndPosition.x 2, OpeningSpeed 0.1 and deltaTime 0.02
                // give steps of 0.002, so about 1000 frames. Steps are not clamped, so the last
                // one can leave a past 2 by less than one step. An axis whose start equals its end
                // passes neither test and never moves.
                if (a < EndPosition.x && StartPosition.x < EndPosition.x)
                    DoorTransform.position = new Vector3(a += OpeningSpeed * Time.deltaTime, b, c);
                else if (a >= EndPosition.x && StartPosition.x < EndPosition.x)
                    DoorState = DoorStates.Open;

                if (b > EndPosition.y && StartPosition.y > EndPosition.y)
                    DoorTransform.position = new Vector3(a, b -= OpeningSpeed * Time.deltaTime, c);
                else if (b <= EndPosition.y && StartPosition.y > EndPosition.y)
                    DoorState = DoorStates.Open;
                if (b < EndPosition.y && StartPosition.y < EndPosition.y)
                    DoorTransform.position = new Vector3(a, b += OpeningSpeed * Time.deltaTime, c);
                else if (b >= EndPosition.y && StartPosition.y < EndPosition.y)
                    DoorState = DoorStates.Open;

                if (c > EndPosition.z && StartPosition.z > EndPosition.z)
                    DoorTransform.position = new Vector3(a, b, c -= OpeningSpeed * Time.deltaTime);
                else if (c <= EndPosition.z && StartPosition.z > EndPosition.z)
                    DoorState = DoorStates.Open;

                if (c < EndPosition.z && StartPosition.z < EndPosition.z)
                    DoorTransform.position = new Vector3(a, b, c += OpeningSpeed * Time.deltaTime);
                else if (c >= EndPosition.z && StartPosition.z < EndPosition.z)
                    DoorState = DoorStates.Open;
            }
            if (DoorType == DoorTypes.Swing)
            {
                // Rotation follows the same per-axis rule as sliding, with OpeningSpeed read as
                // degrees per second. The angles compared are read back within 180 degrees of
                // the start, so a swing across 0 or 360 still reaches the raw sum from Start.
                if (y > EndRotation.y && StartRotation.y > EndRotation.y)
                    DoorTransform.eulerAngles = new Vector3(x, y -= OpeningSpeed * Time.deltaTime, z);
                else if (y <= EndRotation.y && StartRotation.y > EndRotation.y)
                    DoorState = DoorStates.Open;
                if (y < EndRotation.y && StartRotation.y < EndRotation.y)
                    DoorTransform.eulerAngles = new Vector3(x, y += OpeningSpeed * Time.deltaTime, z);
                else if (y >= EndRotation.y && StartRotation.y < EndRotation.y)
                    DoorState = DoorStates.Open;

                if (x > EndRotation.x && StartRotation.x > EndRotation.x)
                    DoorTransform.eulerAngles = new Vector3(x -= OpeningSpeed * Time.deltaTime, y, z);
                else if (x <= EndRotation.x && StartRotation.x > EndRotation.x)
                    DoorState = DoorStates.Open;

				if (x < EndRotation.x && StartRotation.x < EndRotation.x)
					DoorTransform.eulerAngles = new Vector3(x += OpeningSpeed * Time.deltaTime, y, z);
                else if (x >= EndRotation.x && StartRotation.x < EndRotation.x)
                    DoorState = DoorStates.Open;

                if (z > EndRotation.z && StartRotation.z > EndRotation.z)
                    DoorTransform.eulerAngles = new Vector3(x, y, z -= OpeningSpeed * Time.deltaTime);
                else if (z <= EndRotation.z && StartRotation.z > EndRotation.z)
                    DoorState = DoorStates.Open;

                if (z < EndRotation.z && StartRotation.z < EndRotation.z)
                    DoorTransform.eulerAngles = new Vector3(x, y, z += OpeningSpeed * Time.deltaTime);
                else if (z >= EndRotation.z && StartRotation.z < EndRotation.z)
                    DoorState = DoorStates.Open;
            }
            // An axis that moved this frame keeps the door opening; once none moves, all have arrived.
            DoorState = DoorTransform.position != position || DoorTransform.eulerAngles != angles ? DoorStates.Opening : DoorStates.Open;

         }
        
        else if (DoorState == DoorStates.Closing)
        {
            // Uses the same working copies and angle mapping as Opening, so a swing that crossed 0
            // or 360 still returns to StartRotation.
            float a = DoorTransform.position.x;
            float b = DoorTransform.position.y;
            float c = DoorTransform.position.z;
            
            float x = StartRotation.x + Mathf.DeltaAngle(StartRotation.x, DoorTransform.eulerAngles.x);
            float y = StartRotation.y + Mathf.DeltaAngle(StartRotation.y, DoorTransform.eulerAngles.y);
            float z = StartRotation.z + Mathf.DeltaAngle(StartRotation.z, DoorTransform.eulerAngles.z);
            Vector3 position = DoorTransform.position, angles = DoorTransform.eulerAngles;

            if (DoorType == DoorTypes.Slide)
            {
                // Closing mirrors opening with the targets swapped. The door heads back to
                // StartPosition, and it is Closed once no axis moves any more.
                if (a > StartPosition.x && EndPosition.x > StartPosition.x)
                    DoorTransform.position = new Vector3(a -= OpeningSpeed * Time.deltaTime, b, c);
                else if (a <= StartPosition.x && EndPosition.x > StartPosition.x)
                    DoorState = DoorStates.Closed;
                if (a < StartPosition.x && EndPosition.x < StartPosition.x)
                    DoorTransform.position = new Vector3(a += OpeningSpeed * Time.deltaTime, b, c);
                else if (a >= StartPosition.x && EndPosition.x < StartPosition.x)
                    DoorState = DoorStates.Closed;

                if (b > StartPosition.y && EndPosition.y > StartPosition.y)
                    DoorTransform.position = new Vector3(a, b -= OpeningSpeed * Time.deltaTime, c);
                else if (b <= StartPosition.y && EndPosition.y > StartPosition.y)
                    DoorState = DoorStates.Closed;
                if (b < StartPosition.y && EndPosition.y < StartPosition.y)
                    DoorTransform.position = new Vector3(a, b += OpeningSpeed * Time.deltaTime, c);
                else if (b >= StartPosition.y && EndPosition.y < StartPosition.y)
                    DoorState = DoorStates.Closed;

                if (c > StartPosition.z && EndPosition.z > StartPosition.z)
                    DoorTransform.position = new Vector3(a, b, c -= OpeningSpeed * Time.deltaTime);
                else if (c <= StartPosition.z && EndPosition.z > StartPosition.z)
                    DoorState = DoorStates.Closed;

                if (c < StartPosition.z && EndPosition.z < StartPosition.z)
                    DoorTransform.position = new Vector3(a, b, c += OpeningSpeed * Time.deltaTime);
                else if (c >= StartPosition.z && EndPosition.z < StartPosition.z)
                    DoorState = DoorStates.Closed;
            }
            // Here the targets are the StartRotation values, and the direction comes from where
            // EndRotation lies. With Start 350 and End 370, y first reads as 370 and steps down
            // until it is at or below 350.
            if (DoorType == DoorTypes.Swing)
            {
                if (y > StartRotation.y && EndRotation.y > StartRotation.y)
                    DoorTransform.eulerAngles = new Vector3(x, y -= OpeningSpeed * Time.deltaTime, z);
                else if (y <= StartRotation.y && EndRotation.y > StartRotation.y)
                    DoorState = DoorStates.Closed;
                if (y < StartRotation.y && EndRotation.y < StartRotation.y)
                    DoorTransform.eulerAngles = new Vector3(x, y += OpeningSpeed * Time.deltaTime, z);
                else if (y >= StartRotation.y && EndRotation.y < StartRotation.y)
                    DoorState = DoorStates.Closed;

                if (x > StartRotation.x && EndRotation.x > StartRotation.x)
                    DoorTransform.eulerAngles = new Vector3(x -= OpeningSpeed * Time.deltaTime, y, z);
                else if (x <= StartRotation.x && EndRotation.x > StartRotation.x)
                    DoorState = DoorStates.Closed;

                if (x < StartRotation.x && EndRotation.x < StartRotation.x)
                    DoorTransform.eulerAngles = new Vector3(x += OpeningSpeed * Time.deltaTime, y, z);
                else if (x >= StartRotation.x && EndRotation.x < StartRotation.x)
                    DoorState = DoorStates.Closed;

                if (z > StartRotation.z && EndRotation.z > StartRotation.z)
                    DoorTransform.eulerAngles = new Vector3(x, y, z -= OpeningSpeed * Time.deltaTime);
                else if (z <= StartRotation.z && EndRotation.z > StartRotation.z)
                    DoorState = DoorStates.Closed;

                if (z < StartRotation.z && EndRotation.z < StartRotation.z)
                    DoorTransform.eulerAngles = new Vector3(x, y, z += OpeningSpeed * Time.deltaTime);
                else if (z >= StartRotation.z && EndRotation.z < StartRotation.z)
                    DoorState = DoorStates.Closed;
            }
            // An axis that moved this frame keeps the door closing; once none moves, all are back.
            DoorState = DoorTransform.position != position || DoorTransform.eulerAngles != angles ? DoorStates.Closing : DoorStates.Closed;
        }
        // Counts down only while a message is showing. With FeedbackDisplayTime 2 at 60 frames per
        // second, the message hides after about 120 frames.
        if (ShowFeedback)
        {
            CurrentFeedbackTime -= Time.deltaTime;
            if (CurrentFeedbackTime <= 0)
            {
                CurrentFeedbackTime = FeedbackDisplayTime;
                ShowFeedback = false;
            }
        }
    }

    /// <summary>
    /// Logs the door's name and shows the prompt. Ignoring works by GameObject name, so every
    /// object sharing a listed name is skipped.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
		if(IgnoreList.Contains(other.gameObject.name))
			return;
        print(this.name);
        showActionName = true;
    }
   
    /// <summary>
    /// Any non-ignored collider leaving hides the prompt, even if another is still inside.
    /// OnTriggerStay sets it again while one remains.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
		if(IgnoreList.Contains(other.gameObject.name))
			return;
        showActionName = false;
    }
    void OnTriggerStay(Collider other)
    {
		if(IgnoreList.Contains(other.gameObject.name))
			return;
		if (!showActionName)
			showActionName = true;
    }
	/// <summary>
	/// Call the action.
	/// </summary>
    void CallAction()
    {
        print("Action Called!");
        //key
        if (isLocked && (KeyName != null && KeyName != string.Empty))
        {
			// Holding the key clears isLocked for good. Later presses skip this block even if the
			// key has left the inventory.
			if(InventoryManager.Instance.IsItemInPlayerInventory(KeyName))
			{
                isLocked = false;
                if (AccessLevel > GameManager.Instance.PlayerAccessLevel)
                {
                    // The key was accepted but the player's level is below AccessLevel. Returning
                    // here leaves the door at rest.
                    CurrentFeedback = 1;
                    ShowFeedback = true;
                    return;
                }
			}
			// Asks the inventory again, and reaches the missing-key message only when the key is
			// absent.
			if(!InventoryManager.Instance.IsItemInPlayerInventory(KeyName))
            {
                CurrentFeedback = 0;
                ShowFeedback = true;
                return;
            }
				
        }
		//the player has all the requirements, let's animate the door.
		if(!isLocked && GameManager.Instance.PlayerAccessLevel >= AccessLevel)
        {
            // Only the resting states toggle; Opening and Closing stay as they are. A locked door
            // with a null or empty KeyName never gets here, and neither does an unlocked one with
            // too low a level. Both give no feedback, and the latter only shows the "Access
            // Denied" label.
            switch (DoorState)
            {
                case DoorStates.Closed:
                    DoorState = DoorStates.Opening;
                    break;
                case DoorStates.Open:
                    DoorState = DoorStates.Closing;
                    break;

            }
        }
    }

    /// <summary>
    /// -Display hud.
    /// </summary>
    void OnGUI()
    {
		// The HUD is drawn only on the gameplay screen.
		if(GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay)
			return;
        // Hides both the prompt and any feedback message while the door moves.
        if (DoorState == DoorStates.Opening || DoorState == DoorStates.Closing)
            return;
        // Later checks override earlier ones. An unlocked Closed door with AccessLevel 3 and
        // player level 1 goes "Open", then "Access Denied". A locked door whose key is held keeps
        // "Open" or "Close", since pressing will unlock it.
        string actionName = string.Empty;
        if (DoorState == DoorStates.Open)
            actionName = "Close";
        if (DoorState == DoorStates.Closed)
            actionName = "Open";

		if((KeyName != null && KeyName != string.Empty) && (isLocked && !InventoryManager.Instance.IsItemInPlayerInventory(KeyName)))
			actionName = "Locked";

        if (!isLocked && AccessLevel > GameManager.Instance.PlayerAccessLevel)
            actionName = "Access Denied";

        if (showActionName)
        {   
             Rect ActionBox = TaskManager.Instance.ActionBox;

			// ActionBox.xMin is read as a distance from the right edge. A screen 1920 wide with
			// xMin 300 puts the box's left edge at 1620.
			Rect CenterActionBox = new Rect(Screen.width - ActionBox.xMin, ActionBox.yMin, ActionBox.width, ActionBox.height);

			GUILayout.BeginArea(CenterActionBox, GUI.skin.box);
			GUILayout.BeginHorizontal();
			// Flexible space on both sides centres the label horizontally in the area.
			GUILayout.FlexibleSpace();
			GUILayout.Label(actionName);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
        }
        if (ShowFeedback)
        {
            float width = TaskManager.Instance.AlertBox.width;
            float height = TaskManager.Instance.AlertBox.height;

            // Screen.width is an int, so the halving is integer division. A 1920 wide screen and
            // an AlertBox width of 400 give posX 760.
            float posX = (Screen.width / 2) - width / 2;
            float posY = (Screen.height / 2) - height / 2;

            GUILayout.BeginArea(new Rect(posX, posY, width, height), GUI.skin.box);
            GUILayout.BeginVertical();
            // The flexible spaces above and below centre the message vertically.
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(ErrorMessages[CurrentFeedback].ToString());
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea();
               
        }
    }
}
