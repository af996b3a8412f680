/// <summary>
/// A serializable answer: its id, text, integer weighting and go-to name.
/// </summary>
[System.Serializable]
public class Answer
{
    public string AnswerId;
    public string AnswerText;
    public int AnswerWeighting;
    public string GoToName;
}
