/*
 * Holds serializable settings for a bar with a left and a right button: the bar area, each
 * button's rectangle, title list, function name and target GameScreen, plus two positioning flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;


[System.Serializable]
public class BottomBar {

    /// <summary>
    /// Each Rect is x, y, width and height, so by default the bar is 520 by 50 and sits 30 down;
    /// both buttons default to 80 by 40 at an offset of 5, 5.
    /// </summary>
    public Rect Container = new Rect(0, 30, 520, 50);
    public Rect LButton = new Rect(5, 5, 80, 40);
    public List<string> LTitle;
    public string LFunction;
    /// <summary>
    /// Defaults to Null, the last GameScreen value; RButton and GoRight below mirror the left-hand
    /// pair.
    /// </summary>
    public ShellPlayback.GameScreen GoLeft = ShellPlayback.GameScreen.Null;

    public Rect RButton = new Rect(5, 5, 80, 40);
    public List<string> RTitle;
    public string RFunction;
    public ShellPlayback.GameScreen GoRight = ShellPlayback.GameScreen.Null;

    public Rect Content = new Rect(0, 5, 300, 40);

    public bool RelativeToFrameY = true;
    public bool CenterToFrameX = true;
}
