[System.Serializable]
public class SubTask
{
    public string Name;
    public string Description;
    public bool Completed;
}
