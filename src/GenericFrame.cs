/*
 * Holds a frame rectangle and centring helpers: each FrameCenter property returns a copy of Frame
 * moved to the middle of the current screen on one or both axes, leaving Frame itself unchanged,
 * while FramePosition records the intended placement.
 */
using UnityEngine;
using System;


[System.Serializable]
public class GenericFrame
{

    public Rect Frame = new Rect(0, 0, 600, 380);
    public bool DrawBoxSkin = true;
    public Anchor FramePosition;

    public Rect FrameCenterY
    {
        get
        {
            // Only y is recomputed, so x stays at Frame.x; a 600 by 380 frame on a 768-high screen
            // gets y 194.
            return new Rect() { x = Frame.x, y = (Screen.height - Frame.height) / 2, width = Frame.width, height = Frame.height };
        }
    }


    public Rect FrameCenterX
    {

        get
        {
            return new Rect() { x = (Screen.width - Frame.width) / 2, y = Frame.y, width = Frame.width, height = Frame.height };
        }

    }

    public Rect FrameCenterXY
    {

        get
        {
            return new Rect() { x = (Screen.width - Frame.width) / 2, y = (Screen.height - Frame.height) / 2, width = Frame.width, height = Frame.height };
        }
    }

    public enum Anchor
    {
        Absolute,
        CenterX,
        CenterY,
        CenterXY
    };
}
