/*
 * Holds the rectangle of an information box, 200 by 100 and centred on the screen size read when
 * the object is built.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;


[Serializable]
public class InformationGUI{

	public Rect Box = new Rect(Screen.width/2 - 100, Screen.height/2 - 50, 200, 100);
}
