/*
 * Player inventory events: an item added to or removed from the inventory.
 */
namespace Assets.Scripts.Com.Game.Manager
{
    public enum PLAYER_EVENT
    {
        ITEM_ADDED_TO_INVENTORY,
        ITEM_REMOVED_FROM_INVENTORY
    }
}
