using System.Collections.Generic;

/// <summary>
/// Root of a conversation file: its elements, and the start nodes that pick the first element by
/// the current task and subtask.
/// </summary>
[System.Serializable]
public class Conversation
{
    public string Name;
    public List<StartNode> StartNodes;
    public List<Element> Elements = new List<Element>();
}
