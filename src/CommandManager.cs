using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using Path = System.IO.Path;

/// <summary>
/// Runs queued commands one per frame in a coroutine and requeues each that fails; it also caches
/// which requirements each command type needs.
/// </summary>
public class CommandManager : MonoBehaviour
{
    private Queue<ICommand> _command_queue;
    /// <summary>
    /// Guards against starting a second coroutine while one is still draining the queue.
    /// </summary>
    private bool _chewing_commands;

    private static readonly string XML_COMMAND_KEY = "command";
    private static readonly string XML_REQUIREMENT_KEY = "requires";
    private static readonly string XML_COMMAND_TYPE_KEY = "type";

    /// <summary>
    /// Path in persistent data; the requirements themselves are read from Resources.
    /// </summary>
    private string _command_requirement_list_path;

    private Dictionary<COMMAND, List<COMMAND_REQUIREMENT>> _command_requirement_cache;

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandManager"/> class.
    /// </summary>
    public CommandManager(){
	}
	
	// Use this for initialization
	void Awake () {

        _command_queue = new Queue<ICommand>();

        _command_requirement_cache = new Dictionary<COMMAND, List<COMMAND_REQUIREMENT>>();

        _chewing_commands = false;

        _command_requirement_list_path = Path.Combine(Application.persistentDataPath, "commandsRequirements.xml");
	}

    // Use this for initialization
    void Start()
    {
        loadCommandRequirements();
    }
	
	// Called once per fixed frame
	void FixedUpdate () {
        // is the command stack current active?
        if (!_chewing_commands && _command_queue != null)
        {
            // if there are commands in the queue, then start the coroutine for processing them
            if (_command_queue.Count > 0)
            {
                // Indicate to the thread to now start chewing commands
                _chewing_commands = true;
                // Force start the new thread
                StartCoroutine(startExecuting());
            }
        }
	}

    /// <summary>
    /// Used to queue up commands 
    /// </summary>
    /// <param name="item">Item.</param>
    public void Enqueue(ICommand item)
    {
        _command_queue.Enqueue(item);
    }

    /// <summary>
    /// Gets the command requirement.
    /// </summary>
    /// <returns>The command requirement.</returns>
    /// <param name="type">Type.</param>
    public List<COMMAND_REQUIREMENT> getCommandRequirement(COMMAND type)
    {
        List<COMMAND_REQUIREMENT> requirements = new List<COMMAND_REQUIREMENT>();
        // A type missing from the cache gives an empty list; a copy is returned so the cache stays
        // unchanged.
        if (_command_requirement_cache.ContainsKey(type))
        {
            //convert the collection to an enumerable list
            requirements = new List<COMMAND_REQUIREMENT>(_command_requirement_cache[type]);
        }
        return requirements;
    }

    /// <summary>
    /// Loads the command requirements.
    /// </summary>
    private void loadCommandRequirements()
    {
        XmlDocument command_req_xml = new XmlDocument();
        
        // A missing commandsRequirements asset leaves a null here, so the next line throws.
        TextAsset requirements_asset = (TextAsset)Resources.Load("commandsRequirements", typeof(TextAsset));
        command_req_xml.LoadXml(requirements_asset.text);
        Resources.UnloadAsset(requirements_asset);
        processCommandRequirementXml(command_req_xml);
    }
    
