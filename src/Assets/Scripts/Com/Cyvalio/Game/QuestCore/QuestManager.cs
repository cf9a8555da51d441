using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;

namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore { 
/// <summary>
/// Drives quests from the shared XML document. Every state change is written back into that
/// document and the whole document is saved to the player's profile.
/// </summary>
public class QuestManager:MonoBehaviour,IEventDisptacher 
{
  const string QUEST_ENTRY_TAG="quest_entry";
  const string QUEST_PACK_TAG="quest_pack";
  const string QUEST_TAG="quest";
  const string TASK_CONTAINER_TAG="tasks";
  const string TASK_TAG="task";
  const string TASK_EVENT_ATTR_TAG="event";
  const string ACTION_CONTAINER_TAG="actions";
  const string ACTION_TAG="action";
  const string ACTION_COMMAND_ATTR_TAG="command";
  const string TRIGGER_CONTAINER_TAG="triggers";
  const string TRIGGER_TAG="trigger";
  const string TRIGGER_EVENT_ATTR_TAG="event";
  public const string DIALOG_KEY="dialog_id";
  public const string DIALOG_EVENT_KEY="event";
  public const string LOG_KEY="log_id";
  public const string LABEL_KEY="label";
  public const string ID_KEY="id";
  public const string ROOM_KEY="room_id";
  public const string GAME_KEY="game_id";
  public const string STATE_KEY="state";
  public const string CURRENT_GAME_KEY = "current_game";
  public const string CLUE_KEY="clue_item_id";
  public const string ANALYZE_STATE_KEY="analyze_state";
  public const string REQUIREMENT_KEY="requirement_id";
  public const string IS_COMPLETED_KEY="completed";
  public const string QUEST_COMPLETED_VALUE="1";
  public const string QUEST_NOT_COMPLETED_VALUE="0";
  public const string USER_ITEM_COUNT="usr_count";
  public const string GUI_INDEX="index";
  public const string INSTANCE_KEY="instance";
  public const string CLUE_STATE="clue_state";
  public const string TRANSITION_TYPE="type";
  public const string SCENE_KEY="scene";
  public const string ROOM_STATE_KEY="room_state";
  public const string POINT_TO_KEY = "point_to";
  public const string TYPE_KEY="type";
  public const string UI_KEY="ui";
  public const string SHOW_KEY="show";
  public const string FOR_WARRANT_KEY="for_warrant";
  public const string ENABLE_KEY="enable";
  public const string QUEST_STATE_KEY="quest_state";
  /// <summary>
  /// For each task event, these are the attribute names a task must carry. A missing one throws
  /// while the quest is built.
  /// </summary>
  Dictionary<TASK_EVENT,String[]> _task_event_param_table;
  /// <summary>
  /// For each action command, these are the attribute names read from an action. Absent attributes
  /// are skipped, not treated as errors.
  /// </summary>
  Dictionary<ACTION_COMMAND,String[]> _action_command_param_table;
  /// <summary>
  /// For each trigger event, these are the attribute names read from a trigger. A trigger may not
  /// carry more of them than listed here.
  /// </summary>
  Dictionary<TRIGGER_EVENTS,String[]> _trigger_event_param_table;
  /// <summary>
  /// Quests waiting to go live, keyed by load-thread number. Each entry pass and each quest pack
  /// gets its own number, so their lists do not mix.
  /// </summary>
  Dictionary<int,List<Quest>> _quest_threads_to_run;
  List<Quest> _live_quests;
  /// <summary>
  /// Five on-screen slots. A quest's config.index is its slot, and 0 to 4 are the only valid
  /// positions.
  /// </summary>
  Quest[] _gui_quest_array;
  EventDispatcher _event_dispatcher;
  XmlDocument _quests_data;
  bool _quest_data_loaded;
  /**Used for LOAD QUEST coroutine*/
  int _coroutine_threads;
  #region lock_flags
  bool _is_inited;
  Queue<Action> _update_delegates;
  /// <summary>
  /// Quests that could not get a slot, or that arrived while others were already waiting.
  /// </summary>
  List<Quest> _gui_quests_potentials;
  bool _gui_thread_locked;
  //Keep track of all the quests loaded, as some quests are skipped once loaded in a level
  List<Quest> _all_quest_array;
  #endregion
	void Awake () 
  {
    _event_dispatcher=new EventDispatcher(this);
    _task_event_param_table=new Dictionary<TASK_EVENT,String[]>();
    _action_command_param_table=new Dictionary<ACTION_COMMAND,String[]>();
    _trigger_event_param_table=new Dictionary<TRIGGER_EVENTS,String[]>();
    _quest_threads_to_run=new Dictionary<int,List<Quest>>();
    _gui_quests_potentials=new List<Quest>();
    _live_quests=new List<Quest>();
    // Fixed size of five. The index checks below compare against the literal 5, so they must
    // change together with this size.
    _gui_quest_array=new Quest[5];
    _all_quest_array=new List<Quest>();
    _update_delegates=new Queue<Action>();

    // Every task event also lists usr_count. Loading adds that attribute when it is missing, so
    // the required check below does not fail on it.
    _task_event_param_table[TASK_EVENT.ANALYZE_COMPLETE]=new String[]
    {
      QuestManager.CLUE_KEY,
      QuestManager.CLUE_STATE,
      QuestManager.ANALYZE_STATE_KEY,
      QuestManager.FOR_WARRANT_KEY,
      QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.ENTER_ROOM]=new String[]{
      QuestManager.ROOM_KEY
      ,QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.ENTER_GAME]=new String[]{
      QuestManager.USER_ITEM_COUNT
    };
    
    _task_event_param_table[TASK_EVENT.TUTORIAL_MODE] = new String[]{
      QuestManager.STATE_KEY
      ,QuestManager.USER_ITEM_COUNT
    };
    
    _task_event_param_table[TASK_EVENT.ENTERED_ROOM]=new String[]{
      QuestManager.ROOM_KEY
      ,QuestManager.USER_ITEM_COUNT
    };
    
    _task_event_param_table[TASK_EVENT.GAME_COMPLETE]=new String[]{
      QuestManager.GAME_KEY
      ,QuestManager.ROOM_KEY
      ,QuestManager.USER_ITEM_COUNT
    };
    
    _task_event_param_table[TASK_EVENT.ON_ANALYZE_STATE]=new String[]{
      QuestManager.CLUE_KEY
      ,QuestManager.REQUIREMENT_KEY
      ,QuestManager.ANALYZE_STATE_KEY
      ,QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.ON_ANALYZER_ANIM_STATE]=new String[]{
      QuestManager.STATE_KEY
      ,QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.ON_ROOM_STATE]=new String[]{
      QuestManager.ROOM_KEY
      ,QuestManager.STATE_KEY
      ,QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.ON_CLICK]=new String[]{
     QuestManager.INSTANCE_KEY
     ,QuestManager.USER_ITEM_COUNT
    };
    
    _task_event_param_table[TASK_EVENT.ON_EVENT_COMPLETE]=new String[]{
     QuestManager.INSTANCE_KEY
     ,QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.LOCK_ANIM_COMPLETE]=new String[]{
     QuestManager.INSTANCE_KEY
     ,QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.ON_INTERACTIVE_CLICK]=new String[]{
     QuestManager.INSTANCE_KEY
     ,QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.PLAY_CUT_SCENE]=new String[]{
     QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.TRANSITION_COMPLETE]=new String[]{
     QuestManager.TRANSITION_TYPE
     ,QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.ON_LOCATION_UNLOCKED] =new String[]{
     QuestManager.ROOM_KEY
     ,QuestManager.USER_ITEM_COUNT
    };
    _task_event_param_table[TASK_EVENT.ON_DIALOG_COMPLETE]=new String[]{
     QuestManager.DIALOG_KEY
     ,QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.ON_CUTSCENE_ANIM_PAUSE]=new String[]{
      QuestManager.SCENE_KEY
      ,QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.ON_EXIT_CLICKED]=new String[]{
      QuestManager.ROOM_STATE_KEY
      ,QuestManager.USER_ITEM_COUNT
    };

    _task_event_param_table[TASK_EVENT.CLUES_MATCHED]=new String[]{
      QuestManager.CLUE_KEY,
      QuestManager.ANALYZE_STATE_KEY,
      QuestManager.STATE_KEY,
      QuestManager.USER_ITEM_COUNT
    };

#region actions
    // String.Empty entries match no XML attribute, so those commands end up with no parameters.
    // The same holds for the empty arrays.
    _action_command_param_table[ACTION_COMMAND.SET_ANALYZE_STATE]=new String[]{
      QuestManager.CLUE_KEY
      ,QuestManager.ANALYZE_STATE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.MATCH_CLUES]=new String[]{
      QuestManager.CLUE_KEY
      ,QuestManager.ANALYZE_STATE_KEY
    };

    _action_command_param_table[ACTION_COMMAND.SHOW_TRANSITION]=new String[]{
      QuestManager.TRANSITION_TYPE
    };
    _action_command_param_table[ACTION_COMMAND.SET_ROOM_STATE]=new String[]{
      QuestManager.ROOM_KEY
      ,QuestManager.STATE_KEY,
      QuestManager.GAME_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SHOW_DIALOG]=new String[]{
      QuestManager.DIALOG_KEY,
      QuestManager.DIALOG_EVENT_KEY
    };
    _action_command_param_table[ACTION_COMMAND.CHANGE_CLUE_PREVIOUS_STATE]=new String[]{
      QuestManager.CLUE_KEY,
      QuestManager.CLUE_STATE,
      QuestManager.ANALYZE_STATE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.ADD_TO_LOG]=new String[]{
      QuestManager.LOG_KEY
    };
    _action_command_param_table[ACTION_COMMAND.START_QUEST_PACK]=new String[]{
      QuestManager.ID_KEY
    };
     _action_command_param_table[ACTION_COMMAND.ENABLE_EXIT_DOOR]=new String[]{
      QuestManager.ROOM_KEY
    };
    _action_command_param_table[ACTION_COMMAND.UNLOCK_LOCATION]=new String[]{
      QuestManager.ROOM_KEY
    };
    _action_command_param_table[ACTION_COMMAND.ENABLE_PLAYER]=new String[]{
      QuestManager.STATE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.DISABLE_3D]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.ENABLE_3D]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SET_CLUE_TUTORIAL] = new string[]{
      QuestManager.STATE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SET_ANALYZER_TUTORIAL] = new String[]{
      QuestManager.STATE_KEY
    };
    // An empty key finds no attribute, so this command is built with an empty parameter list.
    _action_command_param_table[ACTION_COMMAND.LOOK_AT_THE_DOOR] = new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.LOAD_SCENE] = new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.HIDE_SPOTLIGHT] = new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.ISSUE_WARRANT] = new String[]{
      QuestManager.CLUE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SHOW_ARROW] = new String[]{
      QuestManager.POINT_TO_KEY,
      QuestManager.TYPE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SHOW_SPOTLIGHT] =new String[]{
      QuestManager.POINT_TO_KEY,
      QuestManager.TYPE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.HIDE_HUD] = new String[]{
      QuestManager.SHOW_KEY
    };
    _action_command_param_table[ACTION_COMMAND.RESUME_CLUE_END_ANIMATION] = new String[]{
      QuestManager.SHOW_KEY
    };
    _action_command_param_table[ACTION_COMMAND.DO_NOT_SELF_COMPLETE]=new String[]{
    };
    _action_command_param_table[ACTION_COMMAND.SHOW_GAME_END_ANIMATION]=new String[]{
    };
    _action_command_param_table[ACTION_COMMAND.SET_QUEST_COMPLETE]=new String[]{
      QuestManager.ID_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SHOW_AD_OR_BUY_POPUP]=new String[]{
      QuestManager.ID_KEY
    };
    _action_command_param_table[ACTION_COMMAND.LOCK_MOUSE_CONTROL]=new String[]{
       String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.UNLOCK_MOUSE_CONTROL]=new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.OPEN_NOTICE_BOARD]=new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.PRINT_CLUE]=new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.NOTICE_BOARD_TO_POLICE_STATION]=new String[]{
      String.Empty
    };
    _action_command_param_table[ACTION_COMMAND.DISABLE_UI]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.ENABLE_UI]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SET_NEXT_TUTORIAL_LOCATION]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.LOCATION_TUTORIAL]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    _action_command_param_table[ACTION_COMMAND.SHOW_GLOW]=new String[]{
      QuestManager.INSTANCE_KEY,
      QuestManager.UI_KEY,
      QuestManager.SHOW_KEY
    };
    _action_command_param_table[ACTION_COMMAND.UNLOCK_ITEM] =new String[]{
      QuestManager.INSTANCE_KEY,
      QuestManager.ROOM_KEY,
      QuestManager.ENABLE_KEY
    };
  #endregion
