using UnityEngine;

// Marks the tutorial spotlight ("SpotLightUI") made by CreateSprite.CreateSpotLight.
public class SpotLightScript : MonoBehaviour
{
}
