/*
 * Keeps a smoothed frame time that moves 10% toward each new frame's delta and formats it as ms
 * and fps, while OnGUI labels the accelerometer x value.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

    float deltaTime = 0f;
    float msec = 0.0f;
    float fps = 0.0f;
    string text;

    void OnGUI() {
        Rect rect = new Rect(10, 10,100, 20 );
        Vector3 a = Input.acceleration;
        GUI.Label(rect, a.x.ToString());
    }
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
