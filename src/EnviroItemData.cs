/// <summary>
/// Root of a language's ItemData.xml.
/// </summary>
[System.Serializable]
public class EnviroItemData
{
}
