/*
 * Names the tasks and access level PerformAction applies; null or empty names and a level of 0 are
 * skipped.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class InteractionEffects {
	public string CompSubTask;
	public string CompTask;
	public string NewSubTask;
	public string NewTask;
	public int SetsAccessLevel;	
}
