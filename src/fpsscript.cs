/*
 * Shows a frame-time readout in the top-left corner. Each frame's delta is smoothed into a running
 * average, then drawn as ms and fps with a font two percent of the screen height.
 */
using UnityEngine;

public class fpsscript : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moving average in which each frame moves 10% toward the latest delta; going from 0.02
        // toward 0.03 gives 0.021.
        deltaTime += (UnityEngine.Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = UnityEngine.Screen.width, h = UnityEngine.Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        UnityEngine.GUI.Label(rect, text, style);


    }
}
