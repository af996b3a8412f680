/*
 * Loads a Mission from an XML file in a language folder under streaming assets and tracks the
 * working task and subtask. Other code marks tasks and subtasks complete by name. All name lookups
 * are linear scans that take the first match. When the language setting changes, the mission is
 * reloaded and completion flags are copied across by name. The component also toggles and draws,
 * with immediate-mode GUI, a one-line current-task label and a centred mission screen listing
 * every task and the subtasks of one of them. The static Instance is assigned in Awake, so the
 * last component to wake is the one other code reaches.
 */
using UnityEngine;
using System.Linq;

using NorsaNex.LoadSaveAndSerialise;

	public class TaskManager : MonoBehaviour {

	
	public	static TaskManager Instance;

	public Mission WorkingMission;
	
	public Task WorkingTask;
	public SubTask WorkingSubTask;

	/// <summary>
	/// Cached language index. Update compares it with the live setting to detect a change, and
	/// OnGUI uses value 2 to choose a taller label and fixed label text.
	/// </summary>
	int setLanguage;

	/// <summary>
	/// File name only. It is joined under streamingAssetsPath/&lt;language label&gt;/ when loading.
	/// </summary>
	public string FilePath = "Conversation_T.xml";

	public string CurrentTask;
	public string CurrentSubTask;

	public Rect ActionBox = new Rect(110, 10, 100, 30);


	public bool DisplayHelpText;
	
	public string StartTask;
	public string StartSubTask;

	public bool DisplayCurrentTask;

	bool showAction;

	public bool ShowAction 
	{
		get {
			return showAction;
		}
		set {
			showAction = value;
		}
	} 

	
	public Rect AlertBox = new Rect(0, 0, 400, 100);

	public MissionGUI MissionGUI;
	
	/// <summary>
	/// Indices used by the mission screen. They are set each time the screen is opened with the
	/// Show Mission button.
	/// </summary>
	public int DisplayTask;
	public int DisplaySubTask;
	Vector2 subTaskScroll;

	public Activity PerformingActivity;


		void Awake() 
		{
			Instance = this;
		}


		void Start() {

		setLanguage = GameSettings.Instance.CurrentLanguage;
		
		LoadAndPopulateMissionData();

		
		// An unknown StartTask name makes GetTaskID return -1, and indexing with -1 throws, so the
		// catch falls back to the first task.
		try {
		
			if (StartTask != null) {
				WorkingTask = WorkingMission.Tasks[GetTaskID(StartTask)];
			} else {
				WorkingTask = WorkingMission.Tasks[0];
			}
			
		} catch {
		
		WorkingTask = WorkingMission.Tasks[0];
		}
		
		try {
			// The start subtask is looked up only inside the task just chosen, with the same
			// fallback to index 0.
			if (StartSubTask != null) {
				WorkingSubTask = WorkingTask.SubTasks[getSubTaskID(WorkingTask.Name, StartSubTask)];
			} else {
				WorkingSubTask = WorkingTask.SubTasks[0];
			}

			
		} catch {
		
		WorkingSubTask = WorkingTask.SubTasks[0];
		}
		
	
		
	}
	
	void Update()
	{  
		// Runs once per language change, because setLanguage is updated before reloading.
		if (setLanguage != GameSettings.Instance.CurrentLanguage) {
			setLanguage = GameSettings.Instance.CurrentLanguage;
			Mission previous = WorkingMission;
			LoadAndPopulateMissionData();
			// The reloaded mission keeps the progress made so far, and the working task and subtask
			// move to the same-named ones of it.
			foreach (Task task in previous.Tasks) {
				// Progress is matched by name, so every task and subtask name of the old mission
				// must also exist in the reloaded file.
				WorkingMission.Tasks[GetTaskID(task.Name)].Completed = task.Completed;
				foreach (SubTask subTask in task.SubTasks)
					WorkingMission.Tasks[GetTaskID(task.Name)].SubTasks[getSubTaskID(task.Name, subTask.Name)].Completed = subTask.Completed;
			}
			WorkingTask = WorkingMission.Tasks[GetTaskID(WorkingTask.Name)];
			WorkingSubTask = WorkingTask.SubTasks[getSubTaskID(WorkingTask.Name, WorkingSubTask.Name)];
		}
	
		if (WorkingTask != null)
			if (CurrentTask != WorkingTask.Name) {
			CurrentTask = WorkingTask.Name;
		}
			
		if (WorkingSubTask != null)
			if (CurrentSubTask != WorkingSubTask.Name) {
			CurrentSubTask = WorkingSubTask.Name;
		}
	 
		
		
		// Opening the mission screen shows the working task and points at its first incomplete
		// subtask. For example, subtasks completed [true, true, false] give DisplaySubTask 2. If
		// all are complete it stays 0.
		if (Input.GetButtonDown("Show Mission") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay) {
			DisplayTask = GetTaskID(WorkingTask.Name);
			DisplaySubTask = 0;

            //Get free sub task
            for (int i = 0; i < WorkingTask.SubTasks.Count; i++)
            {
                if (!WorkingTask.SubTasks[i].Completed)
                {
                    DisplaySubTask = i;
                    break;
                }
            }
            GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.Mission;
		}
		else if (Input.GetButtonDown("Show Mission") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Mission)
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
			
		
		if (Input.GetButtonDown("Pause") && GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Mission)
			GameManager.Instance.ShellPlayback.CurrentGameScreen = ShellPlayback.GameScreen.GamePlay;
	

		}
		
		
		void OnGUI() {
		
	 if (GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay && DisplayCurrentTask) {
		
		int offset = 20;
		
		int left = 10;
		int top = 10;
		int height;
		
		if (setLanguage == 2) {
			height = 60; 
		} else {
			height = 30;
		}
		
		// The box ends 20 pixels short of ActionBox's left edge. For example, a 1920-wide screen
		// with ActionBox.xMin 110 gives a width of 1920 - 130 = 1790.
		Rect taskBox = new Rect(left, top, Screen.width - (ActionBox.xMin + offset), height);
		
		GUILayout.BeginArea(taskBox, GUI.skin.box);
		
		
		int currentTask = GetTaskID(WorkingTask.Name);
		
		string germanString = string.Empty;
		
		// For language 2, the label text is picked from a fixed set keyed by the working task's
		// name. Any other name leaves the label empty.
		if (setLanguage == 2) {
			
		
		switch (WorkingTask.Name) {
		case  "View the posters" : germanString = "Sehen Sie sich die Poster an." ; break;
		case  "View the objects on the table in the interview room": germanString = "Betreten Sie das Zimmer und sehen Sie sich die Gegenstände an, die auf dem Tisch liegen."; break;
		case  "Go and speak to the interviewers": germanString = "Sprechen Sie Ihre Gesprächspartner, die Vertreter der Firma, bei der Sie sich um einen Job bewerben, an."; break;	
		
		}
		
		GUILayout.Label(germanString);
		
		} else {
			GUILayout.Label(WorkingTask.Name);
		}
		GUILayout.EndArea();
		}

	 // The mission screen lists the tasks, then the subtasks of the task shown, each with its state.
	 if (GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Mission) {

		// The frame is centred on screen. For example, a 1280-wide screen and FrameWidth 600 put
		// its left edge at 340.
		GUILayout.BeginArea(new Rect((Screen.width - MissionGUI.FrameWidth) / 2, (Screen.height - MissionGUI.FrameHeight) / 2, MissionGUI.FrameWidth, MissionGUI.FrameHeight), WorkingMission.Name, GUI.skin.box);
		GUILayout.Space(MissionGUI.OffsetY);
		GUILayout.BeginHorizontal();

		GUILayout.BeginVertical(GUILayout.Width(MissionGUI.LeftBoxWidth));
		foreach (Task task in WorkingMission.Tasks) {
			GUILayout.BeginHorizontal();
			GUILayout.Label(task.Completed ? MissionGUI.CompletedTask : MissionGUI.WorkingTask);
			GUILayout.Label(task.Name);
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical(GUILayout.Width(MissionGUI.RightBoxWidth));
		Task shownTask = WorkingMission.Tasks[DisplayTask];
		GUILayout.Label(shownTask.Description);
		subTaskScroll = GUILayout.BeginScrollView(subTaskScroll, false, true);
		for (int i = 0; i < shownTask.SubTasks.Count; i++) {
			GUILayout.BeginHorizontal();
			GUILayout.Label(shownTask.SubTasks[i].Completed ? MissionGUI.CompletedTask : MissionGUI.WorkingTask);
			// Prefixes the subtask chosen when the screen was opened with "> ".
			GUILayout.Label((i == DisplaySubTask ? "> " : "") + shownTask.SubTasks[i].Name);
			GUILayout.EndHorizontal();
		}
		GUILayout.EndScrollView();
		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	 }
		
	}
	
	
	/// <summary>
	/// The language label comes from InterfaceStrings.LanguageList, indexed by the current
	/// language. If the load throws, the error is printed and WorkingMission keeps its previous
	/// value.
	/// </summary>
	private void LoadAndPopulateMissionData() {

		string currentLanguageLabel = InterfaceStrings.Instance.LanguageList[GameSettings.Instance.CurrentLanguage];

		if (FilePath == null || currentLanguageLabel == null) return;

		try {
			string langPath = Application.streamingAssetsPath + "/" + currentLanguageLabel + "/" + FilePath;
			WorkingMission = LoadSaveSerialiseXml.LoadFileViaPath<Mission>(langPath);
			
		} catch (System.Exception e) {
			print("Mission load error: " + e.Message.ToString());
		}
	}

	
	/// <summary>
	/// Only sets the flag. Unlike CheckIfTaskComplete, it never moves WorkingTask on.
	/// </summary>
	public void CompleteMissionTaskStatus(string task, bool status) {
		
		WorkingMission.Tasks[GetTaskID(task)].Completed = status;

		print("Task complete for: "+ task + " set to: " + status);
	}
	
	
	public void CompleteMissionSubTaskStatus(string subTask, bool status) {
		
	// Searches every task for the first subtask with this name. The pair comes back either fully
	// found or as {-1, -1}, so checking both for -1 covers the not-found case.
	int[] ids = getSubTaskID(subTask);
		
		int taskID = ids[0];
		int subTaskID = ids[1];
		
		if (taskID == -1 && subTaskID == -1) {
			print("One of the ID's is void: " + taskID + "," + subTaskID );
			return;
		}
		
		WorkingMission.Tasks[taskID].SubTasks[subTaskID].Completed = status;

		print("SubTask: "+ subTask + " complete for: " + taskID + " set to: " + status);

		
		// This call may mark the task complete and advance the working task.
		CheckIfTaskComplete(taskID);
		
	}
	
	/// <summary>
	/// When every subtask of the task is complete, this marks the task done through
	/// CompleteMissionTaskStatus. That leaves WorkingTask where it was, unlike the single-name
	/// overload.
	/// </summary>
	public void CompleteMissionSubTaskStatus(string task, string subTask, bool status) {
		
		int id = GetTaskID(task);
		int subTaskID = getSubTaskID(task, subTask);
		
		print("Located task and sub id");
		
		if (id == -1 || subTaskID == -1 ) {
			print("One of the ID's is void?");
			return;
		} 
			
		WorkingMission.Tasks[id].SubTasks[subTaskID].Completed = status;

		print("SubTask: "+ subTask + " complete for: " + task + " set to: " + status);
		
		int completeSubTaskCount = 0;

		for (int j = 0; j < WorkingMission.Tasks[GetTaskID(task)].SubTasks.Count; j++)
			{
				
				SubTask curSubTask = WorkingMission.Tasks[GetTaskID(task)].SubTasks[j];
	
				if (curSubTask.Completed) completeSubTaskCount++;
		
			 }
			 
		if (completeSubTaskCount == WorkingMission.Tasks[GetTaskID(task)].SubTasks.Count) {
		
		print("The Task: " + WorkingMission.Tasks[GetTaskID(task)].Name + " is completed!");	
	    
		CompleteMissionTaskStatus(task, true);
		}
		
		
		
				
	}

	/// <summary>
	/// A task whose subtasks are all complete is marked complete, and WorkingTask moves to the next
	/// task in list order. A task with zero subtasks counts as complete (0 == 0). The last task has
	/// no successor, so WorkingTask stays put.
	/// </summary>
	public void CheckIfTaskComplete(int taskID) {

		int overallSubTaskCount = WorkingMission.Tasks[taskID].SubTasks.Count;
		int completeSubTaskCount = 0;
		
		foreach (SubTask currentSubTask in WorkingMission.Tasks[taskID].SubTasks) {
				if (currentSubTask.Completed) {
					completeSubTaskCount ++;
				}
			}
		
		if (completeSubTaskCount == overallSubTaskCount) {
			WorkingMission.Tasks[taskID].Completed = true;
			if (taskID + 1 < WorkingMission.Tasks.Count)
				SetCurrentMissionTask(WorkingMission.Tasks[taskID+1].Name);
			}
	}
	

	/// <summary>
	/// An unknown name gives index -1, and the list access fails.
	/// </summary>
	public void SetCurrentMissionTask(string task) {
		WorkingTask = WorkingMission.Tasks[GetTaskID(task)];
		
		print("WorkingTask set to: " + task);
	}
	
	public void SetCurrentMissionSubTask(string task, string subTask) {
	
		// Switching the task first makes the subtask lookup below run inside that task.
		SetCurrentMissionTask(task);
		WorkingSubTask = WorkingTask.SubTasks[getSubTaskID(task, subTask)];
		
		print("WorkingSubTask set to: " + subTask);
		
	}
	
	public void SetCurrentMissionSubTask(string subTask) {
		int[] ids = getSubTaskID(subTask);

		SetCurrentMissionTask(WorkingMission.Tasks[ids[0]].Name);		
		WorkingSubTask = WorkingTask.SubTasks[getSubTaskID(WorkingMission.Tasks[ids[0]].Name, subTask)];
		
		print("WorkingSubTask set to: " + subTask);
		
	}

	
	/// <summary>
	/// Returns the index of the first task with this exact name, or -1 if none matches.
	/// </summary>
	public int GetTaskID(string task) {
		int taskID = -1;
		
		for (int i=0; i < WorkingMission.Tasks.Count; i++) {
			if (WorkingMission.Tasks[i].Name == task) {
				taskID = i;
				
				
				return taskID;
			}
		}
		
		
		return taskID;
	}
	
	public int getSubTaskID(string task, string subTask) {
		
		int subTaskID = -1;
		
		
		int taskID = GetTaskID(task);

		// The taskID check in the loop condition keeps the list from being indexed with -1 when
		// the task is unknown, so the result is then -1.
		for (int i=0; taskID != -1 && i < WorkingMission.Tasks[taskID].SubTasks.Count; i++) {
			if (WorkingMission.Tasks[taskID].SubTasks[i].Name == subTask) {
				subTaskID = i;
				break;
			}
		}

		
		return subTaskID;
	}
	
	/// <summary>
	/// Returns {taskIndex, subTaskIndex} for the first subtask with this name, searching tasks in
	/// order, or {-1, -1} when none matches.
	/// </summary>
	public int[] getSubTaskID(string subTask) {
		int taskID = -1;
		int subTaskID = -1;
		
		for (int i=0; i < WorkingMission.Tasks.Count; i++) {
			for (int n=0; n < WorkingMission.Tasks[i].SubTasks.Count; n++) {
				if (WorkingMission.Tasks[i].SubTasks[n].Name == subTask) {
				
					taskID = i;
					subTaskID = n;
					
					return new int[] {taskID,subTaskID};
				}	
			}	
		}
		
		
		return new int[] {taskID,subTaskID};
		
	}

	
	public int GetTotalTaskCount() {
		
		return WorkingMission.Tasks.Count;
	}
	
	/// <summary>
	/// Counts subtasks across all tasks, skipping null lists.
	/// </summary>
	public int GetTotalSubTaskCount() {
		
		int subTaskCount = 0;
		
		if (WorkingMission.Tasks != null)
		foreach (Task currentTask in WorkingMission.Tasks) {
			
			if (currentTask.SubTasks != null)
			foreach (SubTask subTask in currentTask.SubTasks) {
				subTaskCount ++;
        }
			
		}
		
		return subTaskCount;
	}
	
	public int GetCompletedSubTaskCount() {
		
		int completedSubTaskCount = 0;
		
		if (WorkingMission.Tasks != null)
		foreach (Task currentTask in WorkingMission.Tasks) {
            if (currentTask.SubTasks != null)
			foreach (SubTask currentSubTask in currentTask.SubTasks) {
			if (currentSubTask.Completed) {
				completedSubTaskCount ++;
			}
		}
			
		}	
		
		
		return completedSubTaskCount;
	}
	
	public int GetCompletedTaskCount() {
		int complentedTaskCount = 0;

		if (WorkingMission.Tasks != null)
		foreach (Task currentTask in WorkingMission.Tasks) {		
			if (currentTask.Completed) {
				complentedTaskCount++;
			}
		}
		return complentedTaskCount;
	}
}

/// <summary>
/// Layout sizes and row icons for the mission screen, serialized so they can be edited in the
/// inspector.
/// </summary>
[System.Serializable]
public class MissionGUI {
	
	public GUISkin GuiSkin;
	public int FrameWidth = 600;
	public int FrameHeight = 380;
	
	public int LeftBoxWidth = 200;
	public int RightBoxWidth = 350;
	public int OffsetY = 30;
	
	/// <summary>
	/// Each task and subtask row shows one of these two textures, depending on its Completed flag.
	/// </summary>
	public Texture CompletedTask;
	public Texture WorkingTask;
	
}
