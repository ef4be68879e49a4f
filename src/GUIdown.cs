/*
 * Places the down button as a square Screen.width/8 on a side. The margin is width/80 on screens
 * wider than 500 pixels, else 10. optSteerPos 1 puts the button at the left edge and any other
 * value at the right. At width 1600 that is a 200-pixel square with a 20-pixel margin.
 */
using UnityEngine;

public class GUIdown : MonoBehaviour {

    void Start() {
        if (DATA.gd.optSteerPos == 1) {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width/80,Screen.width/80,Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(10,10,Screen.width/8,Screen.width/8);
            }
        } else {
            if (Screen.width > 500) {
                guiTexture.pixelInset = new Rect(Screen.width-Screen.width/8-Screen.width/80,Screen.width/80,Screen.width/8,Screen.width/8);
            } else {
                guiTexture.pixelInset = new Rect(Screen.width-10-Screen.width/8,10,Screen.width/8,Screen.width/8);
            }
        }
    }
}
