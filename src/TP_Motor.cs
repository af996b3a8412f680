using UnityEngine;

/// <summary>
/// 
/// TP_Motor.cs
/// 
/// this is the script that handles all translational motion of the player.
/// 
/// rotation and camera control are handled by TP_Controller.cs and TP_Camera.cs
/// handling of motion state and animations are handled by TP_Animator.cs
/// 
/// </summary>

public class TP_Motor : MonoBehaviour {

    /// <summary>
    /// The controller sets this in local input space. ProcessMotion turns it into world velocity,
    /// and its y carries vertical speed into the next frame.
    /// </summary>
    public Vector3 MoveVector { get; set; }
    public float VerticalVelocity { get; set; }

    // speed limits for each of the direction we can move in
    public float Acceleration = 0.01f;
    public float CurrentSpeed;
    public float FwdSpeed = 10.0f;
    public float BckSpeed = 2.0f;
    public float StfSpeed = 5.0f;
    public float SldSpeed = 10.0f;
    public float UpSpeed = 5.0f;

    // acceleration of gravity, jump speed, and terminal velocity when falling
    public float Gravity = 21.0f;
    public float TerminalVelocity = 20.0f;
    public float SlideThreshold = 0.6f;
    public float MaxControllableSlideMagnitude = 0.4f;

    // height of the jump
    public float JumpSpeed = 6.0f;

    // are we sliding down a steep incline?
    public bool IsSliding { get; set; }
    private Vector3 slideDirection;




    private TP_Animator tp_animator;
    private TP_Controller tp_controller;

    private GameObject activePlat;

    public Animator animator;

    public float pushPower = 2.0f;

    public bool onLadder = false;

    /// <summary>
    /// Each Awake overwrites Instance, so the last one to wake is kept.
    /// </summary>
    public static TP_Motor Instance;

    // Use this for initialization
    private void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        tp_controller = GetComponent<TP_Controller>();
        tp_animator = GetComponent<TP_Animator>();

