/*
 * Drives the locally owned player from input and decides, once in Start, whether this instance is
 * the one the local machine controls. For that player, Start hands the screen from the splash
 * camera to this character's camera and restores saved settings. During gameplay, each Update runs
 * the third-person path: it fills TP_Motor.MoveVector from the axes, handles the Jump button, then
 * has TP_Motor move the CharacterController. Setting ControlMode raises a static event whose
 * handlers write the mode back to the config file.
 */
using UnityEngine;


/// <summary>
/// TP_Controller.cs
/// This script is for all movement input, and camera.
/// </summary>

public class TP_Controller : MonoBehaviour
{
        /// <summary>
        /// Talk makes the Jump button open a conversation; Talking, Use and Look have no case in
        /// HandleActionInput, so the button does nothing in them.
        /// </summary>
        public enum ActionType { None, Talk, Talking, Use, Look }
        public enum ControlType { FPS, TPS};
        private ControlType controlMode = ControlType.TPS;
        public bool ClimbEnabled { get; set; }
        public delegate void CameraChangedEventHandler(ControlType type);
        /// <summary>
        /// Static, so it is shared by every TP_Controller: setting ControlMode on any instance runs
        /// the handler of each controller subscribed in Start.
        /// </summary>
        public static event CameraChangedEventHandler CameraChangedEvent;
        public bool EnableSideStep = true;

        public CharacterController CharacterController;
        public Camera MyCamera;
        private GameObject[] MainCameras;
        public GameObject MyAvatar;
        public ControlType ControlMode
        {
            get { return controlMode; }
            set
            {
                controlMode = value;
                CameraChangedEvent(controlMode);
            }
        }

        public bool IsNpcBot;
        private GameManager gameManager;

        private TP_Animator tp_animator;
        private TP_Motor tp_motor;
        private TP_Camera tp_camera;

        /// <summary>
        /// True only for the locally owned or single-player character; Vision.Start reads it to
        /// switch itself off on other characters.
        /// </summary>
        public bool Enabled = false;
        public ActionType CurrentAction = ActionType.None;

        public string InteractWith;
        public Color SpokenColour = Color.white;
        public bool EnableTurnStep = false;


        private void Awake()
        {
            
        }

        // Use this for initialization
        void Start()
        {
           
            // Subscribed before the ownership check and before ControlMode is assigned at the end
            // of Start, so that assignment already reaches this handler.
            CameraChangedEvent += new
            CameraChangedEventHandler(TP_Controller_CameraChangedEvent);


            gameManager = GameManager.Instance;          
            tp_animator = GetComponent<TP_Animator>();           
            tp_motor = GetComponent<TP_Motor>();            
            MyCamera = GetComponentInChildren<Camera>();
            CharacterController = GetComponent<CharacterController>();
             
            

            if (networkView.isMine || gameManager.ShellPlayback.CurrentGameType == ShellPlayback.GameType.SinglePlayer )
            {
                Enabled = true;

                GameObject splashCamera = GameObject.FindGameObjectWithTag("SplashCamera");
                Camera camera = splashCamera.camera;
                camera.enabled = false;
                AudioListener audioListener = splashCamera.GetComponent<AudioListener>();
                audioListener.enabled = false;
                MyCamera.enabled = true;
                // Tagging it MainCamera lets Camera.main, used by TP_Motor and Vision, resolve to
                // this character's camera.
                MyCamera.tag = "MainCamera";
                print("Player Enabled");
            }
            else
            {
                MyCamera.enabled = false;
                // Characters driven elsewhere stop updating here and keep Enabled false.
                this.enabled = false;
                print("Player Disabled");
                return;
            }

            // Assigning through the property raises CameraChangedEvent, so the loaded mode is
            // saved straight back.
            ControlMode = (ControlType)GameSettings.Instance.Configuration.LocalData.CameraMode;
            EnableTurnStep = GameSettings.Instance.Configuration.LocalData.EnableTurnStep;
            CurrentAction = ActionType.None;
        }

        void OnDestroy()
        {
            // Delegates compare by target and method, so this detaches the handler added in Start.
            CameraChangedEvent -= new CameraChangedEventHandler(TP_Controller_CameraChangedEvent);
        }

