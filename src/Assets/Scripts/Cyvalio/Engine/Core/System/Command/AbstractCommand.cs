using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Cyvalio.Engine.Core.System.Command
{
    /// <summary>
    /// Base for queued commands: execute returns false until the work succeeds, and the manager
    /// requeues a command each time it gets false. Work that can never succeed returns true with
    /// success left false.
    /// </summary>
    public abstract class AbstractCommand : ICommand
    {
        // The current execution status of a command
        protected bool _success;

        /// <summary>
        /// Set together with _success once execute succeeds, so a finished command never runs its
        /// work twice.
        /// </summary>
        protected bool _executed;

        protected COMMAND _name;

        protected List<COMMAND_REQUIREMENT> _requirements;

        /// <summary>
        /// The name or value the command acts on, also exposed as response_params.
        /// </summary>
        protected string _requirement_param;

        public bool success
        {
            get { return _success; }
        }

        public bool is_executed
        {
            get { return _executed;  }
        }

        public string name
        {
            get { return _name.ToString(); }
        }

        public string response_params
        {
            get { return _requirement_param; }
        }

        public abstract bool execute();

        public abstract List<COMMAND_REQUIREMENT> getRequirements();

    }

}