    /// <summary>
    /// Returns the xml template for the command_requirement list
    /// </summary>
    /// <returns></returns>
    private XmlDocument defaultCommandReqXml()
    {
        //<command type=""><requires></requires></command>
        XmlDocument xml = new XmlDocument();
        xml.LoadXml("<commandRequirements></commandRequirements>");
        string[] commands = Enum.GetNames(typeof(COMMAND));
        foreach (string com in commands)
        {
            //add the command element
            XmlElement elem = xml.CreateElement(XML_COMMAND_KEY);
            elem.SetAttribute(XML_COMMAND_TYPE_KEY, com);
            XmlNode command_node = xml.DocumentElement.AppendChild(elem);
            //add the require element
            elem = xml.CreateElement(XML_REQUIREMENT_KEY);
            command_node.AppendChild(elem);
            //find the requirement enum and assign it if there is one relevant to it
            //the below if else is truely awful and messy, but really, it only needs to be created once,
            //but it will need to be updated everytime a new Command has been added to the COMMAND enum of your liking
            if (com == COMMAND.ADD_SCRIPT.ToString())
            {
                elem.InnerXml = COMMAND_REQUIREMENT.SCRIPT_NAME.ToString();
            }else if(com == COMMAND.RENDER_SCENE.ToString())
            {
                elem.InnerXml = COMMAND_REQUIREMENT.SCENE_NAME.ToString();
            }
            else if (com == COMMAND.SPRITE_INVISIBLE.ToString())
            {
                elem.InnerXml = COMMAND_REQUIREMENT.SPRITE_NAME.ToString();
            }
            else if (com == COMMAND.SPRITE_VISIBLE.ToString())
            {
                elem.InnerXml = COMMAND_REQUIREMENT.SPRITE_NAME.ToString();
            }
            else if (com == COMMAND.DELETE_SCENE.ToString())
            {
                elem.InnerXml = COMMAND_REQUIREMENT.SCENE_NAME.ToString();
            }
            else if (com == COMMAND.LOAD_SCENE.ToString())
            {
                elem.InnerXml = COMMAND_REQUIREMENT.SCENE_NAME.ToString();
            }
            else
            {
                elem.InnerXml = COMMAND_REQUIREMENT.NONE.ToString();
            }
        }

        return xml;
    }

    /// <summary>
    /// Each command element needs a type attribute, and every requires text must parse as an enum
    /// name, or Enum.Parse throws.
    /// </summary>
    private void processCommandRequirementXml(XmlDocument xml)
    {
        XmlNode base_node = xml.DocumentElement;
        XmlNodeList command_list = base_node.SelectNodes(XML_COMMAND_KEY);
        if (command_list != null)
        {
            foreach (XmlNode com in command_list)
            {
                string com_type = com.Attributes[XML_COMMAND_TYPE_KEY].Value;
                XmlNodeList req_list = com.SelectNodes(XML_REQUIREMENT_KEY);
                List<COMMAND_REQUIREMENT> req_items = new List<COMMAND_REQUIREMENT>();
                foreach (XmlNode req in req_list)
                {
                    string req_com = req.InnerText;
                    COMMAND_REQUIREMENT key = (COMMAND_REQUIREMENT)Enum.Parse(typeof(COMMAND_REQUIREMENT), req_com);
                    //add the enum value to the list
                    req_items.Add(key);
                }
                //convert the command type to the enum and add it to the map
                COMMAND req_type = (COMMAND)Enum.Parse(typeof(COMMAND), com_type);
                // Add throws if the same command type appears twice in the XML.
                _command_requirement_cache.Add(req_type, req_items);
            }
        }
    }

    /// <summary>
    /// Executes the coroutine on queued commands
    /// </summary>
    private IEnumerator startExecuting()
    {
        yield return StartCoroutine(executeCommands());
        // Cleared only after the queue is empty, so FixedUpdate cannot start a second runner in
        // the meantime.
        _chewing_commands = false;
    }

    /// <summary>
    /// Executes the current commands that are in line
    /// </summary>
    private IEnumerator executeCommands()
    {
        // A command that never succeeds keeps this loop running forever, one try per frame, and
        // holds up every command behind it.
        while (_command_queue.Count != 0)
        {
            ICommand command_to_execute = _command_queue.Dequeue();
            if (command_to_execute.execute())
            {
                //successful execution go about your business
            }
            else
            {
                //requeue the command for another go
                _command_queue.Enqueue(command_to_execute);
            }
            // One command per frame keeps a long queue from stalling the frame.
            yield return null;
        }
        yield return null;
    }
}