#region trigger

    // The trigger events listed here are the only ones allowed. Any other name parses but then has
    // no entry, and the lookup of its parameter keys in init throws.
    _trigger_event_param_table[TRIGGER_EVENTS.ON_DIALOG_COMPLETE]=new String[]{
      QuestManager.DIALOG_KEY
    };
    _trigger_event_param_table[TRIGGER_EVENTS.ON_ENTER_ROOM]=new String[]{
      QuestManager.ROOM_KEY
    };
    _trigger_event_param_table[TRIGGER_EVENTS.ON_ENTERED_ROOM] =new String[]{
     QuestManager.ROOM_KEY
    };
    _trigger_event_param_table[TRIGGER_EVENTS.ON_QUEST_COMPLETE]=new String[]{
      QuestManager.ID_KEY
    };
    _trigger_event_param_table[TRIGGER_EVENTS.ON_LOCATION_UNLOCKED]=new String[]{
      QuestManager.ROOM_KEY
    };
    _trigger_event_param_table[TRIGGER_EVENTS.ON_EVENT_COMPLETE]=new String[]{
      QuestManager.INSTANCE_KEY
    };
    #endregion
  }
  
  /// <summary>
  /// Loads the XML and chains into init, which starts parsing the quest entries.
  /// </summary>
  void Start ()
  {
    //The init call is made in loadQuests
    loadQuests();
	}

  /**Update will take on all gui updates, so that the updating looks animated*/
  void Update()
  {
    // Runs queued on-screen updates while the on-screen lock is off. The queue is filled by
    // proxyUpdateQuestOnGui.
    if (_update_delegates != null)
    {

      // A lock left set by an update that threw cannot clear inside this loop, so it stops.
      while (_update_delegates.Count > 0 && _gui_thread_locked == false)
      {
        if (_gui_thread_locked == false)
        {
          if (_update_delegates.Count > 0)
          {
            Action gui_update=_update_delegates.Dequeue();
            gui_update();
          }
        }
      }
    }
  }

  public bool isInited {
    get { return _is_inited; }
  }