        void TP_Controller_CameraChangedEvent(ControlType type)
        {
            GameSettings.Instance.Configuration.LocalData.CameraMode = (int)type;
            GameSettings.Instance.SaveDataToConfigFile();
            print(" Saved camera mode: " + (int)type + " to config settings");
        }

        void Update()
        {
            if (MyCamera == null)
                return;

            //Do not update if the game is not in stateGameplay
            if (gameManager == null)
                return;

            if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay)
                return;

            if (IsNpcBot)
                return;
           
            if (Input.GetButtonUp("Swap Camera") )
            {
                switch (ControlMode)
                {
                    case ControlType.TPS:
                        print("First person camera swap disabled");
                        break;

                    case ControlType.FPS:
                        break;
                }
                GameSettings.Instance.Configuration.LocalData.CameraMode = (int)ControlMode;
                GameSettings.Instance.SaveDataToConfigFile();
            }
                switch (ControlMode)
                {
                    case ControlType.TPS:
                        UpdateTPS();                    
                        break;
                }
        }

        void UpdateTPS()
        {
            // Input and a jump must be applied before UpdateMotor consumes MoveVector and
            // VerticalVelocity in the same frame.
            GetLocomotioninput();
            HandleActionInput();
            tp_motor.UpdateMotor();
        }

        void UpdateFPS()
        {
            GetLocomotioninput();
            HandleActionInput();
            tp_motor.UpdateMotor();
        }

        void GetLocomotioninput()
        {
            // TP_Motor leaves the gravity-adjusted vertical speed in MoveVector.y after each move;
            // copying it before MoveVector is cleared carries it into the next frame, where
            // ProcessMotion restores it as the y component.
            tp_motor.VerticalVelocity = tp_motor.MoveVector.y;

            // A dead character keeps last frame's MoveVector, and TP_Motor then drops its x and z.
            if (tp_animator.IsDead)
                return;

            // Axis values from -0.1 to 0.1 are ignored: 0.05 adds nothing, 0.5 on Vertical adds
            // (0, 0, 0.5), and with sidestep on 0.8 on both axes gives magnitude about 1.13, which
            // TP_Motor normalizes to 1.
            float deadZone = 0.1f;
            tp_motor.MoveVector = Vector3.zero;

            if (Input.GetAxis("Vertical") > deadZone || Input.GetAxis("Vertical") < -deadZone)
                // pulling the forward/backwards control toward +1 or -1
                // add movement to tp_motor.MoveVector based on the degree to which it is pulled
                tp_motor.MoveVector += new Vector3(0, 0, Input.GetAxis("Vertical"));
            if (EnableSideStep)
            {
                if (Input.GetAxis("Horizontal") > deadZone || Input.GetAxis("Horizontal") < -deadZone)
                    tp_motor.MoveVector += new Vector3(Input.GetAxis("Horizontal"), 0, 0);
            }
            else if(GameSettings.Instance.Configuration.LocalData.EnableTurnStep)
            {
                if (Input.GetAxis("Horizontal") > deadZone || Input.GetAxis("Horizontal") < -deadZone)
                    print("Rotating");
                
            }

            // figure out which direction the player is moving and record it in tp_animator.MoveDirection
            tp_animator.DetermineCurrentMoveDirection();
        }


        void HandleActionInput()
        {
            // GetButton is true on every frame the button is held, so Jump or Climb is requested
            // each frame; TP_Motor.Jump only acts while grounded.
            if (Input.GetButton("Jump"))
            {
                switch (CurrentAction)
                {
                    case ActionType.None:
                        if (ClimbEnabled)
                            Climb();
                        else
                            Jump();
                        break;
                    case ActionType.Talk:
                        if (GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay)
                        {
                            print("Fired From TPC");
                            // Leaving GamePlay makes Update return early, so input stops until the
                            // screen is set back.
                            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Conversation;
                        }
                        break;
                }
            }
        }

        public void Jump()
        {
            tp_motor.Jump();
            tp_animator.Jump();
        }

        void Use()
        {
            tp_animator.Use();
        }

        void Climb()
        {
            tp_animator.Climb();
        }
}
