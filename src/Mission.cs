using System.Collections.Generic;

/// <summary>
/// Root of the mission file: its tasks in order, each with its subtasks.
/// </summary>
[System.Serializable]
public class Mission
{
    public string Name;
    public string Description;
    public List<Task> Tasks = new List<Task>();
}
