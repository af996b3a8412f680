/*
 * Drives a first-person camera for a player whose controller is not in third-person mode. When
 * first-person mode starts, the camera blends toward TargetLookAt and then snaps onto it. After
 * that, mouse input turns the character left and right and tilts the camera up and down. Each
 * LateUpdate stops early when there is no target, the game is not on the gameplay screen, the
 * controller is an NPC bot, or there is no camera.
 */
using UnityEngine;

public class FP_Camera : MonoBehaviour {
    private TP_Controller tp_controller;
    public Transform TargetLookAt;
    /// <summary>
    /// Set once in Start: -1 when InvertMouseAxisY is true, otherwise 1. The stored pitch is
    /// multiplied by it.
    /// </summary>
    private int invertY;
	private float upDownRotation = 0;

	public CharacterController CharacterController;
	public Camera MyCamera;

	public float X_MouseSensitivity = 5f;
	public float Y_MouseSensitivity = 5f;
	public bool InvertMouseAxisY = true;
	public float Y_MinLimit = -80f;
	public float Y_MaxLimit = 80f;

	public float FPSCameraLerpX = 0.1f;
	public float FPSCameraLerpY = 0.1f;

    public bool swapCamera = true;
    public float StopSwapLerp = 0.1f;

    public float CameraSwapSpeed = 0.2f;

	GameManager gameManager;
	
    public Animator animator;

	void Awake()
	{
		tag = "MainCamera";
	}

	void Start () {
        gameManager = GameManager.Instance;

        tp_controller = transform.parent.GetComponent<TP_Controller>();
        
        // A disabled controller turns this component off for good, so Start skips the rest of its
        // setup.
        if (!tp_controller.Enabled) {
            enabled = false;
            return;
        }
        invertY = InvertMouseAxisY ? -1 : 1;
	
		if (MyCamera == null)
		{
			MyCamera = gameObject.GetComponentInChildren<Camera>();
		}
		if (CharacterController == null)
		{
			CharacterController = gameObject.GetComponentInChildren<CharacterController>();
		}
	}

    void LateUpdate ()
	{
        if (TargetLookAt == null) {
            return;
        }
		
		if (gameManager != null)
		{		
			if (GameManager.Instance.ShellPlayback.CurrentGameScreen !=  ShellPlayback.GameScreen.GamePlay) {
			 return;	
			 }			
	 	}

        if (tp_controller.IsNpcBot) {
            return;
        }
        if (MyCamera == null)
        {
            return;
        }
        if (tp_controller.ControlMode == TP_Controller.ControlType.TPS) {
			
		
			
            // While in third-person mode the blend flag is re-armed and the pitch is zeroed, so
            // the next switch to first-person blends in again from a level view.
            swapCamera = true;
            upDownRotation = 0;
            return;
        }
        // The distance is measured from this object, not from MyCamera, to the target. Each frame
        // the camera covers CameraSwapSpeed of the remaining gap: with 0.2, a 10 unit gap becomes
        // 8, then 6.4.
        float stopLerpTest = Vector3.Distance(transform.position, TargetLookAt.transform.position);
        if (stopLerpTest > StopSwapLerp && swapCamera == true)
        {
            MyCamera.transform.rotation = Quaternion.Lerp(MyCamera.transform.rotation, TargetLookAt.transform.rotation, CameraSwapSpeed);
            MyCamera.transform.position = Vector3.Lerp(MyCamera.transform.position, TargetLookAt.transform.position, CameraSwapSpeed);
        } else
        {
            if (swapCamera)
            {
                MyCamera.transform.position = TargetLookAt.transform.position;
                MyCamera.transform.rotation = TargetLookAt.transform.rotation;
                swapCamera = false;
            }
        }
       
        //Rotations, once the blend has reached the target, so they do not undo it
		if (!swapCamera)
			PerformFPCameraMovement();

     
    }

	/// <summary>
	/// Yaw turns the CharacterController's transform. Pitch builds up in upDownRotation and is
	/// clamped to Y_MinLimit..Y_MaxLimit. For example, Mouse Y 2 at sensitivity 5 adds 10 degrees,
	/// and inversion turns a stored 30 into -30.
	/// </summary>
	public void PerformFPCameraMovement() {
		
	float horizontal = Input.GetAxis("Mouse X") * X_MouseSensitivity;
		CharacterController.transform.Rotate(0, horizontal, 0);
		
		upDownRotation += Input.GetAxis("Mouse Y") * Y_MouseSensitivity;
		upDownRotation = Mathf.Clamp(upDownRotation, Y_MinLimit, Y_MaxLimit);
		MyCamera.transform.localEulerAngles = new Vector3(upDownRotation * invertY, 0, 0);

	}


   }
