/*
 * Lets the player read an object in the scene: PerformAction toggles a reading screen, moving
 * every MainCamera-tagged camera to ReadCamera's pose and hiding PlayerMesh objects, and the next
 * call restores the player's view. While that screen is shown, OnGUI calls AddLinks, which
 * raycasts from the mouse to swap known objects to highlight textures. A click on the object being
 * read opens its local HTML page and calls PerformAction to leave. The texture on ObjectToRead is
 * chosen by LanguageId at Start and again on each language change.
 */
using UnityEngine;

public class Interaction_Read : Interaction 
{
	/// <summary>
	/// Receives the language texture in LoadInReadTexture, and its name decides which clicked
	/// object may open a page.
	/// </summary>
	public GameObject ObjectToRead;
		
	public Camera ReadCamera;
	private Texture2D ReadTexture;
	/// <summary>
	/// Indexed by LanguageId; LoadInReadTexture shows how shorter arrays are handled.
	/// </summary>
	public Texture2D[] Textures;

	private RaycastHit hit;
	private Ray ray;

	// prevents multiple mouse actions from running multiple times
	private bool stopDuplication = false;
	/// <summary>
	/// Object currently showing its highlight texture, or null; AddLinks restores it when the mouse
	/// leaves.
	/// </summary>
	private GameObject hoverGO;
	private string path;
	private string locale;
	private string textureToLoad;
	private int setLanguage;
	private GameManager gameManager;
	private string playerName;
	/// <summary>
	/// Filled when reading starts and reactivated from the same array when it ends.
	/// </summary>
	private GameObject [] hidePlayerObjects;
	private GameObject []MainCameras;
	

	protected override void Start()
	{
		// Set before anything else so the first click on a page-opening object is accepted.
		stopDuplication = true;
		base.Start();
		Action = ActionType.Read;
		LoadInReadTexture();
	}
	protected override void Update () 
	{
		base.Update();
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
	}

	protected override void OnGUI()
	{
		// OnGUI can run several times per frame, so AddLinks and its click checks may also run
		// more than once in a frame.
		if(GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Reading)
		{
			if(LanguageId == 2)
				actionString  ="Lesen";
			else
				actionString = "Read";
		}

		// html links
		else if(GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Reading)
			AddLinks();

		base.OnGUI();
	}

	protected override void CallAction()
	{
		base.CallAction();
	}

	protected override void PerformAction()
	{
		base.PerformAction();

		if(GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.Reading)
		{
			// Whether a call enters or leaves depends only on CurrentGameScreen, so successive
			// calls alternate while nothing else changes it.
			Active = true;
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Reading;
			
			if(ReadCamera != null)
			{
				print("ReadCamera was set");
				MainCameras = GameObject.FindGameObjectsWithTag("MainCamera");

				// Every object tagged MainCamera is moved here, while the exit branch moves only
				// Camera.main back.
				foreach(GameObject go in MainCameras)
				{
					//set the main cameras position and rotation to the readers position and rotation
					go.camera.transform.position  = ReadCamera.transform.position;
					go.camera.transform.rotation = ReadCamera.transform.rotation;

				}
			}
			else
			{
				print("ReadCamera was null!!!!!");
			}
			
			//hide the current players mesh etc
			if(GameManager.Instance.Player.GetComponent<TP_Controller>().MyAvatar != null)
			{
				print("the avatar name found is " + GameManager.Instance.Player.GetComponent<TP_Controller>().MyAvatar.name + "set it to active false");

				hidePlayerObjects = GameObject.FindGameObjectsWithTag("PlayerMesh");

				foreach(GameObject go in hidePlayerObjects)
				{
					go.SetActive(false);
				}
				
			}

		}
		else
		{
			Active = false;
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
			
			//show players Mesh
			if(GameManager.Instance.Player.GetComponent<TP_Controller>().MyAvatar != null)
			{
				print("the avatar name found is" + GameManager.Instance.Player.GetComponent<TP_Controller>().MyAvatar +"set it to active true ");

				foreach(GameObject go in hidePlayerObjects)
				{
					go.SetActive(true);
				}

				
			}
			
			//------ This sets the main camera back to the begining.
			Camera.main.transform.position = GameManager.Instance.Player.GetComponentInChildren<FP_Camera>().TargetLookAt.transform.position;
			Camera.main.transform.rotation =GameManager.Instance.Player.GetComponentInChildren<FP_Camera>().TargetLookAt.transform.rotation;
			
			// Resumes the TaskManager's activity in progress, if any, once reading ends.
			if(TaskManager.Instance.PerformingActivity != null)
			{
				TaskManager.Instance.PerformingActivity.Activated = true;
			}
		}
	}

	protected override void ResetLanguage()
	{
		LoadInReadTexture();
	}

