/*
 * Asks the scene manager to render a scene by instance name, and keeps the command queued until
 * that call succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command.SceneManagerCommand
{
    class RenderSceneCommand : AbstractCommand
    {
        private string _scene_name;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderSceneCommand"/> class.
        /// </summary>
        /// <param name="scene_instance_name">Scene instance_name.</param>
        public RenderSceneCommand(string scene_instance_name)
        {
            _scene_name = scene_instance_name;
            _requirement_param = scene_instance_name;
            _name = COMMAND.RENDER_SCENE;
            _requirements = new List<COMMAND_REQUIREMENT>();
            _requirements.Add(COMMAND_REQUIREMENT.SCENE_NAME);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override bool execute()
        {
            // After a success, further calls return true without rendering again.
            if (!_executed)
            {
                // On false the command is not marked executed, so the manager requeues it and
                // tries renderScene again one frame later, with no limit on retries.
                bool result = Main.scene_manager.renderScene(_scene_name);
                if (result)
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
            // Returns a copy so callers cannot change the stored requirement list.
            return new List<COMMAND_REQUIREMENT>(_requirements);
        }
    }
}