        // Remote copies do not simulate movement themselves.
        if (!networkView.isMine)
        {
            this.enabled = false;
        }
    }


    public void UpdateMotor()
    {

        // Aligning first means TransformDirection in ProcessMotion uses the camera's yaw.
        SnapAlignCharWithCamera();

        ProcessMotion();
        
        Vector3 forward = transform.TransformDirection(Vector3.forward) * 2; 
        Debug.DrawRay(transform.position, forward, Color.red); 

        Vector3 fwd2 = Camera.main.transform.TransformDirection(Vector3.forward) * 2; 
        Debug.DrawRay(transform.position, fwd2, Color.green);
        
    }


    // process movement

    void ProcessMotion()
    {

        // transform MoveVector to global space
        if (!tp_animator.IsDead)
            MoveVector = transform.TransformDirection(MoveVector);
        else
            MoveVector = new Vector3(0, MoveVector.y, 0);

        // normalize MoveVector if magnitude > 1
        if (MoveVector.magnitude > 1)
            MoveVector = Vector3.Normalize(MoveVector);

        ApplySlide();

        // The slide is added before speed scaling, so slideDirection is scaled by the speed as
        // well.
        float usespeed = MoveSpeed();

        //animate running
        animator.SetFloat("Speed", usespeed);
        if (usespeed > 0)
            OverrideTurn(0);

        // scale by movement speed
        MoveVector *= usespeed;

        // The y value here is replaced by the captured VerticalVelocity, which discards any
        // vertical part left by the slide.
        MoveVector = new Vector3(MoveVector.x, VerticalVelocity, MoveVector.z);

        // Gravity is applied after speed scaling, so vertical speed is never multiplied by the run
        // speed.
        ApplyGravity();

        Vector3 motion = MoveVector;
        // This converts units per second to units per frame.
        motion *= (Time.deltaTime);

        // animate strafing
        animator.SetFloat("Strafe", motion.x);

        CharacterController controller = tp_controller.CharacterController;

        // move the character
        controller.Move(motion);


    }

    public void OverrideSpeed(float speed)
    {
        animator.SetFloat("Speed", speed);

    }

    public void OverrideStrafe(float speed)
    {
        animator.SetFloat("Strafe", speed);

    }

    public void OverrideTurn(float speed)
    {
        animator.SetFloat("Turning", speed);

    }


    private void ApplyLadder()
    {
    }


    /// <summary>
    /// With Gravity at 21 and a frame time of 0.02, this subtracts 0.42 per frame. Gravity stops
    /// being added once y reaches minus 20.
    /// </summary>
    void ApplyGravity()
    {
        // A ladder touched in the last move holds gravity off for this one only; touching it
        // again sets the flag again.
        if (onLadder)
        {
            onLadder = false;
            return;
        }

        // apply standard gravity to character
        if (MoveVector.y > -TerminalVelocity)
            MoveVector = new Vector3(MoveVector.x, MoveVector.y - Gravity * Time.deltaTime, MoveVector.z);

        // While grounded, y is held at minus 1. That keeps the controller pressed to the floor
        // without building up fall speed.
        if (tp_controller.CharacterController.isGrounded)
        {
            if (MoveVector.y < -1)
                MoveVector = new Vector3(MoveVector.x, -1, MoveVector.z);
        }
    }

    /// <summary>
    /// Sliding is only checked while grounded, using a ray cast 10 units straight down.
    /// </summary>
    private void ApplySlide()
    {
        if (!tp_controller.CharacterController.isGrounded)
            return;

        // implementation of sliding due to a steep angle
        slideDirection = Vector3.zero;

        Debug.DrawLine(transform.position, transform.position + new Vector3(0, -10, 0), Color.blue);
        RaycastHit hit;

        if (Physics.Linecast(transform.position, transform.position + new Vector3(0, -10, 0), out hit))
        {
            // A normal.y below 0.6 means the slope is steeper than about 53 degrees. The Slide
            // animation fires only when sliding begins.
            if (hit.normal.y < SlideThreshold)
            {
                slideDirection = new Vector3(hit.normal.x, -hit.normal.y, hit.normal.z);
                if (!IsSliding) tp_animator.Slide();
                IsSliding = true;
            }

            else IsSliding = false;
        }

        // if sliding due to steep incline and character is already slowlooking, then nudge the character
        // redirect them toward the line of greatest descent
        if (slideDirection.magnitude < MaxControllableSlideMagnitude)
        {
            MoveVector += slideDirection;
        }

            // otherwise they've been restricted to a 2 dimensional plane because of their great speed coming off
            // of some high object...
        else MoveVector = slideDirection;



    }

    /// <summary>
    /// Unparenting on a jump stops a moving platform from carrying the character through the air.
    /// </summary>
    public void Jump()
    {
        if (tp_controller.CharacterController.isGrounded)
        {
            VerticalVelocity = JumpSpeed;
            transform.parent = null;
            activePlat = null;
        }
    }

    private void SnapAlignCharWithCamera()
    {
        // The character only snaps while moving, and only its yaw changes.
        if (MoveVector.x != 0 || MoveVector.z != 0)
        {
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, transform.eulerAngles.z);
        }
    }

    /// <summary>
    /// CurrentSpeed is kept between frames. The sliding override comes after it is stored, so
    /// CurrentSpeed never holds SldSpeed.
    /// </summary>
    float MoveSpeed()
    {
        float retval = CurrentSpeed;
        // use the "switch" option in the IDE to switch between the different possible compass directions
        // possible directions: Left, LeftFwd, RightBck, etc.
        // just fill in the desired motion speed for each direction into "retval"

        switch (tp_animator.MoveDirection)
        {
            case TP_Animator.Direction.Stationary:
                retval = 0;
                break;

            case TP_Animator.Direction.Forward:
                // Each frame adds the acceleration step until FwdSpeed is reached.
                if (retval < FwdSpeed + Acceleration)
                    retval += Acceleration;
                else
                    retval = FwdSpeed;
                break;

            case TP_Animator.Direction.Backward:
                retval = BckSpeed;
                break;

            case TP_Animator.Direction.Left:
                retval = StfSpeed;
                break;

            case TP_Animator.Direction.Right:
                retval = StfSpeed;
                break;

            case TP_Animator.Direction.LeftFwd:
                retval = FwdSpeed;
                break;

            case TP_Animator.Direction.RightFwd:
                retval = FwdSpeed;
                break;

            case TP_Animator.Direction.LeftBck:
                retval = BckSpeed;
                break;

            case TP_Animator.Direction.RightBck:
                retval = BckSpeed;
                break;

        }
        CurrentSpeed = retval;

        if (IsSliding)
            retval = SldSpeed;

        return retval;
    }


    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Here moveDirection.y below minus 0.9 means moving mostly downward, and normal.y above
        // 0.5 means the surface is floor-like.
        if (hit.moveDirection.y < -.9)
        {

            if (hit.normal.y > .5)
            {
                // Parenting to a Platform lets it carry the player. activePlat stops the character
                // being re-parented on every hit against the same object.
                if (hit.gameObject.tag == "Platform" && activePlat != hit.gameObject)
                {
                    transform.parent = hit.transform;
                    activePlat = hit.gameObject;
                }
                else if (hit.gameObject.tag != "Platform" && activePlat != hit.gameObject)
                {
                    transform.parent = null;
                    activePlat = hit.gameObject;
                }
            }
            
        }

        if (hit.gameObject.tag == "Ladder")
        {
            // onLadder is set here on every touch, and holds gravity off for the next move.
            onLadder = true;
        }

        if (hit.collider.attachedRigidbody == null)
            return;

        if (hit.collider.attachedRigidbody != null && !hit.collider.attachedRigidbody.isKinematic)
        {

            // Downward hits are skipped, so standing on a rigidbody does not shove it.
            if (hit.moveDirection.y < -0.3f)
                return;

            // The push is horizontal only, and its strength is pushPower times the move direction.
            Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

            hit.collider.attachedRigidbody.velocity = pushDir * pushPower;
        }

    }

}
