/*
 * Places the right steering button and hides it under tilt control. With optSteerPos 1 it sits at
 * the right edge, at x = width - margin - size (1380 at width 1600). Otherwise it sits right of
 * the left button, at 2*margin + size. Sizes and margins match the other button scripts.
 */
using UnityEngine;

public class GUIright : MonoBehaviour {

    void Start() {
        if (DATA.gd.optControlType == 1) {
            guiTexture.enabled = false;
        }
        if (DATA.gd.optSteerPos == 1) {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width-Screen.width/80-Screen.width/8,Screen.width/80,Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(Screen.width-10-Screen.width/8,10,Screen.width/8,Screen.width/8);
            }
        } else {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(2*Screen.width/80+Screen.width/8,Screen.width/80,Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(20+Screen.width/8,10,Screen.width/8,Screen.width/8);
            }
        }
    }
}
