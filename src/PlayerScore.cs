using UnityEngine;

public class PlayerScore : MonoBehaviour
{
    public Texture2D bgImage, fgImage;
    public float scoreBarLength;
    public int maxScore = 100;
    public int curScore = 100;

    void Start()
    {
        scoreBarLength = Screen.width/2;
        bgImage = Resources.Load("bgImage", typeof(Texture2D)) as Texture2D;
        fgImage = Resources.Load("fgImage", typeof(Texture2D)) as Texture2D;
    }

    void Update()
    {
        // Calling this with 0 each frame re-clamps the score and recomputes the bar length every
        // frame.
        AdjustCurrentScore(0);
    }

    void OnGUI()
    {
        //Create one Group to contain both images
        //Adjust the first 2 coordinates to place it somewhere else on-screen
        GUI.BeginGroup(new Rect(0, 0, scoreBarLength, 32));

        //Draw the background image
        GUI.Box(new Rect(0, 0, scoreBarLength, 32), bgImage);

        //Create another group element here which is clipped
        //because we are putting an image inside it that is larger
        //than the Group we are creating
        GUI.BeginGroup(new Rect(0, 0, (float)curScore / maxScore * scoreBarLength, 32));

        //Draw the foreground image
        GUI.Box(new Rect(0, 0, scoreBarLength, 32), fgImage);

        //End both Groups
        GUI.EndGroup();
        GUI.EndGroup();
    }

    public void AdjustCurrentScore(int adj)
    {
        curScore += adj;

        if (curScore < 0)
            curScore = 0;

        if (curScore > maxScore)
            curScore = maxScore;

        // maxScore is kept at 1 or more so the division below never divides by zero.
        if (maxScore < 1)
            maxScore = 1;

        // For example, a screen 800 wide with curScore 50 and maxScore 100 gives 400 times 0.5,
        // which is 200.
        scoreBarLength = Screen.width/2*((float) curScore/maxScore);
            
    }
}