#region event_dispatcher_implementation
  public void addEventListener(String type,EventListenerDelegate listener,Hashtable values=null)
  {
    _event_dispatcher.addEventListener(type,listener,values);
  }
  
  public void dispatchEvent(BaseEvent evt)
  {
    _event_dispatcher.dispatchEvent(evt);
  }
  public void clearListeners()
  {
    _event_dispatcher.clearListeners();
  }
  
  public void removeEventListener(String type,EventListenerDelegate listener)
  {
    _event_dispatcher.removeEventListener(type,listener);
  }
  #endregion

  public void init()
  {
    // Does nothing until loadQuests has set the document, so calling init early is ignored.
    if (_quest_data_loaded == true)
    {
      StartCoroutine(parseQuestEntries());
    }
  }

  /**Called when entire quest data from all quest pack has been processed*/
  IEnumerator parseQuestEntries()
  {
    // The "//" path finds quest_entry nodes at any depth in the document.
    XmlNodeList entry_quests= _quests_data.SelectNodes("//" + QUEST_ENTRY_TAG);
    // A fresh thread number, so entry quests get their own run list.
    _coroutine_threads++;
    yield return StartCoroutine(parseGame(entry_quests,true,_coroutine_threads));
    // Set only after the entry quests have gone live, so isInited also means they are running.
    _is_inited=true;
    onQuestsLoaded();
  }
