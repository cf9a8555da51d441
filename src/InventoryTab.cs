/// <summary>
/// The tablet's three tabs, chosen per button through TabletButtons.tab.
/// </summary>
public enum InventoryTab
{
    ClueInventory,
    ForensicItems,
    LogBook
}
