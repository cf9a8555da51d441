/*
 * Ten command kinds; EMPTY is zero, so unset fields read EMPTY.
 */
namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command
{
    public enum COMMAND
    {
        EMPTY,
        RENDER_SCENE,
        LOAD_MAP,
        LOAD_MAIN_MENU,
        ENABLE_CONTROLLER,
        DELETE_SCENE,
        LOAD_SCENE,
        ADD_SCRIPT,
        SPRITE_VISIBLE,
        SPRITE_INVISIBLE
    }
}
