/*
 * A command whose execute call returns a bool result.
 */
namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command
{
    public interface ICommand
    {
        bool execute();
    }
}