	protected override void GameSettings_LanguageChangedEvent(string language, int id)
	{
		base.GameSettings_LanguageChangedEvent (language, id);
		ResetLanguage();
	}

	private void LoadInReadTexture()
	{
		// Trace with LanguageId 2: a 3-entry array uses Textures[2]; a 2-entry array passes this
		// guard (2 < 2 is false) and falls back to Textures[0]; a 1-entry array returns here and
		// leaves the material as it was.
		if(Textures == null || Textures.Length == 0 || Textures.Length < LanguageId)
		{
			return;
		}

		if(Textures != null && Textures.Length > LanguageId)
		{
			ReadTexture = Textures[LanguageId];
		}
		else if(Textures != null && Textures.Length > 0)
		{
			ReadTexture = Textures[0];
		}
		ObjectToRead.renderer.material.SetTexture("_MainTex",ReadTexture);
	}

	private void AddLinks()
	{
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		// Values other than 0, 1 and 2 match no case and keep the locale from the previous call.
		setLanguage = GameSettings.Instance.CurrentLanguage;
				
		switch(setLanguage){
		case 0:
			locale = "Ireland";
			break;
		case 1:
			locale = "Britain"; 
			break;
		case 2:
			locale = "Deutschland";
			break;
		}


		// Hover and click handling run only when the ray hits a collider.
		if (Physics.Raycast (ray, out hit))			 
		{

			// Part of the CV texture names and the CV page name.
			playerName = GameManager.Instance.Player.name;

			// Hovered documents are recognised by object name, and their highlight textures are
			// loaded as the name plus "HL" plus locale.
			// While another document is still highlighted, the default branch restores it first.
			hover: switch(hoverGO != null && hoverGO != hit.collider.gameObject ? string.Empty : hit.collider.gameObject.name){
			case "IDCard":
				textureToLoad = "IDCardHL" + locale;
				Texture2D InfoHighIreTexture = new Texture2D(10,10);
				// Resources.Load returns null when no such texture exists, leaving the material
				// without a main texture.
				InfoHighIreTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
				
				//sets the hilighted texture to appear on hover
				hit.collider.gameObject.renderer.material.mainTexture = InfoHighIreTexture;
				
				// While the mouse stays on this object, hoverGO equals the hit, so this case runs
				// again on each call and reloads the same texture.
				hoverGO = hit.collider.gameObject;
				break;
			case "NewCVFace":
				textureToLoad = playerName + "CVHL" + locale;
				Texture2D HardTexture = new Texture2D(10,10);
				HardTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
				hit.collider.gameObject.renderer.material.mainTexture = HardTexture;
				hoverGO = hit.collider.gameObject;
				break;
			case "TransportPosterFace":
				textureToLoad = "TravelHL" + locale;
				Texture2D InfoTransportTexture = new Texture2D(10,10);
				InfoTransportTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
				hit.collider.gameObject.renderer.material.mainTexture = InfoTransportTexture;
				hoverGO = hit.collider.gameObject;
				break;
			case "HandSPosterFace":
				textureToLoad = "HandSHL" + locale;
				Texture2D HealthAndSafetyTexture = new Texture2D(10,10);
				HealthAndSafetyTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
				hit.collider.gameObject.renderer.material.mainTexture = HealthAndSafetyTexture;
				hoverGO = hit.collider.gameObject;
				break;
			case "RightsPosterFace":
				textureToLoad = "RightsHL" + locale;
				Texture2D HumanRightsTexture = new Texture2D(10,10);
				HumanRightsTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
				hit.collider.gameObject.renderer.material.mainTexture = HumanRightsTexture;
				hoverGO = hit.collider.gameObject;
				break;
			// Trace: with IDCard highlighted and the mouse now on JobsPosterFace, the first pass
			// selects the empty string and the default restores IDCard; the second pass lands here
			// and loads JobsHL plus locale, for example JobsHLBritain.
			case "JobsPosterFace":
				textureToLoad = "JobsHL" + locale;
				Texture2D UniTexture = new Texture2D(10,10);
				UniTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
				hit.collider.gameObject.renderer.material.mainTexture = UniTexture;
				hoverGO = hit.collider.gameObject;
				break;
			// Anything else under the mouse restores the last hovered document's normal texture
			// and forgets it, then looks again, so a document under the mouse lights up at once.
			default:
				// returns cards etc to their original textures on unhover
				if(hoverGO == null)
					break;

				// Restore names are the highlight names without HL; the CV name is prefixed with
				// the player's name.
				if(hoverGO.name == "IDCard")
				{
					textureToLoad = "IDCard" + locale;
					Texture2D InfoIreTexture = new Texture2D(10,10);
					InfoIreTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
					hoverGO.renderer.material.mainTexture = InfoIreTexture;
				}
				
				if(hoverGO.name == "NewCVFace")
				{
					textureToLoad = playerName + "CV" + locale;
					Texture2D CVTexture = new Texture2D(10,10);
					CVTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
					hoverGO.renderer.material.mainTexture = CVTexture;
				}
				
				if(hoverGO.name == "TransportPosterFace")
				{
					textureToLoad = "Travel" + locale;
					Texture2D TransportTexture = new Texture2D(10,10);
					TransportTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
					hoverGO.renderer.material.mainTexture = TransportTexture;
				}
				if(hoverGO.name == "HandSPosterFace")
				{
					textureToLoad = "HandS" + locale;
					Texture2D SafetyTexture = new Texture2D(10,10);
					SafetyTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
					hoverGO.renderer.material.mainTexture = SafetyTexture;
				}
				if(hoverGO.name == "RightsPosterFace")
				{
					textureToLoad = "Rights" + locale;
					Texture2D RightsTexture = new Texture2D(10,10);
					RightsTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
					hoverGO.renderer.material.mainTexture = RightsTexture;
				}
				if(hoverGO.name == "JobsPosterFace")
				{
					textureToLoad = "Jobs" + locale;
					Texture2D JobsTexture = new Texture2D(10,10);
					JobsTexture = Resources.Load(textureToLoad, typeof(Texture2D)) as Texture2D;
					hoverGO.renderer.material.mainTexture = JobsTexture;
				}
				hoverGO = null;
				// Jumps back at most once per call: hoverGO is now null, so the second pass either
				// matches a case or breaks at the top of default.
				goto hover;
			}
		

		
		// Each branch needs the clicked object's name to match ObjectToRead's, except the ID card,
		// which opens only while NewCVFace is being read. Clearing stopDuplication lets at most
		// one page open per press, and PerformAction then leaves the reading screen.
		if(Input.GetMouseButtonDown(0)){
			//Opens transport doc
			Debug.Log("Mouse Down");
			Debug.Log(hit.collider.gameObject.name);

			if(hit.collider.gameObject.name == "TransportPosterFace" && stopDuplication == true && ObjectToRead.name == "TransportPosterFace")
			{
				path = "file://" + Application.dataPath + "/StreamingAssets/Resources/Web/Transport" + locale + ".htm";
				stopDuplication = false;
				Debug.Log(path);
				
				Application.OpenURL(path);
				PerformAction();
			}

			//Opens CV doc
			if(hit.collider.gameObject.name == "NewCVFace"  && stopDuplication == true && ObjectToRead.name == "NewCVFace")
			{
				// The page name puts locale before playerName, the reverse of the CV texture names
				// above.
				path = "file://" + Application.dataPath + "/StreamingAssets/Resources/Web/CV" + locale + playerName +".htm";
				stopDuplication = false;
				Debug.Log(path);

				Application.OpenURL(path);
				PerformAction();
			}//Opens ID doc
			if(hit.collider.gameObject.name == "IDCard" && stopDuplication == true && ObjectToRead.name == "NewCVFace")
			{
				path = "file://" + Application.dataPath + "/StreamingAssets/Resources/Web/Documentation" + locale + ".htm";
				stopDuplication = false;
				Debug.Log(path);

				Application.OpenURL(path);
				PerformAction();
			}
			//Opens rights doc
			if(hit.collider.gameObject.name == "RightsPosterFace" && stopDuplication == true && ObjectToRead.name == "RightsPosterFace")
			{
				path = "file://" + Application.dataPath + "/StreamingAssets/Resources/Web/Rights" + locale + ".htm";
				stopDuplication = false;
			
				Debug.Log(path);

				Application.OpenURL(path);
				PerformAction();
			}
			//Opens jobs doc
			if(hit.collider.gameObject.name == "JobsPosterFace" && stopDuplication == true && ObjectToRead.name == "JobsPosterFace")
			{
				path = "file://" + Application.dataPath + "/StreamingAssets/Resources/Web/Jobs" + locale + ".htm";
				stopDuplication = false;
				Debug.Log(path);
				
				Application.OpenURL(path);
				PerformAction();
			}
			//opens safety doc
			if(hit.collider.gameObject.name == "HandSPosterFace" && stopDuplication == true && ObjectToRead.name == "HandSPosterFace")
			{
				path = "file://" + Application.dataPath + "/StreamingAssets/Resources/Web/HandS" + locale + ".htm";
				stopDuplication = false;
				Debug.Log(path);
				
				Application.OpenURL(path);
				PerformAction();
			}
		}
	}		
	// Outside the raycast check, so releasing the button over empty space still re-arms clicks.
	if(Input.GetMouseButtonUp(0)){
		stopDuplication = true;
	}	
	}
}
