using UnityEngine;

/// <summary>
/// Serializable so Unity shows these layout values in the inspector and saves them with the owning
/// object.
/// </summary>
[System.Serializable]
public class ConvoGUI{
	public GUISkin GameShellSkin;
	/// <summary>
	/// When false, GameShellSkin is ignored by this class's own fields.
	/// </summary>
	public bool UseBespokeSkin;
	public int  TopBoxWidth = 480;
	public int  TopBoxHeight= 60;
	public int AnswerBoxHeight=60;
	public int AnswerBoxWidth=480;
	public int AnswerTxtHeight = 40;
	public int AnswerTxtWidth = 395;
	public int AnswerScrollHeight = 32; // spin around size
	public int AnswerButtonPadding = 10; // above and below the convo/choice buttons
	public int SelectButtonHeight = 20; // the choose button
	public int ScrollPadding=80; // space between top and convo, not important
}
