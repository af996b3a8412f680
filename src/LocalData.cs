/*
 * Holds serializable per-machine settings with defaults: a first-run flag, language index, server
 * broadcast, connection type, client connection, camera mode, interaction highlighting and turn
 * stepping; nothing here validates them.
 */
using UnityEngine;
using System.Xml.Serialization;

//=======================================================
//===================LOCAL DATA==========================
//=======================================================


[System.Serializable]
public class LocalData {

    //Game Settings & Use Properties
    public bool FirstRunCheck = true;
    public int CurrentLanguage = 0;
    public bool BroardcastServer = true;
    public int ConnectionType = 0;
    public int CurrentClientConnection = 0;
    public int CameraMode = 1;
    public bool HighlightInteractions = true;
    public bool EnableTurnStep = false;

}
