/*
 * Seven item kinds; NORMAL_ITEM is zero, so unset fields read NORMAL_ITEM.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum ItemsCategory
    {
        NORMAL_ITEM,
        FORENSIC_ITEM,
        CLUE_ITEM,
        INTERACTIVE_ITEM,
        EXIT_ITEM,
        ENTRY_ITEM,
        LIGHT_ITEM
    }
}
