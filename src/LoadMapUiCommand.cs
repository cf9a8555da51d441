/*
 * A LOAD_MAP command with no requirements; execute does no work and returns true, so the queue
 * removes it right away.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

public class LoadMapUiCommand : AbstractCommand, ICommand
{
    public LoadMapUiCommand()
    {
        _name = COMMAND.LOAD_MAP;
        _requirement_param = string.Empty;
    }

    public override bool execute()
    {
        return true;
    }

    public override List<COMMAND_REQUIREMENT> getRequirements()
    {
        // Each call builds a new empty list.
        return new List<COMMAND_REQUIREMENT>();
    }
}
