using System.Collections.Generic;

/// <summary>
/// One line of a conversation: who says it, the answers when it is a question, where it leads, and
/// what leaving it changes.
/// </summary>
[System.Serializable]
public class Element
{
    public string Name;
    public string Character;
    public string ElementText;
    public bool IsQuestion;
    public bool IsScore;
    public bool IsEnd;
    public bool IsSwap;
    public bool IsConvoSwap;
    public string GoToName;
    public string QuizID;
    public List<Answer> Answers = new List<Answer>();
    public MissionEffect MissionEffect = new MissionEffect();
    public ConvoSwap ConvoSwap;
    public ItemSwap ItemSwap;
}

[System.Serializable]
public class MissionEffect
{
    public string NewTask;
    public string NewSubTask;
    public bool CompletesSubTask;
    public string SubTaskName;
}

/// <summary>
/// The conversation file to load in place of the current one.
/// </summary>
[System.Serializable]
public class ConvoSwap
{
    public string File;
}

/// <summary>
/// Moves the item Name from the inventory of the object From to that of the object To.
/// </summary>
[System.Serializable]
public class ItemSwap
{
    public string Name;
    public string From;
    public string To;
}
