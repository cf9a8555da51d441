/*
 * A command for ENABLE_CONTROLLER that needs no parameter; its execute does no work and returns
 * true, so the queue removes it after one pass.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

public class EnableControllerCommand : AbstractCommand, ICommand
{
    public EnableControllerCommand()
    {
        _name = COMMAND.ENABLE_CONTROLLER;
        // The param is empty because there is no scene or script name to carry.
        _requirement_param = string.Empty;
    }

    public override bool execute()
    {
        return true;
    }

    public override List<COMMAND_REQUIREMENT> getRequirements()
    {
        return new List<COMMAND_REQUIREMENT>();
    }
}
