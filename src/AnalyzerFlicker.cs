/*
 * Holds sound, sprite and frequency fields, but every lifecycle method here is empty.
 */
using UnityEngine;

public class AnalyzerFlicker : MonoBehaviour
{
    private AudioSource sound;
    private UISprite analyzer_color;
    private int freq = 512;

    void OnEnable()
    {
    }

    void Start()
    {
    }

    void FixedUpdate()
    {
    }
}
