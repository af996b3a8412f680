/*
 * Casts a ray from FromPoint along the main camera's rotation, turned by three angle offsets,
 * points the optional head along it and flags the interactive object it hits as in line of sight.
 * The work runs in LateUpdate, after the camera has moved for the frame, and only during gameplay.
 * The last object seen is kept so its flag can be cleared when the ray leaves it.
 */
using UnityEngine;

public class Vision : MonoBehaviour {
    
    public float OffsetY = 0,OffsetZ = 0;
    public float OffsetX = -5f;
    public float Distance = 3;
    public Transform FromPoint;
    public Transform HeadTransform;
    public GameObject sphere;
    public Shader outlineShader;
    private InteractiveObject oObject;

    public VisionSettings VisionSettings;
    public static Vision Instance;



    void Awake()
    {
      

    }

	// Use this for initialization
	void Start () {

        // Only the local player's character, as decided in TP_Controller.Start, keeps this
        // component running.
        if (!GetComponent<TP_Controller>().Enabled)
        {
            this.enabled = false;
            return;
        }
        
        // Only the first Vision to start becomes Instance.
        if (Instance == null)
        {
            Instance = this;
        }

	}


	
	// Update is called once per frame
	void Update () {
        

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay)
            return;


        if (Camera.main == null)
            return;

        if (GetComponent<TP_Controller>().IsNpcBot)
            return;

        // The offsets turn a copy of the main camera's rotation, so the camera itself stays put.
        Transform pov = Camera.main.transform;
        Quaternion look = pov.rotation * Quaternion.AngleAxis(OffsetX, Vector3.left) * Quaternion.AngleAxis(OffsetY, Vector3.up) * Quaternion.AngleAxis(OffsetZ, Vector3.forward);

        Vector3 fwd = look * Vector3.forward * Distance;


    }

    void LateUpdate()
    {

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay)
            return;

        // While an activity is in progress but not activated, the head and line-of-sight flags
        // stay as they were.
        if (TaskManager.Instance.PerformingActivity != null)
            if (!TaskManager.Instance.PerformingActivity.Activated)
                return;

        Transform pov = Camera.main.transform;
        Quaternion look = pov.rotation * Quaternion.AngleAxis(OffsetX, Vector3.left) * Quaternion.AngleAxis(OffsetY, Vector3.up) * Quaternion.AngleAxis(OffsetZ, Vector3.forward);
        
        // With Distance 3, fwd is 3 units long; it sets the drawn ray and the head's look target,
        // while the raycast uses it only as a direction with no length limit.
        Vector3 fwd = look * Vector3.forward * Distance;
        Debug.DrawRay(FromPoint.position, fwd, Color.cyan);

        if (HeadTransform != null)
        {
            HeadTransform.LookAt(FromPoint.position + fwd);
        }

        PerformInteractiveObjectCheck(FromPoint.position, fwd);
    }


    void PerformInteractiveObjectCheck(Vector3 from, Vector3 fwd)
    {

        if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay)
            return;

        Debug.DrawRay(from, fwd, Color.grey);
        RaycastHit hit;
        
       
        
      

        if (Physics.Raycast(from, fwd, out hit))
        {

            // Looking on the hit's root makes a hit on any child collider count as a hit on the
            // object.
            if (hit.transform.root.gameObject.GetComponent<InteractiveObject>() != null)
            {


                InteractiveObject currObj = hit.transform.root.gameObject.GetComponent<InteractiveObject>();
                

                // Clearing the previous object first keeps at most one object flagged by this
                // Vision at a time.
                if (oObject != null && currObj != oObject)
                { 
                    oObject.LineOfSight = false;


                };
                hit.transform.root.gameObject.GetComponent<InteractiveObject>().LineOfSight = true;
                oObject = currObj;
                

            }
            else 
            {
                if (oObject != null)
                {
                       oObject.LineOfSight = false;
                  
                }

                oObject = null;
               
            }
            
        }
        else
        {
            if (oObject != null)
            {
                oObject.LineOfSight = false;
             
            }

            oObject = null;
            
        }


    }


}
