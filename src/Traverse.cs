using UnityEngine;

// Marker component on the map's "Car"; the car's route is driven by ShortestPathAlgorithm beside it.
public class Traverse : MonoBehaviour
{
}
