/// <summary>
/// Inventory - Enhance & Sell Mode Flag
/// </summary>
public enum InventoryMode
{
	INVENTORY_MODE
}
