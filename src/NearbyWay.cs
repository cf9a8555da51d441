using UnityEngine;
using System.Collections.Generic;

public class NearbyWay : MonoBehaviour
{
    public List<GameObject>nextPoint;
    public string destination;
    
    public Vector3 localPosition;
    public Vector3 globalPosition;

	// Use this for initialization
	void Start ()
    {
        // These are snapshots from Start; later transform moves do not update them.
        localPosition = transform.localPosition;
        globalPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
