/*
 * Holds game options in one object that persists across scene loads and is exposed through the
 * static DATA.gd. Awake sets gd so other scripts can read it from their Start. Start loads the
 * options from PlayerPrefs and treats a stored 0, which is also GetInt's result for a missing key,
 * as unset.
 */
using UnityEngine;

public class DATA : MonoBehaviour {

    public string levelToLoad = "a";
    public int currLevel;
    public bool optMusicOn;
    public int optSteerRate;
    public int optSteerReturn;
    public int optControlType;
    public int optSteerPos;
    public int sccount;
    public float menuAS = 1f;
    public float menuLC = 2f;

    public static DATA gd;

    void Awake () {
        DontDestroyOnLoad(transform.gameObject);
        gd = this;
    }

    void screenShot() {
        Application.CaptureScreenshot("Screenshot"+sccount.ToString()+".png");
        sccount += 1;
    }

    void Start () {
        if (PlayerPrefs.GetInt("optSteerPos") == 0) {
            optSteerPos = 1;
        } else {
            optSteerPos = PlayerPrefs.GetInt("optSteerPos");
        }
        // A missing steer rate counts as a first run, so rate 2 and control type 0 are both
        // stored.
        if (PlayerPrefs.GetInt("optSteerRate") == 0) {
            PlayerPrefs.SetInt("optSteerRate", 2);
            optSteerRate = 2;
            optControlType = 0;
            PlayerPrefs.SetInt("optControlType",0);
        } else {
          optSteerRate = PlayerPrefs.GetInt("optSteerRate");
        }
        if (PlayerPrefs.GetInt("optSteerReturn") == 0) {
            PlayerPrefs.SetInt("optSteerReturn", 2);
            optSteerReturn = 2;
        } else {
          optSteerReturn = PlayerPrefs.GetInt("optSteerReturn");
        }
        // A stored 0 means music on; any other value turns it off.
        if (PlayerPrefs.GetInt("optMusicOn") == 0) {
            optMusicOn = true;
        } else {
          optMusicOn = false;
        }
        if (PlayerPrefs.GetInt("optControlType") == 0) {
            optControlType = 0;
        } else {
          optControlType = 1;
        }

        
    }
}
