/*
 * Moves a group of door parts between a closed and an open pose when the Action button is pressed
 * while a collider is inside this object's trigger volume. Start records each part's closed
 * position and Euler angles and adds the per-part offsets to get the open pose. Update then steps
 * every part toward the pose that the state names, and it switches to Open or Closed once every
 * moving axis has arrived. CallAction allows that state change only if the player holds the key
 * item and has a high enough access level; otherwise it sets an error message index that OnGUI
 * draws until the feedback timer runs out. The trigger callbacks keep the flag that both allows
 * the action and shows its prompt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultiDoorTrigger : MonoBehaviour {
    /// <summary>
    /// Start replaces Null with Closed. Opening and Closing are the moving states: in them Update
    /// advances the parts and ignores the Action button.
    /// </summary>
    public enum DoorStates {
        Null,
        Open,
        Closed,
        Opening,
        Closing
    };

    /// <summary>
    /// Slide moves positions by OffsetPos and Swing turns Euler angles by OffsetRot. Fixed moves
    /// nothing, so it has no moving axes and a toggle finishes on the next frame.
    /// </summary>
    public enum DoorTypes {
        Fixed,
        Swing,
        Slide
    }

    /// <summary>
    /// These parts move together. Their count at Start sets how many entries every per-part list
    /// needs, and OffsetPos and OffsetRot are read at the same indices.
    /// </summary>
    public List<Transform> DoorTransform;
    /// <summary>
    /// This is units per second for slides and degrees per second for swings, because each frame
    /// adds OpeningSpeed times Time.deltaTime; at 0.1, a one-unit slide takes ten seconds.
    /// </summary>
    public float OpeningSpeed = 0.1f;
    /// <summary>
    /// If a collider's GameObject name is in this list, the trigger callbacks leave showActionName
    /// unchanged for it.
    /// </summary>
    public List<string> IgnoreList;
    public DoorStates DoorState;
    /// <summary>
    /// OnTriggerEnter and OnTriggerStay set this flag and OnTriggerExit clears it; it both enables
    /// the Action button and shows the prompt box.
    /// </summary>
    private bool showActionName;

    public DoorTypes DoorType;
    /// <summary>
    /// These hold the closed and open poses per part. They are filled in Start and not written
    /// again, so moving a part by other means at runtime does not change its targets.
    /// </summary>
    private List<Vector3> StartPosition;
    private List<Vector3> StartRotation;
    private List<Vector3> EndPosition;
    private List<Vector3> EndRotation;
    /// <summary>
    /// These are per-part offsets from the closed pose. A zero component keeps that axis out of
    /// movingAxes and out of the per-frame arrival counts.
    /// </summary>
    public List<Vector3> OffsetPos;
    public List<Vector3> OffsetRot;

    private string Direction = "null";

    /// <summary>
    /// A locked door with a null or empty KeyName can't be toggled by CallAction, since only the
    /// key path clears isLocked.
    /// </summary>
    public bool isLocked;
    public string KeyName;
    /// <summary>
    /// GameManager.Instance.PlayerAccessLevel must be at least this value for CallAction to start a
    /// move.
    /// </summary>
    public int AccessLevel;
    private bool displayLockedMessage;


    public bool ShowFeedback;
    /// <summary>
    /// CallAction sets this index into ErrorMessages: 0 when the key is missing, and 1 when the key
    /// unlocked the door but the access level is too low.
    /// </summary>
    private int CurrentFeedback;
    public List<string> ErrorMessages;
    public float FeedbackDisplayTime = 2f;
    /// <summary>
    /// Holds the seconds left for the current feedback message; it is refilled with
    /// FeedbackDisplayTime at Start and each time it runs out.
    /// </summary>
    private float CurrentFeedbackTime;

    public List<string> CollisionIncludeList;
    private int doorCount;
    /// <summary>
    /// Counts the nonzero offset components over all parts for the current DoorType. It is computed
    /// once in Start, and Update compares each frame's arrival count against it.
    /// </summary>
    private int movingAxes;

    // Use this for initialization
    void Start() {
        // Every later loop walks doorCount entries, so OffsetPos and OffsetRot, when assigned,
        // need at least this many elements or the last loop of Start throws.
        doorCount = DoorTransform.Count;
        StartPosition = new List<Vector3>();
        StartRotation = new List<Vector3>();
        EndPosition = new List<Vector3>();
        EndRotation = new List<Vector3>();

        // The pose lists are filled with placeholders first so that the last loop can assign to
        // them by index.
        for (int i = 0; i < doorCount; i++) {
            StartPosition.Add(new Vector3());
            StartRotation.Add(new Vector3());
            EndPosition.Add(new Vector3());
            EndRotation.Add(new Vector3());
        }

        // The default offsets are all zero, which leaves the door with no moving axes.
        if (OffsetPos == null) {
            OffsetPos = new List<Vector3>();
            for (int i = 0; i < doorCount; i++) {
                OffsetPos.Add(new Vector3());
            }
        }

        if (OffsetRot == null) {
            OffsetRot = new List<Vector3>();
            for (int i = 0; i < doorCount; i++) {
                OffsetRot.Add(new Vector3());
            }
        }

        // The timer starts full so that the first message is shown for the whole display time.
        CurrentFeedbackTime = FeedbackDisplayTime;
        if (DoorState == DoorStates.Null) {
            DoorState = DoorStates.Closed;
        }

        // Example: a Slide part at (2, 0, 5) with offset (-1.5, 0, 0) gets the end position (0.5,
        // 0, 5) and adds one moving axis, x.
        for (int i = 0; i < doorCount; i++) {
            StartPosition[i] = DoorTransform[i].position;
            StartRotation[i] = DoorTransform[i].eulerAngles;
            EndPosition[i] = StartPosition[i] + OffsetPos[i];
            EndRotation[i] = StartRotation[i] + OffsetRot[i];
            // Every axis with an offset of the door's type has to arrive before the group is done.
            Vector3 offset = DoorType == DoorTypes.Slide ? OffsetPos[i] : DoorType == DoorTypes.Swing ? OffsetRot[i] : Vector3.zero;
            movingAxes += (offset.x != 0 ? 1 : 0) + (offset.y != 0 ? 1 : 0) + (offset.z != 0 ? 1 : 0);
        }
    }

    // Update is called once per frame
    void Update() {
        // The press is accepted only when a collider is in the trigger and the door is at rest.
        // GetButtonDown is true for one frame only, so a press made during Opening or Closing is
        // lost rather than delayed.
        if (Input.GetButtonDown("Action")) {
            if (showActionName) {
                if (DoorState == DoorStates.Open || DoorState == DoorStates.Closed) {
                    CallAction();
                }
            }
        }

        // Both counters restart at zero every frame, so an axis counts only if it is at or past
        // its target on this frame.
        int openCount = 0;
        int closeCount = 0;

        if (DoorState == DoorStates.Opening) {
            for (int i = 0; i < doorCount; i++) {
                float xCoord = DoorTransform[i].position.x;
                float yCoord = DoorTransform[i].position.y;
                float zCoord = DoorTransform[i].position.z;
                // Example: with a start angle of 350 and a read-back of 10, DeltaAngle gives 20,
                // so the angle becomes 370, which compares correctly against an end of 380.
                float xAngle = StartRotation[i].x + Mathf.DeltaAngle(StartRotation[i].x, DoorTransform[i].eulerAngles.x);
                float yAngle = StartRotation[i].y + Mathf.DeltaAngle(StartRotation[i].y, DoorTransform[i].eulerAngles.y);
                float zAngle = StartRotation[i].z + Mathf.DeltaAngle(StartRotation[i].z, DoorTransform[i].eulerAngles.z);
                // Each axis has a decreasing block and an increasing block, and the sign of end
                // minus start picks which one acts. So at most one block per moving axis steps or
                // counts, and an axis whose start equals its end does neither.
                if (DoorType == DoorTypes.Slide) {
                    // Steps are not clamped, so a part can stop up to one step past its end; at
                    // 0.1 per second and 60 frames per second, that is about 0.0017 units.
                    if (xCoord > EndPosition[i].x) {
                        if (StartPosition[i].x > EndPosition[i].x) {
                            xCoord -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (xCoord <= EndPosition[i].x) {
                        if (StartPosition[i].x > EndPosition[i].x) {
                            openCount++;
                        }
                    }

                    if (xCoord < EndPosition[i].x) {
                        if (StartPosition[i].x < EndPosition[i].x) {
                            xCoord += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (xCoord >= EndPosition[i].x) {
                        if (StartPosition[i].x < EndPosition[i].x) {
                            openCount++;
                        }
                    }

                    if (yCoord > EndPosition[i].y) {
                        if (StartPosition[i].y > EndPosition[i].y) {
                            yCoord -= OpeningSpeed * Time.deltaTime;
                            // Each write rebuilds the whole position from the three locals, so a
                            // step applied to an earlier axis this frame is kept by the later
                            // writes.
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (yCoord <= EndPosition[i].y) {
                        if (StartPosition[i].y > EndPosition[i].y) {
                            openCount++;
                        }
                    }

                    if (yCoord < EndPosition[i].y) {
                        if (StartPosition[i].y < EndPosition[i].y) {
                            yCoord += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (yCoord >= EndPosition[i].y) {
                        if (StartPosition[i].y < EndPosition[i].y) {
                            openCount++;
                        }
                    }

                    if (zCoord > EndPosition[i].z) {
                        if (StartPosition[i].z > EndPosition[i].z) {
                            zCoord -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (zCoord <= EndPosition[i].z) {
                        if (StartPosition[i].z > EndPosition[i].z) {
                            openCount++;
                        }
                    }

                    if (zCoord < EndPosition[i].z) {
                        if (StartPosition[i].z < EndPosition[i].z) {
                            zCoord += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (zCoord >= EndPosition[i].z) {
                        if (StartPosition[i].z < EndPosition[i].z) {
                            openCount++;
                        }
                    }
                }

                // eulerAngles are read back within 180 degrees of the start, so an end angle below
                // 0 or at or above 360 is still reached, though a value Unity reads back
                // differently (for example x beyond 90) can move away from its target.
                if (DoorType == DoorTypes.Swing) {
                    // Swing checks y first, then x, then z. Each write sends all three unwrapped
                    // angles, so steps made earlier in the frame carry into the later writes.
                    if (yAngle > EndRotation[i].y) {
                        if (StartRotation[i].y > EndRotation[i].y) {
                            yAngle -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (yAngle <= EndRotation[i].y) {
                        if (StartRotation[i].y > EndRotation[i].y) {
                            openCount++;
                        }
                    }

                    if (yAngle < EndRotation[i].y) {
                        if (StartRotation[i].y < EndRotation[i].y) {
                            yAngle += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (yAngle >= EndRotation[i].y) {
                        if (StartRotation[i].y < EndRotation[i].y) {
                            openCount++;
                        }
                    }

                    if (xAngle > EndRotation[i].x) {
                        if (StartRotation[i].x > EndRotation[i].x) {
                            xAngle -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (xAngle <= EndRotation[i].x) {
                        if (StartRotation[i].x > EndRotation[i].x) {
                            openCount++;
                        }
                    }

                    if (xAngle < EndRotation[i].x) {
                        if (StartRotation[i].x < EndRotation[i].x) {
                            xAngle += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (xAngle >= EndRotation[i].x) {
                        if (StartRotation[i].x < EndRotation[i].x) {
                            openCount++;
                        }
                    }

                    if (zAngle > EndRotation[i].z) {
                        if (StartRotation[i].z > EndRotation[i].z) {
                            zAngle -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (zAngle <= EndRotation[i].z) {
                        if (StartRotation[i].z > EndRotation[i].z) {
                            openCount++;
                        }
                    }

                    if (zAngle < EndRotation[i].z) {
                        if (StartRotation[i].z < EndRotation[i].z) {
                            zAngle += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (zAngle >= EndRotation[i].z) {
                        if (StartRotation[i].z < EndRotation[i].z) {
                            openCount++;
                        }
                    }
                }
            }
        }

        // Closing mirrors Opening but targets StartPosition and StartRotation. Direction again
        // comes from comparing end with start, so each axis returns along the line it opened on.
        if (DoorState == DoorStates.Closing) {
            for (int i = 0; i < doorCount; i++) {
                float xCoord = DoorTransform[i].position.x;
                float yCoord = DoorTransform[i].position.y;
                float zCoord = DoorTransform[i].position.z;
                float xAngle = StartRotation[i].x + Mathf.DeltaAngle(StartRotation[i].x, DoorTransform[i].eulerAngles.x);
                float yAngle = StartRotation[i].y + Mathf.DeltaAngle(StartRotation[i].y, DoorTransform[i].eulerAngles.y);
                float zAngle = StartRotation[i].z + Mathf.DeltaAngle(StartRotation[i].z, DoorTransform[i].eulerAngles.z);
                if (DoorType == DoorTypes.Slide) {
                    // Example: a slide whose x runs from 2 to 3.5 moves down while x is above 2
                    // and counts once x is 2 or less.
                    if (xCoord > StartPosition[i].x) {
                        if (EndPosition[i].x > StartPosition[i].x) {
                            xCoord -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (xCoord <= StartPosition[i].x) {
                        if (EndPosition[i].x > StartPosition[i].x) {
                            closeCount++;
                        }
                    }

                    if (xCoord < StartPosition[i].x) {
                        if (EndPosition[i].x < StartPosition[i].x) {
                            xCoord += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (xCoord >= StartPosition[i].x) {
                        if (EndPosition[i].x < StartPosition[i].x) {
                            closeCount++;
                        }
                    }

                    if (yCoord > StartPosition[i].y) {
                        if (EndPosition[i].y > StartPosition[i].y) {
                            yCoord -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (yCoord <= StartPosition[i].y) {
                        if (EndPosition[i].y > StartPosition[i].y) {
                            closeCount++;
                        }
                    }

                    if (yCoord < StartPosition[i].y) {
                        if (EndPosition[i].y < StartPosition[i].y) {
                            yCoord += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (yCoord >= StartPosition[i].y) {
                        if (EndPosition[i].y < StartPosition[i].y) {
                            closeCount++;
                        }
                    }

                    if (zCoord > StartPosition[i].z) {
                        if (EndPosition[i].z > StartPosition[i].z) {
                            zCoord -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (zCoord <= StartPosition[i].z) {
                        if (EndPosition[i].z > StartPosition[i].z) {
                            closeCount++;
                        }
                    }

                    if (zCoord < StartPosition[i].z) {
                        if (EndPosition[i].z < StartPosition[i].z) {
                            zCoord += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].position = new Vector3(xCoord, yCoord, zCoord);
                        }
                    }
                    else if (zCoord >= StartPosition[i].z) {
                        if (EndPosition[i].z < StartPosition[i].z) {
                            closeCount++;
                        }
                    }
                }

                if (DoorType == DoorTypes.Swing) {

                    // The same rule applies to angles: an axis that opened by a positive turn
                    // winds back until its unwrapped angle is at or below the start angle.
                    if (yAngle > StartRotation[i].y) {
                        if (EndRotation[i].y > StartRotation[i].y) {
                            yAngle -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (yAngle <= StartRotation[i].y) {
                        if (EndRotation[i].y > StartRotation[i].y) {
                            closeCount++;
                        }
                    }

                    if (yAngle < StartRotation[i].y) {
                        if (EndRotation[i].y < StartRotation[i].y) {
                            yAngle += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (yAngle >= StartRotation[i].y) {
                        if (EndRotation[i].y < StartRotation[i].y) {
                            closeCount++;
                        }
                    }

                    if (xAngle > StartRotation[i].x) {
                        if (EndRotation[i].x > StartRotation[i].x) {
                            xAngle -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (xAngle <= StartRotation[i].x) {
                        if (EndRotation[i].x > StartRotation[i].x) {
                            closeCount++;
                        }
                    }

                    if (xAngle < StartRotation[i].x) {
                        if (EndRotation[i].x < StartRotation[i].x) {
                            xAngle += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (xAngle >= StartRotation[i].x) {
                        if (EndRotation[i].x < StartRotation[i].x) {
                            closeCount++;
                        }
                    }

                    if (zAngle > StartRotation[i].z) {
                        if (EndRotation[i].z > StartRotation[i].z) {
                            zAngle -= OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (zAngle <= StartRotation[i].z) {
                        if (EndRotation[i].z > StartRotation[i].z) {
                            closeCount++;
                        }
                    }

                    if (zAngle < StartRotation[i].z) {
                        if (EndRotation[i].z < StartRotation[i].z) {
                            zAngle += OpeningSpeed * Time.deltaTime;
                            DoorTransform[i].eulerAngles = new Vector3(xAngle, yAngle, zAngle);
                        }
                    }
                    else if (zAngle >= StartRotation[i].z) {
                        if (EndRotation[i].z < StartRotation[i].z) {
                            closeCount++;
                        }
                    }
                }
            }
        }

        // The count is per moving axis across all parts, so the group is done once every moving
        // axis of every part has arrived; a group with none is done at once.
        if (DoorState == DoorStates.Opening && openCount == movingAxes) {
            DoorState = DoorStates.Open;
        }
        if (DoorState == DoorStates.Closing && closeCount == movingAxes) {
            DoorState = DoorStates.Closed;
        }

        // This counts down the message that OnGUI shows. With FeedbackDisplayTime at 2, the
        // message stays for about two seconds, and then the timer is refilled for the next
        // message.
        if (ShowFeedback) {
            CurrentFeedbackTime -= Time.deltaTime;

            if (CurrentFeedbackTime <= 0) {
                CurrentFeedbackTime = FeedbackDisplayTime;
                ShowFeedback = false;
            }

        }
    }

    /// <summary>
    /// Update calls this only with the door at rest. For a locked door with a KeyName, finding that
    /// item clears isLocked even if the access check then fails, so the next press goes straight to
    /// the access check.
    /// </summary>
    void CallAction() {
        Debug.Log("Action Called!");

        if (isLocked && KeyName != null && KeyName != string.Empty) {
            if (InventoryManager.Instance.IsItemInPlayerInventory(KeyName)) {
                isLocked = false;

                // The unlock above stays in place even when this check fails and message 1 is
                // shown.
                if (AccessLevel > GameManager.Instance.PlayerAccessLevel) {
                    CurrentFeedback = 1;
                    ShowFeedback = true;
                    return;
                }
            }

            // After an unlock the item is still held, so this branch runs only when the key was
            // missing.
            if (!InventoryManager.Instance.IsItemInPlayerInventory(KeyName)) {
                CurrentFeedback = 0;
                ShowFeedback = true;
                return;
            }
        }

        // Only the two resting states have a case. An unlocked door whose access level is too high
        // for the player changes nothing and sets no message; OnGUI shows Access Denied instead.
        if (!isLocked && GameManager.Instance.PlayerAccessLevel >= AccessLevel) {
            switch (DoorState) {
                case DoorStates.Closed:
                    DoorState = DoorStates.Opening;
                    break;
                case DoorStates.Open:
                    DoorState = DoorStates.Closing;
                    break;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // Any collider whose name is not in IgnoreList enables the action, not only the player's.
        if (IgnoreList.Contains(other.gameObject.name)) {
            return;
        }
        Debug.Log(name);
        showActionName = true;

    }


    void OnTriggerExit(Collider other) {
        if (IgnoreList.Contains(other.gameObject.name)) {
            return;
        }
        showActionName = false;
    }

    void OnTriggerStay(Collider other) {
        if (IgnoreList.Contains(other.gameObject.name)) {
            return;
        }

        // OnTriggerStay runs each physics step for each collider that is inside. This sets the
        // flag again after another collider's exit cleared it while this one is still inside.
        if (!showActionName) {
            showActionName = true;
        }
    }

    /// <summary>
    /// The prompt and feedback are drawn only on the gameplay screen and only while the door is at
    /// rest. The feedback message is hidden during a move, but its timer keeps running in Update.
    /// </summary>
    void OnGUI() {
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay) {
            return;
        }
        if (DoorState == DoorStates.Opening || DoorState == DoorStates.Closing) {
            return;
        }

        string actionText = string.Empty;
        //Get active game language
        GameSettings gameSettings = GameSettings.Instance;
        int setLanguage = gameSettings.CurrentLanguage;

        if (DoorState == DoorStates.Open) {
            // A language value of 2 selects the German labels; any other value uses English.
            if (setLanguage == 2) {
                actionText = "Tür schließen";
            }
            else {
                actionText = "Close";
            }
        }
        if (DoorState == DoorStates.Closed) {
            if (setLanguage == 2) {
                actionText = "Öffnen";
            }
            else {
                actionText = "Open";
            }
        }
        // These two overrides exclude each other, since Locked needs isLocked and Access Denied
        // needs it cleared. A locked door whose key is held still shows Open or Close.
        if (KeyName != null && KeyName != string.Empty && isLocked && !InventoryManager.Instance.IsItemInPlayerInventory(KeyName)) {
            actionText = "Locked";
        }

        if (!isLocked && AccessLevel > GameManager.Instance.PlayerAccessLevel) {
            actionText = "Access Denied";
        }

        if (showActionName) {

            Rect actionBox = TaskManager.Instance.ActionBox;
            // The box's x is measured back from the right edge: with a screen width of 1920 and an
            // xMin of 300, the box starts at 1620.
            Rect box = new Rect(Screen.width - actionBox.xMin, actionBox.yMin, actionBox.width, actionBox.height);
            GUILayout.BeginArea(box, GUI.skin.box);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(actionText);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        if (ShowFeedback) {

            float boxWidth = TaskManager.Instance.AlertBox.width;
            float boxHeight = TaskManager.Instance.AlertBox.height;
            // Screen.width and Screen.height are ints, so the halving truncates before the float
            // subtraction: a width of 1921 and a 400-wide box give 960 - 200 = 760.
            float boxXpoint = Screen.width / 2 - boxWidth / 2;
            float boxYpoint = Screen.height / 2 - boxHeight / 2;

            GUILayout.BeginArea(new Rect(boxXpoint, boxYpoint, boxWidth, boxHeight), GUI.skin.box);
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // ErrorMessages needs entries at 0 and 1, the indices that CallAction sets.
            GUILayout.Label(ErrorMessages[CurrentFeedback].ToString());
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
}
