/*
 * Places the left steering button and hides it under tilt control. With optSteerPos 1 it sits one
 * button and margin left of the right button: at width 1600, x = 1600 - 2*(20+200) = 1160, beside
 * GUIright at 1380. Otherwise it takes the left edge.
 */
using UnityEngine;

public class GUIleft : MonoBehaviour {

    void Start() {
        
        if (DATA.gd.optControlType == 1) {
            guiTexture.enabled = false;
        }

        if (DATA.gd.optSteerPos == 1) {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width-2*(Screen.width/80+Screen.width/8),Screen.width/80,Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(Screen.width-20-(2*Screen.width/8),10,Screen.width/8,Screen.width/8);
            }
        } else {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width/80,Screen.width/80,Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(10,10,Screen.width/8,Screen.width/8);
            }
        }
    }
}
