using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject
{
    /// <summary>
    /// Data for one clue: its analysis, warrant and match state, its required forensic items, its
    /// results and its action commands.
    /// </summary>
    public class ClueConfig
    {
        private string _id;
        private string _instance_name;
        private string _analyzed_state;
        private string _analyze_char_state;
        private string _analyzed_count;
        private string _time_elapsed;
        private string _forensic_id;
        private string _match_id;
        private string _label;
        private ANALYZE_STATE _state;
        private WARRANT_STATE _warrant_state;
        private CLUE_CATEGORY _category;
        private MATCH_STATE _match_state;
        private Dictionary<string, ForensicRequirementConfig> _required_items_to_analyze;
        private Dictionary<string, string> _clue_result;
        private Dictionary<string, string> _clue_text_results;
        private List<ActionCommandData> _action_command_table;
        /**
         * Constructor for the clue
         * @param id- clue id
         * @param label- visible text for the clue
         * @param category- group of clues
         * @param analyze_state- Status of the clue
         */
        public ClueConfig(string id, string label,string analyze_state,string forensic_id,string state,string category,string instance_name,string analyzed_count,string time_elapsed,string warrant_state,string analyze_char_state,string match_state="NONE",string match_id="0")
        {
            _id = id;
            _label = label;
            _analyzed_state = analyze_state;
            _forensic_id = forensic_id;
            _instance_name = instance_name;
            _analyzed_count = analyzed_count;
            _match_id = match_id;
            _time_elapsed = time_elapsed;
            _analyze_char_state = analyze_char_state;
            // Enum.Parse throws ArgumentException if a state, category or warrant name matches no
            // enum member. It is case-sensitive.
            _state = (ANALYZE_STATE)Enum.Parse(typeof(ANALYZE_STATE), state);
            // match_state defaults to NONE, so NONE must be a MATCH_STATE member.
            _match_state = (MATCH_STATE)Enum.Parse(typeof(MATCH_STATE), match_state);
            _category = (CLUE_CATEGORY)Enum.Parse(typeof(CLUE_CATEGORY), category);
            _warrant_state = (WARRANT_STATE)Enum.Parse(typeof(WARRANT_STATE), warrant_state);
            _required_items_to_analyze = new Dictionary<string, ForensicRequirementConfig>();
            _clue_result = new Dictionary<string, string>();
            _clue_text_results = new Dictionary<string, string>();
            _action_command_table = new List<ActionCommandData>();
        }

        /**
         * returns the id Constant for clue
         */
        public string id
        {
            get { return _id; }
        }

        /**
         * returns the label/text of the clue
         */
        public string label
        {
            get { return _label; }
        }

        public string analyzed_state
        {
            get { return _analyzed_state; }
            set { _analyzed_state = value; }

        }
        public string analyze_char_state
        {
            get { return _analyze_char_state; }
            set { _analyze_char_state = value; }

        }
        
        public string analyzed_count
        {
            get { return _analyzed_count; }
            set { _analyzed_count = value; }

        }

        public string time_elapsed
        {
            get { return _time_elapsed; }
            set { _time_elapsed = value; }
        }

        public string instance_name
        {
            get { return _instance_name; }
            set { _instance_name = value; }
        }

        /**
         * returns the forensic id of the clue
         */
        public string forensic_id
        {
            get { return _forensic_id; }
        }

        /**
        * returns the ANALYZE_STATE enum value for the clue
        */
        public ANALYZE_STATE state
        {
            get { return _state; }
            set { _state = value; }
        }
        /**
        * returns the MATCH_STATE enum value for the clue
        */
        public MATCH_STATE match_state
        {
            get { return _match_state; }
            set { _match_state = value; }
        }
        /**
        * returns the WARRANT_STATE enum value for the clue
        */
        public WARRANT_STATE warrant_state
        {
            get { return _warrant_state; }
            set { _warrant_state = value; }
        }

        /**
         * returns the match id of the clue
         */
        public string match_id
        {
            get { return _match_id; }
            set { _match_id = value; }
        }
        /**
        * returns the category of the clue
        */
        public CLUE_CATEGORY category
        {
            get { return _category; }
        }
        /**
         * returns the List containing the action commands
         * associated with the clue.
         */
        public List<ActionCommandData> action_command_table
        {
            get { return _action_command_table; }
        }
        /**
         * returns the Dictionary containing the list of items required for analysis
         * of this clue
         */
        public Dictionary<string, ForensicRequirementConfig> required_items_to_analyze
        {
            // The live dictionary is returned. Callers can change it directly, skipping the time
            // update done in addRequiredItems.
            get { return _required_items_to_analyze; }
        }

        public Dictionary<string, string> clue_result
        {
            get { return _clue_result; }
        }

        public Dictionary<string, string> clue_text_results
        {
            get { return _clue_text_results; }
        }

        public void addResults(string id, string description, string uid = "0")
        {
            // The same id replaces the earlier result, so the last description wins.
            if(_clue_result.ContainsKey(id))
            {
                _clue_result.Remove(id);
            }
            _clue_result.Add(id, description);
        }

        public void addTextResults(string id, string description)
        {
            if (clue_text_results.ContainsKey(id))
            {
                clue_text_results.Remove(id);
            }
            clue_text_results.Add(id, description);
        }

        /**
         * Adds a list of items and their information as required for analysis
         */
        public void addRequiredItems(string id,ForensicRequirementConfig data)
        {
            // A repeated id replaces the earlier entry. The time added below is still applied
            // again on each call.
            if (_required_items_to_analyze.ContainsKey(id))
            {
                _required_items_to_analyze.Remove(id);
            }
            // An entry already in process adds the player's elapsed time to this clue. For
            // example, "30" plus 15 gives "45".
            if (data.clue_state == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString())
            {
                // int.Parse throws if _time_elapsed is not a whole number, including null or
                // empty.
                int temp_time = int.Parse(_time_elapsed);
                temp_time = temp_time + GameMain.player_data.time_elapsed;
                _time_elapsed = temp_time.ToString();
            }
            _required_items_to_analyze.Add(id, data);
        }
        
        /**
         * Adds an action_command to the list
         * @param action - ACTION_COMMAND to be executed
         * @param attr_list - list of attributes 
         */
        public void addAction(ACTION_COMMAND action, Dictionary<string, CommandAttributes> attr_list)
        {
            // Commands are appended in call order and may repeat.
            ActionCommandData action_data = new ActionCommandData(action, attr_list);
            _action_command_table.Add(action_data);
        }
    }
    
    /**
    * A data object to store the list of Items required to analyze the clue
    */
    public class ForensicRequirementConfig
    {
        private string _id;
        private string _clue_state;
        private string _time_required;

        private List<AnalyzeData> _analyze_data_table;
        public ForensicRequirementConfig(string id, string clue_state, string time_required)
        {
            _id = id;
            _clue_state = clue_state;
            // In testing mode every analysis takes "2", whatever the data says.
            if(Config.isInTestingMode())
            {
                _time_required = "2";
            }
            else
            {
                _time_required = time_required;
            }
            _analyze_data_table = new List<AnalyzeData>();
        }

        /**
         * returns id string of the ClueId
         */
        public string id
        {
            get { return _id; }
        }

        /**
         * returns the ANALYZE_STATE name for the clue
         */
        public string clue_state
        {
            get { return _clue_state; }
            set { _clue_state = value; }
        }
        /**
        * returns the time required for the analysis
        */
        public string time_required
        {
            get { return _time_required; }
            set { _time_required = value; }
        }
        /**
         * returns list of AnalyzeData required to analyze the clue
         */
        public List<AnalyzeData> analyze_data
        {
            get { return _analyze_data_table; }
        }
        /**
         * Adds an AnalyzeData required to analyze the clue
         */
        public void addAnalyzeData(string item_id, string count)
        {
            AnalyzeData analyze_data = new AnalyzeData(item_id, count);
            _analyze_data_table.Add(analyze_data);
        }
    }
    /**
    * A data object to store an item required to analyze the clue
    */
    public class AnalyzeData
    {
        private string _item_id;
        private string _count;
        /**
         * Constructor for AnalyzeData object
         */
        public AnalyzeData(string item_id, string count)
        {
            _item_id = item_id;
            _count = count;
        }
        /**
         * returns the id of the item required to analyze
         */
        public string item_id
        {
            get { return _item_id; }
        }
        /**
        * returns count of th item required to analyze
        */
        public string count
        {
            get { return _count; }
        }
    }
}
