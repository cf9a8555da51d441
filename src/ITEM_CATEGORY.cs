/*
 * Item categories; ANY comes first, value zero, so it is the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject
{
    public enum ITEM_CATEGORY
    {
        ANY,
        CLUE,
        FORENSIC
    }
}
