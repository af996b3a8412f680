using System.Collections.Generic;

[System.Serializable]
public class Task
{
    public string Name;
    public string Description;
    public bool Completed;
    public List<SubTask> SubTasks = new List<SubTask>();
}
