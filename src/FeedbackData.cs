/// <summary>
/// Serializable record of total and completed task and subtask counts.
/// </summary>
[System.Serializable]
public class FeedbackData
{
    public int TotalTasksCount;
    public int TotalSubTasksCount;
    public int CompletedTaskCount;
    public int CompletedSubTaskCount;
}