#region load_quests
  /** Process Xml and then Make quests LIVE immediately 
   * If quest pack being loaded start a thread that processes the new quests from this node. 
   * if quests are being made from entry node then the processed quests are made LIVE*/
  IEnumerator parseGame(XmlNodeList quests,bool quest_entry,int thread)
  {
    // Copied once so that every node in this pass lands on the same run list.
    int p_thread=thread;
    if (quests.Count > 0)
    {
      for (int i=0; i < quests.Count; i++) 
      {
        XmlNode quest= quests.Item(i);
        yield return StartCoroutine(processQuestNode(quest,p_thread,quest_entry));

      }
      // Saved after all nodes are processed, so the default attributes added during parsing are
      // persisted before any quest starts.
      saveQuestData();
      yield return StartCoroutine(makeQuestsLive(p_thread));
    }
  }

  /**Processes each Xml node of quest, and its respective tags, attributes, and children 
   * this is the root function which calls subprocesses*/
  IEnumerator processQuestNode(XmlNode quests_entry_node,int thread,
                                             bool is_entry_node=false)
  {
    // Comment nodes have no Attributes, so they must be skipped before any attribute access.
    if (quests_entry_node.NodeType == XmlNodeType.Comment)
      yield break;

    // Missing completed and state attributes get defaults on the shared document. Later XPath
    // updates and saves rely on both existing.
    if (quests_entry_node.Attributes.GetNamedItem(QuestManager.IS_COMPLETED_KEY) == null)
    {
      XmlAttribute attr_node=quests_entry_node.OwnerDocument.CreateAttribute(QuestManager.IS_COMPLETED_KEY);
      attr_node.Value=QuestManager.QUEST_NOT_COMPLETED_VALUE;
      quests_entry_node.Attributes.Append(attr_node);
    }

    if (quests_entry_node.Attributes.GetNamedItem(QuestManager.STATE_KEY) == null)
    {
      XmlAttribute attr_node=quests_entry_node.OwnerDocument.CreateAttribute(QuestManager.STATE_KEY);
      attr_node.Value=QUEST_STATE.INIT.ToString();
      quests_entry_node.Attributes.Append(attr_node);
    }

    // Only the value "1" counts as completed. Any other value is treated as not completed.
    bool is_completed=quests_entry_node.Attributes[QuestManager.IS_COMPLETED_KEY].Value == QuestManager.QUEST_COMPLETED_VALUE;
    // Throws when the saved state is not a QUEST_STATE name.
    QUEST_STATE quest_state=(QUEST_STATE)Enum.Parse(typeof(QUEST_STATE),quests_entry_node.Attributes[STATE_KEY].Value);
   
    if (is_completed == false)
    {
      // label and id are required. A missing one throws a NullReferenceException here.
      string quest_name=quests_entry_node.Attributes[QuestManager.LABEL_KEY].Value;
      string id=quests_entry_node.Attributes[QuestManager.ID_KEY].Value;

      //If Quest in gui is already available no need to make quest
      List<Quest> gui_quest_list=(from element in _gui_quest_array where element!=null select element).ToList();
      // A quest already holding a slot is not built again. This avoids a duplicate when its pack
      // is loaded a second time.
      Quest quest_on_gui=gui_quest_list.FirstOrDefault(quest_item=>quest_item.config.id == id);
      if (quest_on_gui != null)
        yield break;

      QuestConfig qConfig=new QuestConfig(quest_name,id);
      
      #region TRIGGERS
      XmlNode trigger_container=quests_entry_node.SelectSingleNode(QuestManager.TRIGGER_CONTAINER_TAG);
      
      if (trigger_container != null && trigger_container.HasChildNodes == true)
      {
        XmlNodeList trigger_task_list=trigger_container.SelectNodes(QuestManager.TRIGGER_TAG);
        foreach (XmlNode trigger_task_item in trigger_task_list)
        {
          // The upper-cased name is written back to the XML, so the saved file matches the enum
          // names.
          String trigger_event_value=trigger_task_item.Attributes[QuestManager.TRIGGER_EVENT_ATTR_TAG].Value.ToUpper();          
          trigger_task_item.Attributes[QuestManager.TRIGGER_EVENT_ATTR_TAG].Value=trigger_event_value;
          TRIGGER_EVENTS trigger_events=TRIGGER_EVENTS.NONE;
          try{
            trigger_events=(TRIGGER_EVENTS)Enum.Parse(typeof(TRIGGER_EVENTS), trigger_event_value);
          }catch(Exception error){
            throw new Exception(typeof(TRIGGER_EVENTS).ToString() +"::::" +error.Message);
          }

          String[] trigger_event_param_keys=_trigger_event_param_table[trigger_events];
          // Minus one because the event attribute itself is not a parameter. For example, event
          // plus room_id gives 2 - 1 = 1, which is allowed against 1 key.
          if (trigger_task_item.Attributes.Count-1 > trigger_event_param_keys.Length)
          {
            throw new Exception("ERROR:Looks like the Trigger Task event:"+trigger_events+" has more attributes in xml than the dictionary. Please add the attribute in the code");
          }

          foreach (String param_key in trigger_event_param_keys)
          {
            XmlAttribute xml_attribute=trigger_task_item.Attributes[param_key];
            if (xml_attribute != null)
            {
              String trigger_command_parm_value=xml_attribute.Value;
              qConfig.addTriggers(trigger_events,param_key,trigger_command_parm_value);
            }
          }    
        }       
      }else{
        // With no triggers, the quest runs its actions by itself. It is then kept off screen and
        // out of the live list.
        qConfig.setAutoExecuteActions();
      }
      #endregion
      #region Tasks

      XmlNode task_container=quests_entry_node.SelectSingleNode(QuestManager.TASK_CONTAINER_TAG);
      
      if (task_container != null && task_container.HasChildNodes == true)
      {

        XmlNodeList task_list=task_container.SelectNodes(QuestManager.TASK_TAG);
        
        foreach (XmlNode task_item in task_list)
        {

          // A task with no attributes ends the loop, so the tasks after it are not read.
          if (task_item.Attributes.Count == 0)
             break;

          // Re-read for every task. A quest saved as STARTED gets all its tasks reset to not
          // completed below.
          bool quest_started=false;
          if (quests_entry_node.Attributes.GetNamedItem(QuestManager.STATE_KEY) != null)
          {
            XmlAttribute attr_node=quests_entry_node.Attributes[QuestManager.STATE_KEY];
            if (attr_node.Value==QUEST_STATE.STARTED.ToString())
            {
              quest_started=true;
            }
          }
          //Either never existed or started again
          if (task_item.Attributes.GetNamedItem("task_complete") == null || quest_started)
          {
            // Appending an attribute with an existing name replaces the old one in
            // XmlAttributeCollection. That is how a reset overwrites "1" with "0".
            XmlAttribute attr_node=task_item.OwnerDocument.CreateAttribute("task_complete");
            attr_node.Value=QuestManager.QUEST_NOT_COMPLETED_VALUE;
            task_item.Attributes.Append(attr_node);
          }

          // Completed tasks are left out of the config, so the quest waits only on the tasks that
          // remain.
          if (task_item.Attributes.GetNamedItem("task_complete").Value == QuestManager.QUEST_NOT_COMPLETED_VALUE)
          {
            //This is for Tutorials to work. Hack
            if (task_item.Attributes.GetNamedItem(QuestManager.USER_ITEM_COUNT) == null)
            {
              XmlAttribute attr_node=task_item.OwnerDocument.CreateAttribute(QuestManager.USER_ITEM_COUNT);
              attr_node.Value=QuestManager.QUEST_NOT_COMPLETED_VALUE;
              task_item.Attributes.Append(attr_node);
            }

            String task_command_val=task_item.Attributes[QuestManager.TASK_EVENT_ATTR_TAG].Value.ToUpper();
            // Written back upper-case because setQuestStatusInXml matches @event against the enum
            // name.
            task_item.Attributes[QuestManager.TASK_EVENT_ATTR_TAG].Value=task_command_val;//"TASK_EVENT" attribute

            Dictionary<String,CommandAttributes> attribute_list=new Dictionary<String,CommandAttributes>();
            TASK_EVENT task_events=TASK_EVENT.NONE;
            try{
              task_events=(TASK_EVENT)Enum.Parse(typeof(TASK_EVENT), task_command_val);
            }catch(Exception error){
              throw new Exception(typeof(TASK_EVENT).ToString() +"::::" +error.Message);
            }


            // Every listed key is required for tasks. An event with no table entry gets an empty
            // attribute list.
            if (_task_event_param_table.ContainsKey(task_events))
            {
              String[] task_param_key=_task_event_param_table[task_events];
             
              foreach (String parameter_key in task_param_key)
              {
                XmlAttribute xml_attribute=task_item.Attributes[parameter_key];
                if (xml_attribute != null)
                {
                  String task_command_parm_value=xml_attribute.Value;                
                  CommandAttributes attribute=new CommandAttributes(parameter_key,task_command_parm_value);
                  // Dictionary.Add throws on a duplicate key, so each key must appear only once in
                  // a table row.
                  attribute_list.Add(parameter_key,attribute);                
                }else{

                  throw new System.Exception("ERROR:Looks a required attribute:"+parameter_key.ToUpper() + 
                                             " does not exist in the Quest Xml. Please correct the XML in " +
                                             task_item.OuterXml);
                }
              }           
            }
            qConfig.addTask(task_events,attribute_list);                          
          }        
        }  
      }else{
        // With no tasks, the quest also executes its actions by itself.
        qConfig.setAutoExecuteActions();
      }
      #endregion
      #region Actions
      XmlNode action_container=quests_entry_node.SelectSingleNode(QuestManager.ACTION_CONTAINER_TAG);
      if (action_container != null && action_container.HasChildNodes == true)
      {
        XmlNodeList action_list=action_container.SelectNodes(QuestManager.ACTION_TAG);      
        foreach (XmlNode action_item in action_list)
        {
          String action_command=action_item.Attributes[ACTION_COMMAND_ATTR_TAG].Value.ToUpper();
          action_item.Attributes[ACTION_COMMAND_ATTR_TAG].Value=action_command;
          
          Dictionary<String,CommandAttributes> action_attribute_list=new Dictionary<String,CommandAttributes>();
          ACTION_COMMAND action_cmd=ACTION_COMMAND.NONE;
          try{
            action_cmd=(ACTION_COMMAND)Enum.Parse(typeof(ACTION_COMMAND), action_command);
          }catch(Exception error){
            throw new Exception(typeof(ACTION_COMMAND).ToString()+"::::" + error.Message);
          }
         
          
          // Action parameters are optional. Only the attributes that are present get copied.
          if (_action_command_param_table.ContainsKey(action_cmd))
          {
            String[] action_param_key=_action_command_param_table[action_cmd];

            foreach (String param_key in action_param_key)
            {
              XmlAttribute action_attr=action_item.Attributes[param_key];
              if (action_attr != null)
              {
                String action_cmd_param_val=action_attr.Value;
                CommandAttributes attribute=new CommandAttributes(param_key,action_cmd_param_val);
                action_attribute_list.Add(param_key,attribute);
              }
            }    
          }
          qConfig.addAction(action_cmd,action_attribute_list);
        }
      }
      #endregion

      // The saved state travels with the quest. makeQuestsLive uses it to decide how to start the
      // quest.
      Quest new_quest=new Quest(qConfig,is_entry_node,quest_state,String.Empty);
      addQuestToThreadQueue(new_quest,thread);
      // Kept for all built quests, including ones never made live, so findQuestId can reach them.
      _all_quest_array.Add(new_quest);

      //to allow coroutines to process      
      yield return null;
    }
  }

  void addQuestToThreadQueue(Quest quest,int thread)
  {
    List<Quest> q_run=new List<Quest>();
    if (_quest_threads_to_run.ContainsKey(thread))
    {
      q_run=_quest_threads_to_run[thread];
    }
    
    q_run.Add(quest);
    // Re-sorted on every insert by numeric id, so "10" runs after "9". A non-numeric id throws a
    // FormatException.
    q_run=q_run.OrderBy(qst=> int.Parse(qst.config.id)).ToList();//order quests in ascending order
    _quest_threads_to_run[thread]=q_run;
  }

  /**This function adds the quest to live queue and also adds event listeners to respective quests
* This function should always be called respecting the hierarchy of quests
* "Quests from lower are group is started before from higher group"
* When quests are processed all are waiting for their tasks to complete except the first quest of a group, which is kept LIVE
* Quest below the first quest of the group keeps on waiting, till first quest of that group finishes executes it end actions
* After the end action of first quest is complete. The first quest finishes with state QUEST_COMPLETE and marked completed in Xml file
* The quest are made LIVE so if some quests have completed their tasks already i.e showed up in the saved state (Becomes live but not started)
*( the quests with the state TASKS_COMPLETED start. )
* */

  IEnumerator makeQuestsLive(int thread)
  {
    if (_quest_threads_to_run.ContainsKey(thread))
    {
        
      // total is read once, so quests added to this thread while the loop runs are not started
      // here.
      int i=0;
      List<Quest> q_to_run=_quest_threads_to_run[thread];
      int total=q_to_run.Count;
      while (i < total)
      {
        Quest quest=q_to_run[i];
        addQuestToLiveQueue(quest);
        // The listener is attached before start so the first state change is caught.
        quest.addEventListener(QUEST_EVENT.STATE_CHANGED.ToString(),new EventListenerDelegate(onQuestStateChanged),null);
        
        //Quests with TASKS_COMPLETED state in Xml file, quest is started on load.
        //The quest Complete is processed only when the MANAGER is called on complete
        if (quest.saved_state == QUEST_STATE.TASKS_COMPLETED)//Don't call start at first as it will invoke the COMPLETE checking missing once
        {
          // TASKS_COMPLETED quests are started with true so they can go straight to their actions.
          quest.start(true);
        }else{
          quest.start(false);
        }
        i++;
        //allow other coroutines to refresh. Otherwise if quest saved state is completed nothing will make way
       yield return new WaitForEndOfFrame();
      }
      // Clearing and removing the list frees the thread number. A later pack uses a new number
      // anyway.
      q_to_run.Clear();
      _quest_threads_to_run.Remove(thread);
    }else
      yield return null;
  }

  void addQuestToLiveQueue(Quest quest)
  {
    // Entry quests and self-running quests never enter the live list, so activateQuest and
    // completeQuest cannot find them.
    if (!quest.is_entry_node  && !quest.config.auto_execute_actions){
      Quest q=_live_quests.FirstOrDefault(qst => qst.config.id==quest.config.id);
      if (q == null)
      {
        _live_quests.Add(quest); 
      }
    }
  }
