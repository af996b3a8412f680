/*
 * Drives an interactable door made of one or more transforms that slide or swing between the pose
 * captured at Start and that pose plus a configured offset. PerformAction checks the lock, the
 * required item and the access level, then turns Closed into Opening or Open into Closing. Update
 * then steps every door each frame until none moves, and settles the shared DoorState on Open or
 * Closed. CallAction forwards only while the door is at rest, so presses during motion are
 * dropped, and OnGUI picks the action label from the same state, lock and access checks before
 * calling the base OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization; 


public class Interaction_Door : Interaction 
{

	/// <summary>
	/// Null marks an unset value and is replaced by Closed in Start; Opening and Closing are the
	/// only states in which Update moves anything.
	/// </summary>
	public enum DoorStates
	{
		Null,
		Open,
		Closed,
		Opening,
		Closing
	}
	public DoorStates DoorState;

	/// <summary>
	/// Slide steps position and Swing steps Euler angles; Fixed has no branch in Update, so a Fixed
	/// door never moves and an Opening or Closing state becomes Open or Closed on the next Update.
	/// </summary>
	public enum DoorTypes
	{
		Fixed,
		Swing,
		Slide
	}
	public DoorTypes DoorType;

	/// <summary>
	/// Step per second applied to each moving axis and scaled by Time.deltaTime, in world units for
	/// Slide and degrees for Swing; at 0.1 and a 0.02 s frame an axis moves 0.002 per frame.
	/// </summary>
	public float OpeningSpeed = 0.1f;
	private string Direction = "null";
	/// <summary>
	/// PerformAction clears this for good once the player holds RequiredItem; a locked door whose
	/// RequiredItem is null or empty never opens through PerformAction.
	/// </summary>
	public bool isLocked;
	private bool displayLockedMessage  = false;

	/// <summary>
	/// Every entry moves under the one DoorState; with an empty list nothing can move, so a started
	/// transition completes on the next Update.
	/// </summary>
	public List<DoorObject> Doors;
//-------------------------------------GENERAL FUNCTIONS ---------------

	protected override void Start()
	{
		base.Start();
		// Set after base.Start returns, so this value wins over any Action assigned there.
		Action = ActionType.Door;

		// Start Values
		if(DoorState == DoorStates.Null)
			DoorState = DoorStates.Closed;
		// Each door's rest pose is captured from its transform here, and the open pose is rest
		// plus offset: StartRotation.y 90 with OffsetRot.y 90 gives EndRotation.y 180. Closing
		// returns to this captured pose, so wherever the transform sits at Start is where it
		// rests.
		foreach(DoorObject door in Doors)
		{
			door.StartPosition = door.DoorTransform.position;
			door.StartRotation = door.DoorTransform.eulerAngles;
			door.EndPosition = door.StartPosition + door.OffsetPos;
			door.EndRotation = door.StartRotation + door.OffsetRot;
		}
	} 

	/// <summary>
	/// Each axis steps toward its target independently; the state flips once no axis of any door
	/// moves any more, so every door reaches its target on every offset axis.
	/// </summary>
	protected override void Update () 
	{
		base.Update();

		// All doors share one DoorState, read before they move.
		DoorStates state = DoorState;
		// Set when any transform changed this frame; the state decision after the loop depends on
		// this flag, whatever the per-axis branches assigned to DoorState.
		bool moved = false;
		// Doors advance independently; a door already at its target on every axis takes no step
		// and leaves moved as it was while the others finish.
		foreach(DoorObject door in Doors)
		{
			Transform DoorTransform = door.DoorTransform;
			Vector3 StartPosition = door.StartPosition;
			Vector3 StartRotation = door.StartRotation;
			Vector3 EndPosition = door.EndPosition;
			Vector3 EndRotation = door.EndRotation;
			// Pose before this frame's steps, compared with the pose after them to detect
			// movement.
			Vector3 position = DoorTransform.position, angles = DoorTransform.eulerAngles;

			//-------------------------------------OPENING THE DOOR --------------
			if(state == DoorStates.Opening)
			{
				//--- Find Cubes Position -
				float doorx = DoorTransform.position.x;
				// The -= and += inside each new Vector3 update these locals, so a later axis
				// branch builds its vector from the already stepped value; without that, a y step
				// would overwrite the x step taken just before it in the same frame.
				float doory = DoorTransform.position.y;
				float doorz = DoorTransform.position.z;

				// Angles are unwrapped relative to the start: StartRotation.y 350 and a stored y
				// of 10 give 350 + DeltaAngle(350, 10) = 370, which matches an EndRotation.y of
				// 370 from a 20-degree offset.
				float doorr = StartRotation.x + Mathf.DeltaAngle(StartRotation.x, DoorTransform.eulerAngles.x);
				float doorra = StartRotation.y + Mathf.DeltaAngle(StartRotation.y, DoorTransform.eulerAngles.y);
				// For each axis below, the sign of End minus Start picks the decreasing or the
				// increasing branch, and an axis with no offset matches neither; each step is
				// taken whole, so an axis stops within one step beyond its target.
				float doorri = StartRotation.z + Mathf.DeltaAngle(StartRotation.z, DoorTransform.eulerAngles.z);

				//-------------------------------------SLIDE DOOR -------------------
				if(DoorType == DoorTypes.Slide)
				{
					// Moving Forward
					if(doorx > EndPosition.x && StartPosition.x > EndPosition.x)
						DoorTransform.position = new Vector3(doorx -= OpeningSpeed * Time.deltaTime, doory, doorz);
					else if(doorx <= EndPosition.x && StartPosition.x > EndPosition.x)	
						DoorState = DoorStates.Open;
				
					// Moving back
					if(doorx < EndPosition.x && StartPosition.x < EndPosition.x)
						DoorTransform.position = new Vector3(doorx += OpeningSpeed * Time.deltaTime,doory,doorz);
					else if(doorx >= EndPosition.x && StartPosition.x < EndPosition.x)
						DoorState = DoorStates.Open;
		
					// Moving Up
					if(doory > EndPosition.y && StartPosition.y > EndPosition.y)
						DoorTransform.position = new Vector3(doorx,doory -= OpeningSpeed * Time.deltaTime,doorz);
					else if(doory <= EndPosition.y && StartPosition.y > EndPosition.y)	
						DoorState = DoorStates.Open;

					// Moving down
					if(doory < EndPosition.y && StartPosition.y < EndPosition.y)
						DoorTransform.position = new Vector3(doorx,doory += OpeningSpeed * Time.deltaTime,doorz);
					else if(doory >= EndPosition.y && StartPosition.y < EndPosition.y)	
						DoorState = DoorStates.Open;

					// Moving in
					if(doorz > EndPosition.z && StartPosition.z > EndPosition.z)
						DoorTransform.position = new Vector3(doorx,doory,doorz -= OpeningSpeed * Time.deltaTime);
					else if(doorz <= EndPosition.z && StartPosition.z > EndPosition.z)	
						DoorState = DoorStates.Open;

					// Moving out
					if(doorz < EndPosition.z && StartPosition.z < EndPosition.z)
						DoorTransform.position = new Vector3(doorx,doory,doorz += OpeningSpeed * Time.deltaTime);
					else if(doorz >= EndPosition.z && StartPosition.z < EndPosition.z)
						DoorState = DoorStates.Open;
				}


				//-------------------------------------SWING DOOR -------------------
				if(DoorType == DoorTypes.Swing)
				{
					// Moving Forward
					if(doorra > EndRotation.y && StartRotation.y > EndRotation.y)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra -= OpeningSpeed * Time.deltaTime,doorri);
					else if(doorra <= EndRotation.y && StartRotation.y > EndRotation.y)	
						DoorState = DoorStates.Open;
				
					// Moving back
					if(doorra < EndRotation.y && StartRotation.y < EndRotation.y)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra += OpeningSpeed * Time.deltaTime,doorri);
					else if(doorra >= EndRotation.y && StartRotation.y < EndRotation.y)
						DoorState = DoorStates.Open;
		
					// Moving Up
					if(doorr > EndRotation.x && StartRotation.x > EndRotation.x)
						DoorTransform.eulerAngles = new Vector3(doorr -= OpeningSpeed * Time.deltaTime,doorra,doorri);
					else if(doorr <= EndRotation.x && StartRotation.x > EndRotation.x)	
						DoorState = DoorStates.Open;
	
					// Moving down
					if(doorr < EndRotation.x && StartRotation.x < EndRotation.x)
						DoorTransform.eulerAngles = new Vector3(doorr += OpeningSpeed * Time.deltaTime,doorra,doorri);
					else if(doorr >= EndRotation.x && StartRotation.x < EndRotation.x)	
						DoorState = DoorStates.Open;

					// Moving in
					if(doorri > EndRotation.z && StartRotation.z > EndRotation.z)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra,doorri -= OpeningSpeed * Time.deltaTime);
					else if(doorri <= EndRotation.z && StartRotation.z > EndRotation.z)	
						DoorState = DoorStates.Open;

					// Moving out
					if(doorri < EndRotation.z && StartRotation.z < EndRotation.z)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra, doorri += OpeningSpeed * Time.deltaTime);
					else if(doorri >= EndRotation.z && StartRotation.z < EndRotation.z)
						DoorState = DoorStates.Open;
				}
			}

	
			//-------------------------------------CLOSING THE DOOR --------------			
			if(state == DoorStates.Closing)
			{
				//--- Find Cubes Position -
				float doorx = DoorTransform.position.x;
				// Closing mirrors opening with Start and End swapped: the sign of Start minus End
				// picks the branch, and each axis steps back toward the captured rest pose.
				float doory = DoorTransform.position.y;
				float doorz = DoorTransform.position.z;
	
				// Euler angles are read back within 180 degrees of the start, so a swing whose path
				// crosses 0 or 360 still reaches its target.
				float doorr = StartRotation.x + Mathf.DeltaAngle(StartRotation.x, DoorTransform.eulerAngles.x);
				float doorra = StartRotation.y + Mathf.DeltaAngle(StartRotation.y, DoorTransform.eulerAngles.y);
				float doorri = StartRotation.z + Mathf.DeltaAngle(StartRotation.z, DoorTransform.eulerAngles.z);

				//-------------------------------------SLIDE DOOR -------------------
				if(DoorType == DoorTypes.Slide)
				{
					// Moving Foward
					if(doorx > StartPosition.x && EndPosition.x > StartPosition.x)
						DoorTransform.position = new Vector3(doorx -= OpeningSpeed * Time.deltaTime,doory,doorz);
					else if(doorx <= StartPosition.x && EndPosition.x > StartPosition.x)
						DoorState = DoorStates.Closed;
				
					// Moving back
					if(doorx < StartPosition.x && EndPosition.x < StartPosition.x)
						DoorTransform.position = new Vector3(doorx += OpeningSpeed * Time.deltaTime,doory,doorz);
					else if(doorx >= StartPosition.x && EndPosition.x < StartPosition.x)
						DoorState = DoorStates.Closed;
		
					// Moving Up
					if(doory > StartPosition.y && EndPosition.y > StartPosition.y)
						DoorTransform.position = new Vector3(doorx,doory -= OpeningSpeed * Time.deltaTime,doorz);
					else if(doory <= StartPosition.y && EndPosition.y > StartPosition.y)	
						DoorState = DoorStates.Closed;

					// Moving down
					if(doory < StartPosition.y && EndPosition.y < StartPosition.y)
						DoorTransform.position = new Vector3(doorx,doory += OpeningSpeed * Time.deltaTime,doorz);
					else if(doory >= StartPosition.y && EndPosition.y < StartPosition.y)	
						DoorState = DoorStates.Closed;

					// Moving in
					if(doorz > StartPosition.z && EndPosition.z > StartPosition.z)
						DoorTransform.position = new Vector3(doorx,doory,doorz -= OpeningSpeed * Time.deltaTime);
					else if(doorz <= StartPosition.z && EndPosition.z > StartPosition.z)	
						DoorState = DoorStates.Closed;

					// Moving out
					if(doorz < StartPosition.z && EndPosition.z < StartPosition.z)
						DoorTransform.position = new Vector3(doorx,doory,doorz += OpeningSpeed * Time.deltaTime);
					else if(doorz >= StartPosition.z && EndPosition.z < StartPosition.z)
						DoorState = DoorStates.Closed;
				}

				//-------------------------------------SWING DOOR -------------------
				if(DoorType == DoorTypes.Swing)
				{
						// Moving Forward
					if(doorra > StartRotation.y && EndRotation.y > StartRotation.y)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra -= OpeningSpeed * Time.deltaTime,doorri);
					else if(doorra <= StartRotation.y && EndRotation.y > StartRotation.y)	
						DoorState = DoorStates.Closed;
					
					// Moving back
					if(doorra < StartRotation.y && EndRotation.y < StartRotation.y)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra += OpeningSpeed * Time.deltaTime,doorri);
					else if(doorra >= StartRotation.y && EndRotation.y < StartRotation.y)
						DoorState = DoorStates.Closed;
			
					// Moving Up
					if(doorr > StartRotation.x && EndRotation.x > StartRotation.x)
						DoorTransform.eulerAngles = new Vector3(doorr -= OpeningSpeed * Time.deltaTime,doorra,doorri);
					else if(doorr <= StartRotation.x && EndRotation.x > StartRotation.x)	
						DoorState = DoorStates.Closed;

					// Moving down
					if(doorr < StartRotation.x && EndRotation.x < StartRotation.x)
						DoorTransform.eulerAngles = new Vector3(doorr += OpeningSpeed * Time.deltaTime,doorra,doorri);
					else if(doorr >= StartRotation.x && EndRotation.x < StartRotation.x)	
						DoorState = DoorStates.Closed;

					// Moving in
					if(doorri > StartRotation.z && EndRotation.z > StartRotation.z)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra,doorri -= OpeningSpeed * Time.deltaTime);
					else if(doorri <= StartRotation.z && EndRotation.z > StartRotation.z)	
						DoorState = DoorStates.Closed;
					
					// Moving out
					if(doorri < StartRotation.z && EndRotation.z < StartRotation.z)
						DoorTransform.eulerAngles = new Vector3(doorr,doorra, doorri += OpeningSpeed * Time.deltaTime);
					else if(doorri >= StartRotation.z && EndRotation.z < StartRotation.z)
						DoorState = DoorStates.Closed;
				}
			}
			// Compared with the pose read before the steps; a door that took no step on any axis
			// leaves moved unchanged.
			moved |= DoorTransform.position != position || DoorTransform.eulerAngles != angles;
		}
		// A door that moved this frame keeps the state; once none moves, every door has arrived.
		if(state == DoorStates.Opening || state == DoorStates.Closing)
			DoorState = moved ? state : (state == DoorStates.Opening ? DoorStates.Open : DoorStates.Closed);
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
	}

	protected override void OnGUI()
	{
		// Opening and Closing match neither check, so the label from the last rest state stays
		// shown while the door moves.
		if(DoorState == DoorStates.Open)
		{
			// LanguageId 2 selects the German label; every other id uses English.
			if(LanguageId == 2)
			{
				actionString ="Tür schließen";
			}
			else
			{
				actionString = "Close";
			}
		}
		if(DoorState == DoorStates.Closed)
		{
			if(LanguageId == 2)
			{
				actionString ="Öffnen";
			}
			else
			{
				actionString = "Open";
			}
		}

		// Later checks overwrite earlier ones: Locked appears only while the door is locked and a
		// set RequiredItem is missing from the inventory, and Access Denied only for an unlocked
		// door whose AccessLevel exceeds the player's.
		if(RequiredItem != null && RequiredItem != string.Empty && isLocked == true)
		{
			if(InventoryManager.Instance.IsItemInPlayerInventory(RequiredItem) == false)
				actionString = "Locked";
		}

		if(isLocked == false && AccessLevel > GameManager.Instance.PlayerAccessLevel)
		{
			actionString = "Access Denied";
		}
		
		// Called once actionString is final for this call.
		base.OnGUI();
	}

	protected override void CallAction()
	{
		// Presses while Opening, Closing or Null are dropped, so a transition in progress can't be
		// reversed midway.
		if(DoorState == DoorStates.Open || DoorState == DoorStates.Closed)
		{
			base.CallAction();
		}
		else
			return;
	}
	
	protected override void PerformAction()
	{
		print ("Performing Door Action");

		// Trace: locked, RequiredItem held, AccessLevel 3 and player level 2: isLocked becomes
		// false and the method returns; the next press skips this block and stops at the access
		// check below, and the label now reads Access Denied.
		if(isLocked == true)
		{
			if(RequiredItem != null && RequiredItem != string.Empty)
			{
				if(InventoryManager.Instance.IsItemInPlayerInventory(RequiredItem))
				{
					// The unlock persists, so later presses skip the item check entirely.
					isLocked = false;
					if(AccessLevel > GameManager.Instance.PlayerAccessLevel)
						return;
				}

				// Without the item the press ends here; with it still held, the door was just
				// unlocked and control continues to the open/close switch in the same press.
				if(InventoryManager.Instance.IsItemInPlayerInventory(RequiredItem) == false)
				{
					return;
				}
			}
		}
		// A locked door with no RequiredItem also reaches this point, skipping the block above
		// while still locked, so nothing happens.
		if(isLocked == false)
		{
			if(GameManager.Instance.PlayerAccessLevel >= AccessLevel)
			{
				// Only rest states change here, Closed to Opening and Open to Closing; Update
				// carries out the motion.
				switch(DoorState)
				{
				case DoorStates.Closed:
				{
					DoorState = DoorStates.Opening;
				}
					break;
				case DoorStates.Open:
				{
					DoorState = DoorStates.Closing;
				}
					break;
				}
			}
		}
	}
}

/// <summary>
/// Serializable so Unity shows and saves DoorTransform and the two offsets on the door component;
/// the private start and end fields are not serialized by Unity and are filled in
/// Interaction_Door.Start.
/// </summary>
[System.Serializable]
public class DoorObject
{
	public Transform DoorTransform;
	private Vector3 startPosition;
	private Vector3 startRotation;
	private Vector3 endPosition;
	private Vector3 endRotation;
	/// <summary>
	/// Added to the captured pose to give the open pose; a zero component leaves that axis out of
	/// the motion.
	/// </summary>
	public Vector3 OffsetPos;
	public Vector3 OffsetRot;
	
	public Vector3 StartPosition
	{
		get
		{
			return startPosition;
		}
		set
		{
			startPosition = value;
		}
	}
	
	public Vector3 StartRotation
	{
		get
		{
			return startRotation;
		}
		set
		{
			startRotation = value;
		}
	}
	
	public Vector3 EndPosition
	{
		get
		{
			return endPosition;
		}
		set
		{
			endPosition = value;
		}
	}
	
	public Vector3 EndRotation
	{
		get
		{
			return endRotation;
		}
		set
		{
			endRotation = value;
		}
	}
	
}
