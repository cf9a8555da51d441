/*
 * MARIA_SCENE is set to 4, so no member has value 2 or 3 and the rest run 5 to 8.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject
{
    public enum ITEM_SUB_CATEGORY
    {
        SUSPECT,
        WORDS_NOT_CLEAR,
        MARIA_SCENE = 4,
        DANTE_SCENE,
        ELISE_SCENE,
        HOSPITAL_SCENE,
        PRINCIPAL_SCENE
    }
}
