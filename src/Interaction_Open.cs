/*
 * Marks the object as an Open interaction in Start and otherwise passes every call straight
 * through to the base Interaction behaviour.
 */
using UnityEngine;

public class Interaction_Open : Interaction 
{
	protected override void Start()
	{
		base.Start();
		Action = ActionType.Open;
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
		base.OnGUI();
	}

	protected override void CallAction()
	{
		base.CallAction();
	}
	
	protected override void PerformAction()
	{
		base.PerformAction();
	}
}
