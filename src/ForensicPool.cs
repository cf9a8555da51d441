/*
 * Two config classes each pair an instance name with a GameObject, and ForensicPool is a component
 * that sets three flags to their starting values in Start and does nothing per frame.
 */
using UnityEngine;

public class ForensicPoolConfig
{
    public string instance_name;
    public GameObject forensic_go;
}

public class LocationPoolConfig
{
    public string instance_name;
    public GameObject location_go;
}

public class ForensicPool : MonoBehaviour
{

    private bool _to_listen;
    private bool _is_used;
    private bool _is_found;
    // Use this for initialization
    void Start()
    {

        _to_listen = true;
        _is_used = false;
        _is_found = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
