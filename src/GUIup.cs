/*
 * Places the up button above the down button, on the side chosen by optSteerPos. It keeps the same
 * x and uses y = size + 2*margin. At width 1600 that is 240, leaving one 20-pixel margin above the
 * down button's 200-pixel square.
 */
using UnityEngine;

public class GUIup : MonoBehaviour {

    void Start() {
        if (DATA.gd.optSteerPos == 1) {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width/80,(Screen.width/8)+(2*Screen.width/80),Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(10,(20+Screen.width/8),Screen.width/8,Screen.width/8);
            }
        } else {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width-Screen.width/8-Screen.width/80,(Screen.width/8)+(2*Screen.width/80),Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(Screen.width-10-Screen.width/8,(20+Screen.width/8),Screen.width/8,Screen.width/8);
            }
        }
    }
}
