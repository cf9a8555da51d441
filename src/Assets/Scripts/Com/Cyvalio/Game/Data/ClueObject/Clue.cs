/*
 * Wraps one ClueConfig. executeAction walks the config's action command table in order and hands
 * each command, with its attribute dictionary, to workAction. saveUserData passes the same config
 * to the shared clue manager, whose saveClueData writes it back to the stored clue XML.
 */
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject
{
    public class Clue
    {
        private ClueConfig _config;

        public Clue(ClueConfig clue_config)
        {
            _config = clue_config;
        }

        public ClueConfig config
        {
            get { return _config; }
        }

        public void executeAction()
        {
            foreach (ActionCommandData data in _config.action_command_table)
            {
                ACTION_COMMAND cmd = data.command;
                Dictionary<string, CommandAttributes> attribute = data.attributes;
                workAction(cmd, attribute);
            }
        }

        private void workAction(ACTION_COMMAND command, Dictionary<String, CommandAttributes> attribute_list)
        {
            switch (command)
            {
                case ACTION_COMMAND.SET_ANALYZE_STATE:
                    break;
            }

        }

        public void saveUserData()
        {
            // The clue manager finds the XML clue node whose id equals this config's id, copies
            // the config's states onto it, and rewrites the whole user-profile file.
            GameMain.clue_manager.saveClueData(_config);

        }
    }
}
