/*
 * Drives a third-person character's animation state machine once per frame. Update first derives a
 * CharacterState from the motor's movement and grounding, then runs that state's handler, which
 * may move to a new state. Public calls such as Jump, Fall, Use, Slide, Climb, Die and Reset
 * switch the state from outside, and lastState records what to resume after a landing. While idle,
 * static flags on BespokeUpdate start a scripted sequence that steps a counter through animator
 * bools and places named scene objects at fixed poses. Climbing needs a climb point registered
 * through SetClimbPoint and removed through ClearClimbPoint.
 */
using UnityEngine;
using System.Threading;

[System.Serializable]
public class AvatarCameraRotation
{
	public bool RotateAvatarOnRotation;
	public Animator Animator;
	public CharacterController CharacterController;
}

public class TP_Animator : MonoBehaviour
{
    /// <summary>
    /// Eight headings plus Stationary, chosen from the signs of the motor's MoveVector on x and z.
    /// </summary>
    public enum Direction
    {
        Stationary,
        Forward,
        Backward,
        Left,
        Right,
        LeftFwd,
        RightFwd,
        LeftBck,
        RightBck
    }
    
    /// <summary>
    /// ShakeC, ShakeD, IdleD and Sitting are one-frame pulses: their handlers run on the next
    /// frame, clear what they set where they set anything, and return to Idle.
    /// </summary>
    public enum CharacterState
    {
        Idle,
        Walking,
        Running,
        WalkBck,
        StrafeLft,
        StrafeRgt,
        Jumping,
        Falling,
        Landing,
        Climbing,
        Sliding,
        Using,
        Dead,
        ActionLocked,
        Sitting,
		ShakeD,
		ShakeC,
		IdleD
    }
    
    /// <summary>
    /// DetermineCurrentState reads this; only DetermineCurrentMoveDirection writes it here.
    /// </summary>
    public Direction MoveDirection { get; set; }
    public CharacterState State { get; set; }
    /// <summary>
    /// While true, Jump, Fall and Climb do nothing; only Reset clears it.
    /// </summary>
    public bool IsDead { get; set; }

	public GameObject ConorTrigger;

	public BespokeUpdate bespokeupdate;
	/// <summary>
	/// handshakelocal and sitlocal are copies of BespokeUpdate's static flags, refreshed at the
	/// start of every Idle call.
	/// </summary>
	public bool handshakelocal;
	public bool sitlocal;
	public bool handshake2local;

	/// <summary>
	/// Hash of the "Velnefen.Idle" state path, computed once for the class.
	/// </summary>
	private static int idleState = Animator.StringToHash("Velnefen.Idle");

    public Vector3 ClimbOffset = Vector3.zero;
    public Vector3 PostClimbOffset = Vector3.zero;
    
    /// <summary>
    /// With ClimbAnchorTime, this bounds the window of "Climbing" clip time, in seconds, in which
    /// the character is blended onto the climb point. Start must stay below anchor, or the blend
    /// fraction divides by zero or turns negative.
    /// </summary>
    public float ClimbJumpStartTime = 0.4333f;
    public float ClimbAnchorTime = 0.6f;
    
	/// <summary>
	/// Makes sure the sit branch lowers the talk cameras once, not on every frame the sit flag
	/// stays set.
	/// </summary>
	public bool stopcamera;

	/// <summary>
	/// State before the last Jump or Fall; Landing reads it to pick Running or Idle.
	/// </summary>
	private CharacterState lastState; 
	/// <summary>
	/// Seconds spent in Using, reset to zero when the use ends.
	/// </summary>
	private float usingTime;

	/// <summary>
	/// Step counter for the scripted sequence. 0 means not yet placed and 1 means placed. It then
	/// advances by one on each Idle frame in which animator layer 0 is in "Idle", up to 5. Step 5
	/// sets it to 6 for the seated pair, which ends that branch.
	/// </summary>
	private int StateZeya;

