using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class InventoryItem
{
    public string Name;
    public int Condition;
    /// <summary>
    /// Art, so it is kept out of the XML.
    /// </summary>
    [XmlIgnore]
    public Texture ItemTexture;
}
