using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pickup that adds one inventory item per use and then deactivates this object so it cannot be
/// taken twice.
/// </summary>
public class Interaction_Pickup : Interaction 
{

	/// <summary>
	/// These lists are indexed by LanguageId, so each needs an entry for every language id in use.
	/// </summary>
	public List<Texture> InventoryTexture;
	public List<string> ItemName;
	public List<string> ItemDescription;

	protected override void Start()
	{
		base.Start();
		Action = ActionType.Pickup;
	}

	protected override void Update () 
	{
		base.Update();
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
	}

	protected override void OnGUI()
	{
		base.OnGUI();
	}

	protected override void CallAction()
	{
		base.CallAction();
	}

	protected override void PerformAction()
	{
		base.PerformAction();
		InventoryItem item = new InventoryItem();

		item.Name = ItemName[LanguageId];
		item.ItemTexture = InventoryTexture[LanguageId];
		// Every picked-up item starts with a fixed condition of 10.
		item.Condition = 10;

		InventoryManager.Instance.PlayerInventory.Items.Add(item);
		// Deactivated after the item is added, so this object stops receiving updates and GUI
		// calls. It is never left, so it gives up the active-interaction slot itself.
		if (GameManager.Instance.CurrentActiveInteraction == this)
			GameManager.Instance.CurrentActiveInteraction = null;
		gameObject.SetActive(false);
	}

	protected override void GameSettings_LanguageChangedEvent(string language, int id)
	{
		base.GameSettings_LanguageChangedEvent(language,id);
	}
}
