/*
 * A command for LOAD_MAIN_MENU that needs no parameter and whose execute returns true without
 * doing any work, so the queue drops it after one pass.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

public class LoadMainMenuUiCommand:AbstractCommand, ICommand
{
    public LoadMainMenuUiCommand()
    {
        _name = COMMAND.LOAD_MAIN_MENU;
        _requirement_param = string.Empty;
    }

    public override bool execute()
    {
        return true;
    }

    public override List<COMMAND_REQUIREMENT> getRequirements()
    {
        // Each call returns a new empty list.
        return new List<COMMAND_REQUIREMENT>();
    }
}
