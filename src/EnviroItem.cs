[System.Serializable]
public class EnviroItem
{
}
