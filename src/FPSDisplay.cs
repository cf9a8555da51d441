/*
 * Shows a smoothed frame time, the frames per second and a build version label near the top left,
 * drawn with immediate-mode GUI.
 */
using UnityEngine;


public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    public string ver;
    void Update()
    {
        // Moves the average 10% toward the latest frame time each frame; for example, 0.020 with a
        // 0.030 frame becomes 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {

        int w = Screen.width, h = Screen.height;

        GUIStyle screen_style = new GUIStyle();

        Rect versionRect = new Rect(0, 100, w, h * 2 / 100);
        Rect rect = new Rect(0, 120, w, h * 2 / 100);
        screen_style.alignment = TextAnchor.UpperLeft;
        // The font size is 3% of screen height with integer division, so a 1080-pixel-high screen
        // gives 32.
        screen_style.fontSize = h * 3 / 100;
        screen_style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, screen_style);
        GUI.Label(versionRect, "Build ver :: "+ver, screen_style);
    }
}
