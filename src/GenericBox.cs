/*
 * Describes a box of fixed size that can be placed on screen by an anchor. Each FrameCenter
 * property builds a new Rect from Box on every read, centring it on the current screen along one
 * or both axes while keeping its size. FramePosition records which placement is wanted, and Frame
 * is a separate rectangle.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GenericBox
{

    public Rect Frame;

    public Rect Box = new Rect(0, 0, 200, 245);


    public bool DrawBoxSkin = true;

    public int BigButtonHeight = 40;
    public int SmallButtonHeight = 40;

    public Rect FrameCenterY
    {
        get
        {
            return new Rect() { x = Box.x, y = (Screen.height - Box.height) / 2, width = Box.width, height = Box.height };
        }
    }


    public Rect FrameCenterX
    {

        get
        {
            return new Rect() { x = (Screen.width - Box.width) / 2, y = Box.y, width = Box.width, height = Box.height };
        }

    }

    public Rect FrameCenterXY
    {

        get
        {
            // Example: with a 1024 by 768 screen and the default 200 by 245 box, x is 412 and y is
            // 261.5, since the int screen size minus a float height gives float division.
            return new Rect() { x = (Screen.width - Box.width) / 2, y = (Screen.height - Box.height) / 2, width = Box.width, height = Box.height };
        }
    }

    public Anchor FramePosition;

    public enum Anchor
    {
        Absolute,
        CenterX,
        CenterY,
        CenterXY
    };
}
