/*
 * Two inventory event kinds; STATE_CHANGED is zero, the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject
{
    public enum INVENTORY_EVENT
    {
        STATE_CHANGED,
        ITEM_EMPTY
    }
}
