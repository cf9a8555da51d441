/*
 * A no-op command with no requirements, which CommandFactory returns for EMPTY and for unmatched
 * types.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command
{
    public class EmptyCommand : AbstractCommand, ICommand
    {
        public EmptyCommand()
        {
            _name = COMMAND.EMPTY;
            _requirement_param = string.Empty;
        }

        /// <summary>
        /// Returns true so the queue drops it at once, though success stays false.
        /// </summary>
        public override bool execute()
        {
            return true;
        }

        public override List<COMMAND_REQUIREMENT> getRequirements() 
        {
            return new List<COMMAND_REQUIREMENT>();
        }
    }
}
