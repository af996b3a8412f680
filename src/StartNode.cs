[System.Serializable]
public class StartNode
{
    public string Name;
    public string TaskName;
    public string SubTaskName;
    public string StartElement;
}
