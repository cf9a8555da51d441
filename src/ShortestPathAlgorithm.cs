/*
 * Moves this object along waypoints tagged "waypoint" from the last visited location to a chosen
 * CaseName. StartAndEnd or SetDestination looks up the start and destination waypoints by their
 * NearbyWay destination string. MoveTo then builds shortestPath by stepping greedily to the
 * neighbour nearest the goal, and Update walks the object along that list each frame.
 * previousLocation carries the end of one trip over as the start of the next, and on arrival the
 * Main object is sent onInvokeClearMapScreen.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShortestPathAlgorithm : MonoBehaviour
{
    public GameObject startObject;
    public GameObject destinationObject;
    public float speed = 0.5f;
    private bool move;

    public GameObject[] waypoints;
    public List<GameObject> shortestPath;

    public CaseName currentLocation;
    public CaseName previousLocation;

    int pathIndex = 0;

    private Vector3 _direction;

    // Use this for initialization
    void Start ()
    {
        // CheckForLastVisitedLocation searches by tag itself because waypoints is only filled
        // after this branch runs.
        if (Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.last_visited_location != string.Empty) {
            CheckForLastVisitedLocation ();    
        } else {
            previousLocation = CaseName.police_station;
        }
        waypoints = GameObject.FindGameObjectsWithTag("waypoint");
        pathIndex = 0;
    }

    void CheckForLastVisitedLocation()
    {
        GameObject[] waypointAux = GameObject.FindGameObjectsWithTag ("waypoint");
        if (waypointAux != null)
        {
            foreach (GameObject wayPoint in waypointAux)
            {
                NearbyWay thisWay = wayPoint.GetComponent<NearbyWay>();
                // If several waypoints share the saved destination, the last one found sets the
                // position. Enum.Parse runs only after a match and throws if the saved string is
                // not a CaseName member.
                if (thisWay.destination == Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.last_visited_location)
                {
                    previousLocation = (CaseName)Enum.Parse(typeof (CaseName), Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.last_visited_location);
                    currentLocation = previousLocation;
                    this.transform.localPosition = wayPoint.transform.localPosition;
                }
            }
        }
    }
    void OnEnable()
    {

    }

    void Update ()
    {
        if(move)
        {
            // Once pathIndex passes the last entry, the else branch resets _direction and ends the
            // trip.
            if(pathIndex < shortestPath.Count)
            { 
                // A waypoint within 1 local unit counts as reached. On the last one the map is
                // closed once, then pathIndex reaches Count and the next frame stops moving.
                if(Vector3.Distance(shortestPath[pathIndex].transform.localPosition, this.transform.localPosition) < 1) 
                {
                    if(pathIndex == shortestPath.Count - 1)
                    {
                        GameObject.Find("Main").SendMessage("onInvokeClearMapScreen",SendMessageOptions.DontRequireReceiver);
                    }
                    if(pathIndex >= shortestPath.Count)
                    {
                        move = false;
                    }
                    else 
                    {
                        pathIndex++;
                    }
                }
                else
                {
                    // MoveTowards does not overshoot its target. At speed 0.5 the object advances
                    // at most 0.5 local units per second until it is within 1 unit.
                    this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, shortestPath[pathIndex].transform.localPosition, speed * Time.deltaTime);
                }
             }
            else
            {
                _direction = Vector3.zero;
                move = false;
            }
        }
    }

    IEnumerator WaitForMove()
    {
        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Each step measures the world distance from every neighbour in nextPoint to the destination
    /// and takes the closest one. Ties go to the first neighbour, so for distances 4, 2, 2 index 1
    /// wins. Recursion stops when the chosen waypoint's name equals the destination's name, which
    /// also sets move. An empty nextPoint makes Min throw.
    /// </summary>
    public void MoveTo()
    {
        NearbyWay currentWaypoint = startObject.GetComponent<NearbyWay>();
        var distances = new float[currentWaypoint.nextPoint.Count];
        for (int i = 0; i < currentWaypoint.nextPoint.Count; i++)
        {
            distances[i] = Vector3.Distance(destinationObject.transform.position, currentWaypoint.nextPoint[i].transform.position);
        }
        int minPos = Array.IndexOf(distances, distances.Min());
        startObject = currentWaypoint.nextPoint[minPos];
        shortestPath.Add(startObject);
        if(startObject.name != destinationObject.name)
        {
            MoveTo();
        } 
        else
        {
            move = true;
        }
    }

    public float DistanceBetween(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b);
    }

    public void StartAndEnd(CaseName dest)
    {
        // The trip starts at pathIndex 0 with movement on, and dest becomes the start of the next
        // call.
        SetDestination(previousLocation.ToString(), dest, 0, true);
        previousLocation = dest;
    }

    public void SetDestination(string start, CaseName dest, int startIndex, bool startMoving)
    {
        Debug.Log("Setting Destinationfrom: "+ start + "To :" + dest.ToString());
        pathIndex = startIndex;
        move = startMoving;
        // When start and destination are the same, the map screen closes at once and nothing
        // moves.
        if(start == dest.ToString())
        {
            GameObject.Find("Main").SendMessage("onInvokeClearMapScreen",SendMessageOptions.DontRequireReceiver);
            move = false;
            return;
        }
        foreach (GameObject point in waypoints)
        {
            NearbyWay thisWay = point.GetComponent<NearbyWay>();
            if (thisWay.destination == dest.ToString()) 
            {
                destinationObject = point;
            }
            if(thisWay.destination == start.ToString())
            {
                startObject = point;
            }
        }
        // Both fields keep their values from earlier calls when no waypoint matches, so this
        // confirms that both ends belong to this request before a fresh path is built.
        if(destinationObject.GetComponent<NearbyWay>().destination == dest.ToString() && startObject.GetComponent<NearbyWay>().destination == start.ToString())
        {
            shortestPath = new List<GameObject>();
            MoveTo();
        } 
        else
        {
            move = false;
        }
    }
}
