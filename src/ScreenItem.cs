using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// <para>ScreenItem Class</para>	
/// <para>Stores Screen Items used linking between XML and class</para>
/// </summary>
[System.Serializable]
public class ScreenItem
{

    /// <summary>
    /// <para>Width property</para>
    /// <para>Default sets the width of the button to 128</para>
    /// </summary>
    public int Width = 128;
    /// <summary>
    /// Each list is indexed by language id, so list position 0 is the fallback used when a language
    /// entry is missing.
    /// </summary>
    public int Height = 128;
    public ShellPlayback.GameScreen Screen;
    public List<string> Name;
    public List<Texture> Image;
    public List<string> Description;
    /// <summary>
    /// Names a bespoke action to run on click; null means no action.
    /// </summary>
    public string Function;


}
