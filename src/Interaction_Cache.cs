/*
 * An Interaction whose label reads Cache: Start sets Action after the base setup, and every other
 * override only forwards to the base method, so its behaviour otherwise matches Interaction.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class Interaction_Cache : Interaction
{

    protected override void Start()
    {
        base.Start();
        Action = ActionType.Cache;
    }

    protected override void Update()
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
