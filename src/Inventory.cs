using System.Collections.Generic;

/// <summary>
/// A list of items with a capacity; Items is never null.
/// </summary>
[System.Serializable]
public class Inventory
{
    public List<InventoryItem> Items = new List<InventoryItem>();
    public int MaxNumberOfItems;
    public int WeightLimit;
}
