using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HotScreenItem
{
    //Default Values
    public List<string> Name;
    public List<Texture> Image;
    public List<string> Description;
    public ShellPlayback.GameScreen Screen;

    //Some other properties
    public int Width = 128; //as if height and width are not square images get squished.
    public int Height = 128;
}

[System.Serializable]
public class HotScreen : MonoBehaviour 
{
    public List<HotScreenItem> ScreenItems = new List<HotScreenItem>();

    public HotScreen()
    {
        print("Creating default HotScreen");
    }
}
