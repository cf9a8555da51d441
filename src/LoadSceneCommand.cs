using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

/// <summary>
/// Stores the scene name, but execute always returns true at once.
/// </summary>
public class LoadSceneCommand:AbstractCommand, ICommand
{
    private string _scene_name;

    /// <summary>
    /// Initializes a new instance of the <see cref="LoadSceneCommand"/> class.
    /// </summary>
    /// <param name="scene_instance_name">Scene instance_name.</param>
    public LoadSceneCommand(string scene_instance_name) {
        _scene_name = scene_instance_name;
        _requirement_param = scene_instance_name;
        _name = COMMAND.LOAD_SCENE;
        _requirements = new List<COMMAND_REQUIREMENT>();
        _requirements.Add(COMMAND_REQUIREMENT.SCENE_NAME);
    }
    
    /// <summary>
    /// Executes the command.
    /// </summary>
    public override bool execute() {
        return true;
    }

    public override List<COMMAND_REQUIREMENT> getRequirements()
    {
        return new List<COMMAND_REQUIREMENT>(_requirements);
    }
}