#endregion
  
  /**The state changed event for initialized,ended,in progress,tasks completed,quest completed,started,waiting */
#region quest_events_with_states
#region none_events
  public void onQuestStateChanged(Quest quest)
  {
    // Entry quests are not written back to the XML.
    if (!quest.is_entry_node)
    {
      setQuestStatusInXml(quest);
    }
    
    //Entry quests are NEVER gui quests
    switch (quest.current_state){      
      case QUEST_STATE.TASKS_COMPLETED:
        //"Not Gui Quests" once task completed their action executed immediately
        quest.executeAction();
        break;
      case QUEST_STATE.IN_PROGRESS:
        proxyUpdateQuestOnGui(quest);
        break;
      case QUEST_STATE.QUEST_COMPLETED:
        onQuestComplete(quest);
        break;
      case QUEST_STATE.STARTED:
        break;
      case QUEST_STATE.WAITIING_FOR_GETTING_ACCEPTED:
        // A self-running quest fires its actions at once instead of waiting on screen for
        // acceptance.
        if (quest.config.auto_execute_actions == true){
          quest.executeAction();
          break;
        }
        proxyUpdateQuestOnGui(quest);
        break;
    }
    // Re-dispatched from the manager with the quest under "quest", so listeners only need to
    // subscribe here.
    Hashtable table=new Hashtable();
    table[QUEST_TAG]=quest;
    BaseEvent evt=new BaseEvent(QUEST_EVENT.STATE_CHANGED.ToString(),table);
    dispatchEvent(evt);
  }

  /// <summary>
  /// Listener form used by makeQuestsLive. It does the same work for events raised by the quest
  /// itself.
  /// </summary>
  void onQuestStateChanged(BaseEvent evt,Hashtable values)
  {
    // Assumes the event target is a Quest. Any other target gives null, and the next line throws.
    Quest quest=evt.currentTarget as Quest;
    if (!quest.is_entry_node)
    {
      setQuestStatusInXml(quest);
    }
    
    //Entry quests are NEVER gui quests
    switch (quest.current_state){      
    case QUEST_STATE.TASKS_COMPLETED:
      //"Not Gui Quests" once task completed their action executed immediately
      quest.executeAction();
      break;
    case QUEST_STATE.IN_PROGRESS:
      proxyUpdateQuestOnGui(quest);
      break;
    case QUEST_STATE.QUEST_COMPLETED:
      onQuestComplete(quest);
      break;
    case QUEST_STATE.STARTED:
      break;
    case QUEST_STATE.WAITIING_FOR_GETTING_ACCEPTED:
      if (quest.config.auto_execute_actions == true){
        quest.executeAction();
        break;
      }
      proxyUpdateQuestOnGui(quest);
      break;
    }
    Hashtable table=new Hashtable();
    table[QUEST_TAG]=quest;
    evt=new BaseEvent(QUEST_EVENT.STATE_CHANGED.ToString(),table);
    dispatchEvent(evt);
  }
  #endregion
  
  void onQuestComplete(Quest quest)
  {
    // Holds the on-screen lock so Update does not run queued slot changes while the slot is being
    // freed.
    _gui_thread_locked=true;
    // do_not_complete keeps the quest unmarked in the XML, so it is rebuilt the next time it
    // loads.
    if (!quest.is_entry_node && !quest.do_not_complete)
    {
      setQuestCompleteInXml(quest.config.id);
    }

    _gui_quests_potentials.Remove(quest);
    // Negative or out-of-range indexes never held a slot, so there is nothing to clear.
    if (quest.config.index >= 0 && quest.config.index < 5)
    {
      _gui_quest_array[quest.config.index]=null;
      // The freed slot goes to the quest that has waited longest for one.
      if (_gui_quests_potentials.Count > 0)
      {
        proxyUpdateQuestOnGui(_gui_quests_potentials[0],true);
        _gui_quests_potentials.RemoveAt(0);
      }
    }
   
    _live_quests.Remove(quest);
    
    
    Hashtable table=new Hashtable();
    table[ID_KEY]=quest.config.id;
    // Listeners can tell entry quests apart without checking the quest itself.
    table["entry_node"]=quest.is_entry_node;
    table[QUEST_TAG]=quest;

    BaseEvent evt=new BaseEvent(QUEST_EVENT.COMPLETE.ToString(),table);
    dispatchEvent(evt);
    _gui_thread_locked=false;
  }

  public void setQuestCompleteInXml(String quest_id)
  {
    // Matches the first quest with this id anywhere in the document, inside a pack or an entry.
    String quest_completed="//quest [@id='" +quest_id+ "']";
    XmlNode quest_node_completed=_quests_data.SelectSingleNode(quest_completed);
    if (quest_node_completed != null)
    {
      // Both completed and state are set, so the next load skips this quest through the completed
      // check.
      quest_node_completed.Attributes[IS_COMPLETED_KEY].Value=QUEST_COMPLETED_VALUE;
      quest_node_completed.Attributes[STATE_KEY].Value=QUEST_STATE.QUEST_COMPLETED.ToString();
    }
    saveQuestData();
  }