    /// <summary>
    /// Captured in Awake and restored by Reset.
    /// </summary>
    private Vector3 InitialPosition = Vector3.zero;
    private Quaternion InitialRotation = Quaternion.identity;
    
    private Transform climbPoint;
    private Transform pelvis;
    
    private TP_Controller tp_controller;
    private TP_Motor tp_motor;

	private GameManager gameManager;
	
	public Animator animator;
	private static AnimatorStateInfo animatorVelnefenInfo;

	public GameObject[] talkCams;

	public bool zeyaIsIdle;

    /// <summary>
    /// Finds the pelvis child, which Climbing uses for the final x and z. Also stores the spawn
    /// pose before any movement.
    /// </summary>
    void Awake()
    {
        pelvis = transform.FindChild("pelvis");
        
        InitialPosition = transform.position;
        InitialRotation = transform.rotation;
    }
    
    void Start()
    {
        gameManager = GameManager.Instance;

		animator = GetComponent<Animator>();

        tp_controller = GetComponent<TP_Controller>();
        tp_motor = GetComponent<TP_Motor>();

		handshakelocal = BespokeUpdate.handshake;

		StateZeya = 0;

		zeyaIsIdle = true;

    }
    
    
    void Update()
    {
        // Setting enabled to false stops later Update calls, but the rest of this call still runs.
        if (networkView.isMine
            || gameManager.ShellPlayback.CurrentGameType == ShellPlayback.GameType.SinglePlayer)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }

