/*
 * Raises static enter and exit events carrying a zone name and texture ID whenever any collider
 * enters or leaves, and handles enter events that carry its own zone name. On such an enter, if a
 * required item is missing from the player inventory and nothing is being talked, it starts the
 * next alert conversation in sequence. It then applies the first task update whose current task
 * and subtask match the task manager's.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneTrigger : MonoBehaviour {

	public string ZoneName;
	public int TextureID = -1;
	public string[] RequiredItemsList;
	public TriggerScript AlertTrigger;

	/// <summary>
	/// Entries are usually "name,id" pairs naming an object with a TriggerScript and the element to
	/// start from.
	/// </summary>
	public List<string> AlertConvoStarts; //New Conversation Trigger
	/// <summary>
	/// Indexes the next alert; it advances once per alert, so each entry is used at most once.
	/// </summary>
	public int AlertConvoID;

	public Activity MyInteraction;
	public List<ZoneTaskUpdate> ZoneTaskUpdates;

	public delegate void ZoneSwapEnterHandler(string zone, int id);
	public delegate void ZoneSwapExitHandler(string zone, int id);

	public static event ZoneSwapEnterHandler ZoneEnterEvent;
	public static event ZoneSwapExitHandler ZoneExitEvent;

	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		// The events are static, so every ZoneTrigger receives every zone's enter; the ZoneName
		// check below filters them. OnDestroy leaves them.
		ZoneEnterEvent += ZoneTrigger_ZoneEnterEvent;
		ZoneExitEvent += ZoneTrigger_ZoneExitEvent;
	}

	void OnDestroy() {
		ZoneEnterEvent -= ZoneTrigger_ZoneEnterEvent;
		ZoneExitEvent -= ZoneTrigger_ZoneExitEvent;
	}

	// Update is called once per frame
	void Update () {
	}

	void OnGUI() {
	}

	void OnTriggerEnter(Collider other) {
		if (ZoneEnterEvent != null) {
			ZoneEnterEvent(ZoneName, TextureID);
		}
	}

	void OnTriggerStay(Collider other) {
	}

	void OnTriggerExit(Collider other) {
		if (ZoneExitEvent != null) {
			ZoneExitEvent(ZoneName, TextureID);
		}
	}

	void ZoneTrigger_ZoneEnterEvent(string zone, int id) {
		// Zones sharing a name react to each other's enters.
		if (zone != ZoneName) {
			return;
		}

		//CHECK NEW ENABLED - DISABLED FIELD.
			if (RequiredItemsList != null && RequiredItemsList.Length >= 1) {
				// Counts each required name once, so duplicate items in the inventory cannot make
				// up for a missing one.
				int checkTotal = 0;
				// With no inventory, checkTotal stays 0, so any requirement counts as missing; for
				// example, three required with two found gives 2 against 3 and polls an alert.
				if (InventoryManager.Instance.PlayerInventory != null) {
					foreach (string s in RequiredItemsList) {
						foreach (InventoryItem i in InventoryManager.Instance.PlayerInventory.Items) {
							if (i.Name == s) {
								checkTotal++;
								break;
							}
						}
					}
				}
					//Don't FORCE ALERT CONVERSATION - but start if convoManager isn't talking.
						if (RequiredItemsList.Length != checkTotal && !ConvoManager.Instance.Talking) {
								PollAndCallConversationAlert();
						}
			}

				//TASK UPDATES
				if (ZoneTaskUpdates != null) {
					// The break means that only the first matching entry is applied.
					foreach (ZoneTaskUpdate s in ZoneTaskUpdates) {
						if (s.CurrentTask == TaskManager.Instance.CurrentTask && s.CurrentSubTask == TaskManager.Instance.CurrentSubTask) {
							if (s.CompletesTask != null && s.CompletesTask != string.Empty) {
								TaskManager.Instance.CompleteMissionTaskStatus (s.CompletesTask, true);
							}
							if (s.CompletesSubTask != null && s.CompletesSubTask != string.Empty) {
								TaskManager.Instance.CompleteMissionSubTaskStatus (s.CompletesSubTask, true);
							}
							if (s.UpdatesTask != null && s.UpdatesTask != string.Empty && s.UpdatesTask != s.CurrentTask) {
								TaskManager.Instance.SetCurrentMissionTask (s.UpdatesTask);
							}
							if (s.UpdatesSubTask != null && s.UpdatesSubTask != string.Empty && s.UpdatesSubTask != s.CurrentSubTask) {
								TaskManager.Instance.SetCurrentMissionSubTask (s.UpdatesTask, s.UpdatesSubTask);
							}

							break;
						}
					}
				}
	}

	void ZoneTrigger_ZoneExitEvent(string zone, int id) {
	}

	void PollAndCallConversationAlert() {
		if (AlertConvoStarts != null && AlertConvoID < AlertConvoStarts.Count) {
			print ("Calling Alert: " + AlertConvoStarts[AlertConvoID]);
			//Detect a Collection
				if(AlertConvoStarts[AlertConvoID].Contains(",")) {
					string[] args = AlertConvoStarts[AlertConvoID].Split(',');
						string name = args[0];
						string id = args[1];
				
				
					bool distributed = false;
					// A missing object or a missing TriggerScript throws here and is logged, and
					// distributed then stays false.
					try {
						GameObject obj = GameObject.Find(name);
						if(obj.GetComponent<TriggerScript>() != null) {
							obj.GetComponent<TriggerScript>().CallConversation(id);
						} else {
							obj.transform.root.GetComponent<TriggerScript>().CallConversation(id);
						}
						distributed = true;
					} catch (System.Exception ex) {
						print ("Failed to start Alert Conversation: " + ex.Message.ToString());
					}

				//Set this incident to be handled and completed by Mission Manager
					if(distributed && TaskManager.Instance.PerformingActivity != null) {
						TaskManager.Instance.PerformingActivity.Activated = false;
					}
				}

			AlertConvoID++;
		}
	}
}

[System.Serializable]
public class SubTaskUpdates {
	public string Current;
	public string New;
}

/// <summary>
/// A rule keyed on the current task and subtask; its null or empty action fields are skipped.
/// </summary>
[System.Serializable]
public class ZoneTaskUpdate {
	public string CurrentTask;
	public string CurrentSubTask;
	public string CompletesTask;
	public string CompletesSubTask;
	public string UpdatesTask;
	public string UpdatesSubTask;
}