#endregion
#region gui_quest_updates

/**Updates a quest in the GUI, the can be done and called either on state change of a quest 
 * or when a quest is completed via tasks or manually in the xml*/
  void proxyUpdateQuestOnGui(Quest quest,bool updating_from_potentials=false)
  {
    // Slot changes are deferred to Update and run in the order they were queued.
    _update_delegates.Enqueue(()=> updateQuestOnGui(quest,updating_from_potentials));
  }

  void updateQuestOnGui(Quest quest,bool updating_from_potentials)
  {
    _gui_thread_locked=true;
    // The lock is released on this early exit too, or Update would stop draining the queue.
    if (quest.is_entry_node || quest.config.auto_execute_actions == true)
    {
      _gui_thread_locked=false;
      return;
    }

    Quest _gui_quest=findQuest(quest.config.id);
    //Update the new Gui Thread
    if (_gui_quest == null)
    {
      // A quest whose saved index is 5 or more is never placed on screen and goes to the waiting
      // list.
      if (guiArrayHasSpace() && quest.config.index < 5)
      {
        // Newcomers queue behind quests already waiting, unless this call comes from that waiting
        // list.
        if (_gui_quests_potentials.Count == 0 || updating_from_potentials == true){
          _gui_quest=quest;
          int slot=_gui_quest.config.index;
          // A negative index means the quest has no slot yet. It takes the first free one, and the
          // choice is saved.
          if (slot < 0)
          {
            slot=getEmptyIndex();
            updateQuestIndex(_gui_quest.config.id,(uint)slot);
          }
          _gui_quest_array[slot]=_gui_quest;
        }else{
          _gui_quests_potentials.Add(quest);
        }

      }else{        

        _gui_quests_potentials.Add(quest);
      }
    }
    _gui_thread_locked=false;
  }
  #endregion
  public void setQuestStatusInXml(Quest quest)
  {
    String quest_id=quest.config.id;
    QUEST_STATE state=quest.current_state;
    // Each quest id is expected to be unique in the document. Only the first matching node is
    // updated.
    String quest_location="//quest [@id='" +quest_id+ "']";
    XmlNode quest_node=_quests_data.SelectSingleNode(quest_location);
    if (quest_node != null)
    {
      
      //This will never happen, as the attribute is always set to not completed, when quest data is populated
      if (quest_node.Attributes.GetNamedItem(STATE_KEY) == null)
      {
        return;
      }
      
      quest_node.Attributes[STATE_KEY].Value=state.ToString();
      List<TaskEventData> task_list_data=quest.config.task_command_table;
      foreach (TaskEventData  task_event_item in task_list_data)
      {
        TASK_EVENT ev_command=task_event_item.command;        
        // Builds a path such as tasks/task[@event='ENTER_ROOM' and @room_id='3']. usr_count is
        // left out because its value changes as the player progresses.
        String task_location="tasks/task[@event='"+ev_command.ToString()+"'";

        Dictionary<String,CommandAttributes> atts=task_event_item.attributes;

        foreach (KeyValuePair<String,CommandAttributes> kv in atts)
        {
          String task_command;
          CommandAttributes attri=kv.Value;
          task_command=attri.key;
          String task_command_val=attri.value;
          if (task_command != USER_ITEM_COUNT)//leave out user counts as attributes
          {
            String loc=" and @" + task_command +"='"+ task_command_val+"'";
            task_location=task_location + loc;
          }
        }
        task_location=task_location + "]";

        XmlNode task_completed_node=quest_node.SelectSingleNode(task_location);
        if (task_completed_node != null)
        {
          //Attribute might not exist maybe due to previous version.
          if (task_completed_node.Attributes.GetNamedItem("task_complete")!= null)
          {
            if (task_event_item.task_state == TASK_STATE.COMPLETED)
            {
              // Marked complete only. A task is never set back to "0" here.
              task_completed_node.Attributes["task_complete"].Value=QUEST_COMPLETED_VALUE;
            }
          }
          
          //Attribute might not exist, maybe form previous version
          if (task_completed_node.Attributes.GetNamedItem(USER_ITEM_COUNT) != null)
          {
            // Copies the in-memory count. The task's attribute list must contain usr_count, or the
            // indexer throws.
            task_completed_node.Attributes[USER_ITEM_COUNT].Value=atts[USER_ITEM_COUNT].value;
          }
        }
      }
    }
    saveQuestData();
  }

  /**Updates the Gui index to the respective quests and
   * saves the change in the filesystem */
  private void updateQuestIndex(String quest_id,uint index)
  {
    Quest q=_live_quests.FirstOrDefault(qst => qst.config.id==quest_id);
    if (q != null)
    {
      q.config.index=(int)index;
      String quest_location="//quest [@id='" +quest_id+ "']";
      XmlNode quest_node=_quests_data.SelectSingleNode(quest_location);
      if (quest_node != null)
      {
        // The quest node must already carry an index attribute. This method does not create one.
        quest_node.Attributes[GUI_INDEX].Value=index.ToString();
      }
      saveQuestData();
    }
  }

  int getEmptyIndex()
  {
    // Returns 0 when every slot is full. Callers check guiArrayHasSpace first.
    int new_index=0;
    for (int i=0; i < _gui_quest_array.Length; i++) 
    {
      Quest g=_gui_quest_array[i];
      if (g == null)
      {
        new_index=i;
        break;
      }
    }
    return new_index;
  }
  //Used when updating an existing gui thread with new thread
  bool guiArrayHasSpace()
  {
    bool has_space=false;
    for (int i=0; i < _gui_quest_array.Length; i++) 
    {
      Quest g=_gui_quest_array[i];
      if (g == null)
      {
        has_space=true;
        break;
      }
    }
    return has_space;
  }

  public Quest findQuest(String id)
  {
    Quest q=null;
    for (int i=0; i < _gui_quest_array.Length; i++) 
    {
      Quest g=_gui_quest_array[i];
      if (g != null)
      {
        if (g.config.id ==id)
        {
          // No break here, so the last matching slot wins if an id appears twice.
          q=g;
        }
      }
    }
    
    return q;
  }

  /** This looks up the LIVE and the GUI quest, 
   * as some quests were completed and were not added into LIVE queue. 
   * Use this for finding non entry node quests*/
  public Quest findQuestId(String id)
  {
    Quest q=null;
    for (int i=0; i < _all_quest_array.Count; i++)
    {
      Quest g=_all_quest_array[i];
      // The last match wins, the same as findQuest.
      if (g != null) { if (g.config.id == id) {  q=g; } }
    }
    return q;
  }

  void saveQuestData()
  {
    // Rewrites the whole document on every save. Saves happen on each state change, on completion
    // and on index updates.
    FileIO.saveFileToUserProfile(_quests_data.OuterXml,"quests",String.Empty,".xml");    
  }

  void saveGuiQuestData()
  {  
  }

  
  /**Called when all quests are loaded and done preocessing, when quest manager reaches this state*/
  void onQuestsLoaded()
  {
    BaseEvent evt=new BaseEvent(QUESTMANAGER_EVENT.ALL_QUESTS_LOADED.ToString());
    dispatchEvent(evt);
  }

  void loadQuests()
  {
    XmlDocument file_data=new XmlDocument();
    //Load Data from file
    
    TextAsset quests_asset = (TextAsset)Resources.Load("quests", typeof (TextAsset));

		// The bundled file is always parsed, even when a saved copy replaces it below.
		file_data.LoadXml(quests_asset.text);

    // On the first run there is no saved copy, so the bundled text is saved to start the player's
    // profile.
    bool saved_copy_exists=FileIO.fileExistsInUserStreamingAssets("quests","Users",".xml");
    if (saved_copy_exists == false)
    {
      //Make the Quest File
      FileIO.saveFileToUserProfile(quests_asset.text,"quests",String.Empty,".xml");
    
    }else{
      file_data.RemoveAll();
      file_data=new XmlDocument();
      string text_data=FileIO.loadXmlDataFromUserProfile("quests",String.Empty,".xml");
      // When a saved copy exists, its progress replaces the bundled data completely.
      file_data.LoadXml(text_data);
    }

    _quests_data=file_data;
    // Safe only because quests_asset.text has already been copied into the document.
    Resources.UnloadAsset(quests_asset);
    _quest_data_loaded=true;
    init();
  }

  /**Start Quest pack means to load the quests from the start tag "quest_pack"*/
  /* One quest from each metagroup is loaded and played. The other quest pack under those group wait 
   * till the previous groups quests are completed.
   * For dynamic quest loading. All the quests packs to be loaded are queued. Once the previous 
   * quest is happening, A corouinte keeps on poling the quest Manager to start the next quest
   * once the previous quest has finished. The quest pack is currently loaded 1 quest at a time.
   * */
#region quest_pack_loading
  public void processQuestPack(String id)
  {
	  // The pack id must exist. Otherwise quest_node is null and the next line throws.
	  String quest_pack_location="//quest_pack[@id='" +id+ "']";
    XmlNode quest_node=_quests_data.SelectSingleNode(quest_pack_location);
    XmlNodeList quest_list=quest_node.SelectNodes(QUEST_TAG);
    // A new thread number keeps this pack's quests apart from any pack still going live.
    _coroutine_threads++;
    StartCoroutine(parseGame(quest_list,false,_coroutine_threads));
  }

  public void activateQuest(String quest_id)
  {
    Quest q=_live_quests.FirstOrDefault(qst => qst.config.id==quest_id);
    if (q != null){
      // Only live quests can be accepted. Unknown ids are ignored.
      q.acceptQuest();
    }
  }

  public void completeQuest(string id)
  {
    Quest q=_live_quests.FirstOrDefault(qst => qst.config.id==id);
    if (q != null){
      // Runs the actions directly, whether or not the tasks are done.
      q.executeAction();
    }
  }
  #endregion
}
}
