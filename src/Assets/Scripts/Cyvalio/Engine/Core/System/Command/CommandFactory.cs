/*
 * Maps a COMMAND value to a new command object for the CommandManager queue, passing the string
 * param to commands that need a scene or script name and the parent scene to script commands.
 * Requirement lookups go to the manager's cache, which its Start fills from the
 * commandsRequirements resource, so calls made before then get empty lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command.SceneManagerCommand;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command.AttachScriptCommand;

namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command
{
    public class CommandFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandFactory"/> class.
        /// </summary>
        public CommandFactory()
        {
        }

        /// <summary>
        /// Generates the command.
        /// </summary>
        /// <returns>The command.</returns>
        /// <param name="type">Type.</param>
        /// <param name="param">Param.</param>
        /// <param name="parent">Parent.</param>
        public static AbstractCommand generateCommand(COMMAND type, string param = null, Scene parent = null)
        {
            // Starts as an EmptyCommand, so a COMMAND value with no case below, such as
            // SPRITE_VISIBLE, still gets a command whose execute returns true at once instead of
            // null.
            AbstractCommand com = new EmptyCommand();

            switch (type)
            {
                case COMMAND.EMPTY:
                    com = new EmptyCommand();
                    break;
                // SCENE MANAGER COMMANDS---------------------------------
                case COMMAND.RENDER_SCENE:
                    com = new RenderSceneCommand(param);
                    break;
                case COMMAND.LOAD_MAP:
                    com = new LoadMapUiCommand();
                    break;
                case COMMAND.LOAD_MAIN_MENU:
                    com = new LoadMainMenuUiCommand();
                    break;
                case COMMAND.ENABLE_CONTROLLER:
                    com = new EnableControllerCommand();
                    break;
                case COMMAND.DELETE_SCENE:
                    com = new DeleteSceneCommand(param);
                    break;
                case COMMAND.LOAD_SCENE:
                    com = new LoadSceneCommand(param);
                    break;
                // COMPONENT COMMANDS -------------------------------------
                case COMMAND.ADD_SCRIPT:
                    // A script command attaches to a scene's GameObject, so a missing parent is
                    // rejected here rather than failing later inside the queue when execute uses
                    // it.
                    if (parent == null)
                    {
                        throw new ArgumentNullException("parent", "parent cannot be null");
                    }
                    com = new AddSceneScriptCommand(param, parent);
                    break;
            }

            return com;
        }

        // return the requirements for a particular command
        public static List<COMMAND_REQUIREMENT> getCommandRequirements(COMMAND type)
        {
            // Returns a copy taken from the manager's cache; a type with no entry, or a call made
            // before the cache loads, gives an empty list.
            return Main.command_manager.getCommandRequirement(type);
        }

        // Returns the available params for a particular command
        public static List<String> getCommandRequirementParams(COMMAND_REQUIREMENT type)
        {
            // The list is always empty, whatever requirement is passed.
            List<String> requirements = new List<string>();
            return requirements;
        }
    }
}