		// Order matters: the state must be settled before ProcessCurrentState dispatches on it in
		// the same frame.
		DetermineCurrentState();
		ProcessCurrentState();		
    }
    
    
    /// <summary>
    /// A zero component counts as neither direction, and forward or back takes priority when
    /// combined with a side. For example, MoveVector (-0.3, 0, 0.7) sets bFwd and bLft, giving
    /// LeftFwd, while (0, 0, 0) gives Stationary.
    /// </summary>
    public void DetermineCurrentMoveDirection()
    {
        if(tp_motor == null)
        {
            return;
        }
        
        bool bFwd = false;
        bool bBck = false;
        bool bLft = false;
        bool bRgt = false;
        
        if(tp_motor.MoveVector.z > 0.0f)
        {
            bFwd = true;
        }
        if(tp_motor.MoveVector.z < 0.0f)
        {
            bBck = true;
        }
        if(tp_motor.MoveVector.x > 0.0f)
        {
            bRgt = true;
        }
        if(tp_motor.MoveVector.x < 0.0f)
        {
            bLft = true;
        }
        
        if(bFwd)
        {
            if(bLft)
            {
                MoveDirection = Direction.LeftFwd;
            }
            else if(bRgt)
            {
                MoveDirection = Direction.RightFwd;
            }
            else
            {
                MoveDirection = Direction.Forward;
            }
        }
        else if(bBck)
        {
            if(bLft)
            {
                MoveDirection = Direction.LeftBck;
            }
            else if(bRgt)
            {
                MoveDirection = Direction.RightBck;
            }
            else
            {
                MoveDirection = Direction.Backward;
            }
        }
        else if(bLft)
        {
            MoveDirection = Direction.Left;
        }
        else if(bRgt)
        {
            MoveDirection = Direction.Right;
        }
        else
        {
            MoveDirection = Direction.Stationary;
        }
    }
    
    
    /// <summary>
    /// Dead is left untouched, so it holds until Reset. Losing the ground starts a fall unless the
    /// character is already airborne.
    /// </summary>
    private void DetermineCurrentState()
    {
        if(State == CharacterState.Dead)
        {
            return;
        }
        
        if(tp_controller.CharacterController == null)
        {
            return;
        }

        if(!tp_controller.CharacterController.isGrounded
            && State != CharacterState.Falling
            && State != CharacterState.Jumping
            && State != CharacterState.Landing)                           // maintain Falling / Jumping / Landing state while character is still in mid-air
        {
            Fall();
        }
        
        // LOCOMOTION STATES
        if((State != CharacterState.Falling)
            && (State != CharacterState.Jumping)
            && (State != CharacterState.Landing)
            && (State != CharacterState.Using)
            && (State != CharacterState.Climbing)
            && (State != CharacterState.Sliding)
            && (State != CharacterState.Sitting)
			&& (State != CharacterState.ShakeC)
			&& (State != CharacterState.ShakeD) 
			&& (State != CharacterState.IdleD))

        {
            switch(MoveDirection)
            {
            case Direction.Stationary:
                State = CharacterState.Idle;
                break;
            case Direction.Forward:
                // Below 6 walks; 6 or more runs. Diagonal forward movement always counts as
                // Running, whatever the speed.
                if(tp_motor.CurrentSpeed < 6)
                {
                    State = CharacterState.Walking;
                }
                else 
                {
                    State = CharacterState.Running;
                }
                break;
            case Direction.Backward:
                State = CharacterState.WalkBck;
                break;
            case Direction.Left:
                State = CharacterState.StrafeLft;
                break;
            case Direction.Right:
                State = CharacterState.StrafeRgt;
                break;
            case Direction.LeftFwd:
                State = CharacterState.Running;
                break;
            case Direction.RightFwd:
                State = CharacterState.Running;
                break;
            case Direction.LeftBck:
                State = CharacterState.WalkBck;
                break;
            case Direction.RightBck:
                State = CharacterState.WalkBck;
                break;
            }
        }
    }
    
    
    /// <summary>
    /// Walking, Running, WalkBck and the strafes have empty handlers, so those states only feed the
    /// animator through State.
    /// </summary>
    private void ProcessCurrentState()
    {
        switch(State)
        {
        case CharacterState.Idle:
            Idle();
            break;
        case CharacterState.Walking:
            Walking();
            break;
        case CharacterState.Running:
            Running();
            break;
        case CharacterState.WalkBck:
            WalkBck();
            break;
        case CharacterState.StrafeLft:
            StrafeLft();
            break;
        case CharacterState.StrafeRgt:
            StrafeRgt();
            break;
        case CharacterState.Jumping:
            Jumping();
            break;
        case CharacterState.Falling:
            Falling();
            break;
        case CharacterState.Landing:
            Landing();
            break;
        case CharacterState.Climbing:
            Climbing();
            break;
        case CharacterState.Sliding:
            Sliding();
            break;
        case CharacterState.Using:
            Using();
            break;
        case CharacterState.Dead:
            Dead();
            break;
        case CharacterState.ActionLocked:
            // do nothing
            break;
		case CharacterState.Sitting:
		    Sitting();
			break;
		case CharacterState.ShakeC:
			ShakeC();
			break;
		case CharacterState.ShakeD:
			ShakeD();
			break;
		case CharacterState.IdleD:
			IdleD();
			break;
        }
    }
	
    private void Idle()
    {
		handshakelocal = BespokeUpdate.handshake;
		sitlocal = BespokeUpdate.sit;


		if(handshakelocal == true){


			// Runs once when the handshake starts: each named object is put at its fixed starting
			// pose, and the counter moves to 1 so this is not repeated.
			if (StateZeya == 0) {

				switch (name) {
					case "Zeya":
				
						transform.position = new Vector3(1.970f, 1.071f, -0.110f);
						transform.eulerAngles = new Vector3 (0, 230f, 0);
						break;
					case "Grace":

						transform.position = new Vector3(1.970f, 1.071f, -0.110f);
						transform.eulerAngles = new Vector3 (0, 230f, 0);
						break;

						case "Deirdre":

						transform.position = new Vector3(1.920f, 1.071f, -1.450f);
						transform.eulerAngles = new Vector3 (0, 0, 0);
						break;

						case "Conor":

						transform.position = new Vector3(0.890f, 1.071f, -0.890f);
						transform.eulerAngles = new Vector3 (0, 59f, 0);						
						break;
				}

				StateZeya = 1;
			}

			// The counter advances only on frames where the animator has returned to "Idle". A
			// pulse state therefore sets its bool, the next frame clears it and returns to Idle,
			// and the counter advances once the animator settles again. It can go from 1 to 2 on
			// the same frame as the placement.
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {

				print("zeya idling now" + name);

				switch (StateZeya) {
					case 1:
						StateZeya = 2;
						break;
					case 2:
						StateZeya = 3;
						break;
					case 3:
						StateZeya = 4;
						break;
					case 4:
						StateZeya = 5;
						break;
				}
			}

			// Step 2 plays the first handshake clip on the named objects. Deirdre gets IdleD
			// instead.
			if (name == "Zeya" || name == "Grace") {
				if (StateZeya == 2) {
					animator.SetBool("ShakeC", true);
					State = CharacterState.ShakeC;
				}
			}

			if (name == "Conor" && StateZeya == 2) {
				animator.SetBool("ShakeC", true);
				State = CharacterState.ShakeC;
			}

			if (name == "Deirdre" && StateZeya == 2) {
				animator.SetBool("IdleD", true);
				State = CharacterState.IdleD;
			}

			// Step 3 swaps the roles: ShakeD with a new heading for the pair that shook first,
			// IdleD for Conor.
			if (name == "Zeya" || name == "Grace") {
				if (StateZeya == 3) {
					animator.SetBool("ShakeD", true);
					State = CharacterState.ShakeD;
					transform.eulerAngles = new Vector3 (0, 180f, 0);
				}
			}

			if (name == "Deirdre" && StateZeya == 3) {
				animator.SetBool("ShakeD", true);
				State = CharacterState.ShakeD;
				transform.eulerAngles = new Vector3 (0, 0, 0);
			}

			if (name == "Conor" && StateZeya == 3) {
				animator.SetBool("IdleD", true);
				State = CharacterState.IdleD;
			}

			// Step 5 reseats all three named objects and lowers each TalkCam-tagged object by 0.36
			// units. The counter is then set to 6 so this happens once. GameObject.Find returns
			// null when no active object has that name, and the next lines would then throw.
			if (name == "Zeya" || name == "Grace") {
				if (StateZeya == 5) {
					GameObject conor = GameObject.Find("Conor");
					GameObject deirdre = GameObject.Find("Deirdre");

					transform.position = new Vector3(-0.033f, 1.071f, 0.803f);
					transform.eulerAngles = new Vector3 (0, 179f, 0);

					conor.transform.position = new Vector3(0.223f, 1.071f, -0.803f);
					conor.transform.eulerAngles = new Vector3 (0, -5f, 0);

					deirdre.transform.position = new Vector3(-0.447f, 1.071f, -0.803f);
					deirdre.transform.eulerAngles = new Vector3 (0, 5f, 0);

					animator.SetBool("Sit", true);
					State = CharacterState.Sitting;

					talkCams = GameObject.FindGameObjectsWithTag("TalkCam");
					foreach (GameObject talkCam in talkCams) {
						talkCam.transform.Translate(0, -0.36f, 0);
					}

					StateZeya = 6;
				}
			}

			// Step 4 seats Deirdre and Conor, one step before the pair reached at step 5.
			if (name == "Deirdre" && StateZeya == 4) {
				animator.SetBool("Sit", true);
				State = CharacterState.Sitting;
			}

			if (name == "Conor" && StateZeya == 4) {
				animator.SetBool("Sit", true);
				State = CharacterState.Sitting;
			}
		}

		// While the sit flag stays set, this repositions everyone on every Idle frame. Sitting
		// hands back to Idle on the next frame, so the branch keeps repeating.
		if (sitlocal) {
			GameObject conor = GameObject.Find("Conor");
			GameObject deirdre = GameObject.Find("Deirdre");

			transform.position = new Vector3(-0.033f, 1.071f, 0.803f);
			transform.eulerAngles = new Vector3 (0, 179f, 0);

			conor.transform.position = new Vector3(0.223f, 1.071f, -0.803f);
			conor.transform.eulerAngles = new Vector3 (0, -5f, 0);

			deirdre.transform.position = new Vector3(-0.447f, 1.071f, -0.803f);
			deirdre.transform.eulerAngles = new Vector3 (0, 5f, 0);

			animator.SetBool("Sit", true);
			State = CharacterState.Sitting;

			// Only Zeya or Grace lower the cameras, and stopcamera stops later frames from
			// lowering them again.
			if (!stopcamera) {
				if (name == "Zeya" || name == "Grace") {
					talkCams = GameObject.FindGameObjectsWithTag("TalkCam");
					foreach (GameObject talkCam in talkCams) {
						talkCam.transform.Translate(0, -0.36f, 0);
					}
					stopcamera = true;
				}
			}
		}
    }

	/// <summary>
	/// Ends the ShakeC pulse set in Idle by clearing the animator bool the frame after it was
	/// raised.
	/// </summary>
	private void ShakeC()
	{
		animator.SetBool("ShakeC", false);
		State = CharacterState.Idle;
	}

	private void ShakeD()
	{
		animator.SetBool("ShakeD", false);
		State = CharacterState.Idle;
	}

	/// <summary>
	/// The Sit bool is left true, so the animator stays seated while the script returns to Idle.
	/// </summary>
	private void Sitting()
	{
		State = CharacterState.Idle;
	}

	private void IdleD()
	{
		animator.SetBool("IdleD", false);
		State = CharacterState.Idle;
	}

    private void Walking()
    {
    }

    private void Running()
    {
    }

    private void WalkBck()
    {
    }

    private void StrafeLft()
    {
    }

    private void StrafeRgt()
    {
    }

    private void Using()
    {
        // A use lasts two seconds of game time, counted over the frames, so the game runs on.
        usingTime += Time.deltaTime;
        if (usingTime < 2)
            return;
        usingTime = 0;
        State = CharacterState.Idle;
    }

    /// <summary>
    /// Without a legacy Animation component, the jump lasts until grounded. With one, it turns into
    /// Falling once the "Jump" clip stops.
    /// </summary>
    private void Jumping()
    {
        if(tp_controller.CharacterController.isGrounded)
        {
            State = CharacterState.Landing;
        }
        else if(animation != null && !animation.IsPlaying("Jump"))
        {
            State = CharacterState.Falling;
        }
        else
        {
            State = CharacterState.Jumping;
        }
    }

    /// <summary>
    /// Lasts until the controller reports ground, whatever the move direction.
    /// </summary>
    private void Falling()
    {
        if(tp_controller.CharacterController.isGrounded)
        {
            State = CharacterState.Landing;
        }
    }

    private void Landing()
    {
        // After a running jump, the character stays in Landing until "RunLand" stops playing, or
        // at once without a legacy animation. Every other landing returns to Idle straight away.
        if(lastState == CharacterState.Running)
        {
            if(animation == null || !animation.IsPlaying("RunLand"))
            {
                State = CharacterState.Running;
            }
        }
        else
        {
            State = CharacterState.Idle;
        }
    }

    /// <summary>
    /// Lasts as long as the motor reports sliding.
    /// </summary>
    private void Sliding()
    {
        if(!tp_motor.IsSliding)
        {
            State = CharacterState.Idle;
        }
    }

    /// <summary>
    /// Each frame in the window lerps from the current pose, not the start pose, so yaw and x/z
    /// close on the target faster than linearly. For example, clip time 0.5166 gives a fraction of
    /// (0.5166 - 0.4333) / 0.1667 = 0.5.
    /// </summary>
    private void Climbing()
    {
        if(animation != null && animation.isPlaying)
        {
            float time = animation["Climbing"].time;
            if(time > ClimbJumpStartTime && time < ClimbAnchorTime)
            {
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,
                    Mathf.Lerp(transform.rotation.eulerAngles.y, climbPoint.rotation.eulerAngles.y,
                        (time - ClimbJumpStartTime) / (ClimbAnchorTime - ClimbJumpStartTime)),
                    transform.rotation.eulerAngles.z);

                // ClimbOffset is in local space, so it is turned into a world direction before
                // being added to the climb point's x/z.
                Vector3 climbOffset = transform.TransformDirection(ClimbOffset);
                transform.position = Vector3.Lerp(transform.position,
                    new Vector3(climbPoint.position.x, transform.position.y, climbPoint.position.z) + climbOffset,
                    (time - ClimbJumpStartTime) / (ClimbAnchorTime - ClimbJumpStartTime));
            }
        }
        else
        {
            // Once no legacy clip is playing, the character is snapped on top: y is the climb
            // point's y plus half its y scale. For example, y 2 with scale 1 gives 2.5, and x/z
            // come from the pelvis.
            State = CharacterState.Idle;
            Vector3 postClimbOffset = transform.TransformDirection(PostClimbOffset);
            transform.position = new Vector3(pelvis.position.x,
                climbPoint.position.y + climbPoint.localScale.y / 2,
                pelvis.position.z) + postClimbOffset;
        }
    }

    /// <summary>
    /// Re-asserts Dead; DetermineCurrentState's early return keeps it until Reset.
    /// </summary>
    private void Dead()
    {
        State = CharacterState.Dead;
    }

    /// <summary>
    /// Using is excluded from locomotion, so the state holds for the two seconds counted in Using.
    /// </summary>
    public void Use()
    {
        State = CharacterState.Using;
    }

    /// <summary>
    /// Saves the prior state so Landing can resume Running after a running jump.
    /// </summary>
    public void Jump()
    {
        if(!tp_controller.CharacterController.isGrounded || IsDead || State == CharacterState.Jumping)
        {
            return;
        }

        lastState = State;
        State = CharacterState.Jumping;
    }

    /// <summary>
    /// Called from DetermineCurrentState when ground is lost; lastState is recorded here too.
    /// </summary>
    public void Fall()
    {
        if(IsDead)
        {
            return;
        }

        lastState = State;
        State = CharacterState.Falling;
    }

    public void Slide()
    {
        State = CharacterState.Sliding;
    }

    /// <summary>
    /// Needs ground, life and a registered climb point; facing more than 60 degrees away from the
    /// point hands over to the controller's Jump instead.
    /// </summary>
    public void Climb()
    {
        if(!tp_controller.CharacterController.isGrounded || IsDead || climbPoint == null)
        {
            return;
        }

        // Headings are compared across the wrap. For example, 10 against 350 is 20 apart, so
        // the character climbs.
        if(Mathf.Abs(Mathf.DeltaAngle(climbPoint.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.y)) > 60)
        {
            tp_controller.Jump();
            return;
        }

        State = CharacterState.Climbing;
    }

    /// <summary>
    /// IsDead is set first so that later Jump, Fall and Climb calls are refused.
    /// </summary>
    public void Die()
    {
        IsDead = true;
        SetupRagdoll();
        Dead();
    }

    /// <summary>
    /// Restores the pose captured in Awake and returns to Idle.
    /// </summary>
    public void Reset()
    {
        IsDead = false;
        transform.position = InitialPosition;
        transform.rotation = InitialRotation;
        State = CharacterState.Idle;
        ClearRagdoll();
    }

    /// <summary>
    /// Also tells the controller that climbing is possible.
    /// </summary>
    public void SetClimbPoint(Transform climbPoint)
    {
        this.climbPoint = climbPoint;
        tp_controller.ClimbEnabled = true;
    }

    /// <summary>
    /// Clears only when the same transform is passed, so leaving an older point keeps a newer one
    /// registered.
    /// </summary>
    public void ClearClimbPoint(Transform climbPoint)
    {
        if(this.climbPoint == climbPoint)
        {
            this.climbPoint = null;
            tp_controller.ClimbEnabled = false;
        }
    }

    private void SetupRagdoll()
    {
    }

    private void ClearRagdoll()
    {
    }

    private void MatchChildrenTransform(Transform source, Transform target)
    {
    }
}
