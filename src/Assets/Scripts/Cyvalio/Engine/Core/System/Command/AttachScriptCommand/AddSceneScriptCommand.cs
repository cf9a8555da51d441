using System;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command.AttachScriptCommand
{
    /// <summary>
    /// Adds a component, whose type is named by a string, to the scene's game object.
    /// </summary>
    public class AddSceneScriptCommand : AbstractCommand
    {
        private Scene _target_scene;

        private string _script_name;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSceneScriptCommand"/> class.
        /// </summary>
        /// <param name="script_name">Script name.</param>
        /// <param name="scene">Scene.</param>
        public AddSceneScriptCommand(string script_name, Scene scene)
        {
            _target_scene = scene;
            _script_name = script_name;
            _requirement_param = script_name;
            _name = COMMAND.ADD_SCRIPT;
            _requirements = new List<COMMAND_REQUIREMENT>();
            _requirements.Add(COMMAND_REQUIREMENT.SCRIPT_NAME);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override bool execute()
        {
            if (!_executed)
            {
                // The name must resolve through Type.GetType; a type that cannot be found gives
                // null here, and the command ends without success as no retry can find it.
                Type my_type = Type.GetType(_script_name);
                if (my_type == null)
                {
                    _executed = true;
                    return true;
                }

                Component added_component = _target_scene.gameObject.AddComponent(my_type);
                // On a null result the command returns false and is requeued for another try.
                if (added_component != null)
                {
                    _success = true;
                    _executed = true;
                    return true;
                }
                else return false;
            }
            else return true;
        }

        public override List<COMMAND_REQUIREMENT> getRequirements()
        {
            // Returns a copy, so callers cannot change the command's own list.
            return new List<COMMAND_REQUIREMENT>(_requirements);
        }
    }

}
