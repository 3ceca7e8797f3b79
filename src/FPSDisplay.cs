/*
 * Shows a smoothed frame time and FPS in the top-left corner; Update blends each frame's duration
 * into a running average and OnGUI renders it.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 1000;
    }

    // Update is called once per frame
    void Update()
    {
        // Exponential smoothing with weight 0.1: an average of 0.020 and a 0.010 frame give 0.019.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 50);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 50;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
