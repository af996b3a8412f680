using UnityEngine;
using System;
using System.Xml.Serialization;

//=======================================================
//===================SHELL INTERFACE=====================
//=======================================================

[System.Serializable]
public class ShellInterface
{

    //Bottom Bar Properties
    public int helpButtonWidth = 50;

    //Shell Interface Stylesheets
    public GUISkin GameShellSkin;

    //Generic GUI Components - XML Shaping Properties
    public OptionsGUI OptionsGUI;

    //Level Texture Assets
    public Texture[] LevelTextures;
}
