/*
 * Stores one item's settings as read-only strings together with a growing list of scene action
 * commands. The constructor copies the given values and turns null position strings into empty
 * ones. addAction wraps each command and its attribute dictionary in a SceneActionCommandData and
 * appends it to action_command_table in call order.
 */
using System.Collections.Generic;

public class HiddenObjectItemsConfig
{
    private string _id;
	private string _instance_name;
	private string _label_name;
	private string _position_x;
	private string _position_y;
	private string _position_z;
	private string _command;
    private string _found;
    private List<SceneActionCommandData> _action_command_table;

    public HiddenObjectItemsConfig(string id,string instance_name, string label_name, 
                                   string position_x, string position_y, string position_z,
                                     string command, string found)
    {
        _action_command_table = new List<SceneActionCommandData>();
        _id = id;
		_instance_name = instance_name;
		_label_name = label_name;
		_found = found;

        // Only the positions are null-guarded; id, names, command and found are stored as given
        // and may still be null.
        if(position_x == null) position_x = string.Empty;
        if(position_y == null) position_y = string.Empty;
        if(position_z == null) position_z = string.Empty;
		
		_position_x = position_x;
		_position_y = position_y;
		_position_z = position_z;
		_command = command;
	}

    #region PROPERTIES
    public string id
    {
        get
        {
            return _id;
        }
    }

	public string instance_name 
	{
		get {
			return _instance_name;
		}
	}
	
	public string label 
	{
		get {
			return _label_name;
		}
	}

	public string position_x
	{
		get{
			return _position_x;
		}
	}
	
	public string position_y
	{
		get{
			return _position_y;
		}
	}
	
	public string position_z
	{
		get{
			return _position_z;
		}
	}

	
	public string command 
	{
		get {
			return _command;
		}
	}

    public string found
    {
        get
        {
            return _found;
        }
    }
	
	/// <summary>
	/// Returns the field itself, so callers that add or remove entries change this item's table
	/// directly.
	/// </summary>
	public List<SceneActionCommandData> action_command_table 
	{
		get{
            return _action_command_table;
		}
	}

    #endregion

    #region PUBLIC_FUNCTIONS
    public void addAction(SCENE_ACTION_COMMAND scene_action_cmd, Dictionary<string, SceneCommandAttributes> scene_action_attr_list)
    {
        SceneActionCommandData actionCommand = 
            new SceneActionCommandData(scene_action_cmd, scene_action_attr_list);
        _action_command_table.Add(actionCommand);
    }
    #endregion


}
