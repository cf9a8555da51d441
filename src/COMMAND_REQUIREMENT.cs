/*
 * Requirement kinds for commands; NONE is zero, so unset fields read NONE.
 */
namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command
{
    public enum COMMAND_REQUIREMENT
    {
        NONE,
        SCENE_NAME,
        SCRIPT_NAME,
        SPRITE_NAME
    }
}
