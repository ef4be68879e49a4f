/*
 * Runs one level's session: it keeps a scaled play clock, draws immediate-mode panels for the
 * start, pause, end and crash states, and saves best times to PlayerPrefs in Finished. Start sets
 * START and freezes time (timeScale 0), so the clock stays at zero until a play button clears
 * START and sets timeScale to 0.8. Update advances and formats the clock only while none of the
 * START, PAUSE, END and FAIL flags (static members of MainControl) is set, and OnGUI copies that
 * text into showTime. Navigation goes the same way from the OnGUI buttons and from the public
 * button handlers: set DATA.gd.levelToLoad, then load the "levelload" scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static MainControl;

public class MainControl1 : MonoBehaviour {
	
	public static MainControl1 mc;
	//VARIABLES MANAGED BY THE SCRIPT AT RUNTIME
	public int level, rpCount = 0;
	/// <summary>
	/// Compared against "free" and "soccer"; any other value gets the timed obstacle-course layout.
	/// </summary>
	public string levelType;
	public Car carScript;
	public Texture messageBoard, timeBoard, boostBtn, playBtn, closeBtn, replayBtn, nextBtn, resetBtn;
	/// <summary>
	/// Scaled seconds since play began (see Update), not real time.
	/// </summary>
	public float gameTime;
	private int minutes;
	private float seconds;
	private string secondsDisp;
	//PUBLIC GUI STYLES
	public GUIStyle msgBgStyle, msgBtnStyle, hudTime, timeBoardSt;
	public GUIStyle textStyle;
	/// <summary>
	/// Starts as the plain completion text set in Start; Finished swaps in the record text only
	/// when a stage record is beaten.
	/// </summary>
	public string endMsg;

	// Text Object
	public Text showTime;

	// MianBan
	public GameObject PauseMianBan;
	public GameObject EndMianBan;

	//***THIS FUNCTION CREATES A SINGLETON***
	void Awake()
	{
		// The most recently awakened instance wins. The state flags are MainControl's, shared with
		// Car, Finish and CameraSwingman, and reset in Start.
		mc = this;
	}
	
	public void Finished() {
		// GetInt returns 0 for a missing key, so the first clear of any level above the highest
		// recorded one stores that level and its time unconditionally; a repeat clear only lowers
		// lvlTime.
		if (PlayerPrefs.GetInt ("lastLvl") < level) {
			PlayerPrefs.SetInt ("lastLvl", level);
			PlayerPrefs.SetFloat ("lvlTime" + level.ToString (), gameTime);
		} else {
			if (gameTime < PlayerPrefs.GetFloat ("lvlTime" + level.ToString ())) {
				PlayerPrefs.SetFloat ("lvlTime" + level.ToString (), gameTime);
			}
		}
		// Record each stage's time record.
		if (PlayerPrefs.GetFloat ("timeL" + level.ToString ()) == 0) {
			PlayerPrefs.SetFloat ("timeL" + level.ToString (), gameTime);
			endMsg = "New stage record";
		} else {
			if (PlayerPrefs.GetFloat ("timeL" + level.ToString ()) > gameTime) {
				PlayerPrefs.SetFloat ("timeL" + level.ToString (), gameTime);
				endMsg = "New stage record";
			}
		}
	}
	
	//GUI RENDERING FUNCTION
	void OnGUI() {
		GUILayoutOption[] opBoard;
		//reset car button
		if(GUI.Button(new Rect(10, 150,Screen.width/15,Screen.width/15),resetBtn,msgBtnStyle)) {
			// Resets are ignored while any panel is up or the car has crashed.
			if(!PAUSE && !END && !START && !FAIL && !carScript.isCrashed) carScript.resetCar();
		}
		
		//top row
		if (levelType != "free") {
		
			GUILayout.BeginArea (new Rect (0, 0, Screen.width, (Screen.height / 12)));
			GUILayout.BeginVertical ();
			GUILayout.FlexibleSpace ();
				GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace ();
				opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/5)};

				GUILayout.Box (timeBoard, timeBoardSt, opBoard);
				GUILayout.FlexibleSpace ();
				GUILayout.EndHorizontal ();
				GUILayout.FlexibleSpace ();
			GUILayout.EndVertical ();
			GUILayout.EndArea ();
			
			// This area only positions nothing; its one effect is pushing the formatted clock into
			// the Text component, which happens on every OnGUI call, possibly several per frame.
			GUILayout.BeginArea (new Rect (0, 0, Screen.width, (Screen.height / 16)));
			GUILayout.BeginVertical ();
			GUILayout.FlexibleSpace ();
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();

			showTime.GetComponent<Text> ().text = minutes.ToString () + ":" + secondsDisp;
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
			GUILayout.FlexibleSpace ();
			GUILayout.EndVertical ();
			GUILayout.EndArea ();
		}
		//////////messages
		if(START) {
			GUILayout.BeginArea(new Rect(Screen.width/2 - Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
			GUILayout.FlexibleSpace();
			if (levelType == "soccer") {
				GUILayout.Box ("Push the ball through the obstacle course to finish", textStyle);
			} else if (levelType == "free") {
				GUILayout.Box ("Have fun", textStyle);
			} else {
				GUILayout.Box ("Complete the obstacle course as quick as you can", textStyle);
			}
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(playBtn,msgBtnStyle,opBoard)) {
				// Play runs at 0.8 speed; with Update's 1.2 factor the clock advances about 0.96 s
				// per real second.
				Time.timeScale = 0.8f;
				START = false;
				PAUSE = false;
				carScript.audioUnPause();
				carScript.audioUnPause2();
			}
			GUILayout.FlexibleSpace();
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(closeBtn,msgBtnStyle,opBoard)) {
				DATA.gd.levelToLoad = "menu";
				Application.LoadLevel("levelload");
			}
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
			GUILayout.Space(20);
			GUILayout.EndArea();
		}
		
		if(PAUSE && !START && !END) {
			GUILayout.BeginArea(new Rect(Screen.width/2 - Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Box("Game paused", textStyle);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(playBtn,msgBtnStyle,opBoard)) {
				Time.timeScale = 0.8f;
				PAUSE = false;
				carScript.audioUnPause();
			}
			GUILayout.FlexibleSpace();
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(closeBtn,msgBtnStyle,opBoard)) {
				DATA.gd.levelToLoad = "menu";
				Application.LoadLevel("levelload");
			}
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
			GUILayout.Space(20);
			GUILayout.EndArea();
			// If the play button above just cleared PAUSE, this hides the panel in the same pass.
			PauseMianBan.gameObject.SetActive(PAUSE);
		}
		
		if(END) {
			GUILayout.BeginArea(new Rect(Screen.width/2 - Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Box(endMsg, textStyle);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(replayBtn,msgBtnStyle,opBoard)) {
				DATA.gd.levelToLoad = "level"+level.ToString();
				Application.LoadLevel("levelload");
			}
			GUILayout.FlexibleSpace();
			// No next button past level 15.
			if (level < 15) {
				opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
				if (GUILayout.Button(nextBtn,msgBtnStyle,opBoard)) {
					DATA.gd.levelToLoad = "level"+(level+1).ToString();
					Application.LoadLevel("levelload");
				}
			}
			GUILayout.FlexibleSpace();
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(closeBtn,msgBtnStyle,opBoard)) {
				DATA.gd.levelToLoad = "menu";
				Application.LoadLevel("levelload");
			}
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
			GUILayout.Space(20);
			GUILayout.EndArea();
			EndMianBan.gameObject.SetActive(true);
		}

		if(FAIL) {
			GUILayout.BeginArea(new Rect(Screen.width/2 - Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Box("You have crashed", textStyle);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(replayBtn,msgBtnStyle,opBoard)) {
				// Free-roam levels reload under the "freeroam" scene prefix instead of "level".
				if (levelType == "free") {
					DATA.gd.levelToLoad = "freeroam"+level.ToString();
					Application.LoadLevel("levelload");
				} else {
					DATA.gd.levelToLoad = "level"+level.ToString();
					Application.LoadLevel("levelload");
				}
			}
			GUILayout.FlexibleSpace();
			opBoard = new GUILayoutOption[] {GUILayout.Width(Screen.width/12),GUILayout.Height(Screen.width/12)};
			if (GUILayout.Button(closeBtn,msgBtnStyle,opBoard)) {
				DATA.gd.levelToLoad = "menu";
				Application.LoadLevel("levelload");
			}
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
			GUILayout.Space(20);
			GUILayout.EndArea();
		}
	}
	
	void Start() {
		START = true;
		PAUSE = false;
		END = false;
		FAIL = false;

		PauseMianBan.gameObject.SetActive (false);
		EndMianBan.gameObject.SetActive (false);
		// Freezing time here holds physics and the clock until the start panel's play button.
		Time.timeScale = 0;
		gameTime = 0;
		minutes = 0;
		secondsDisp = "00.0";
		endMsg = "Stage complete, good job";
		rpCount = 0;
		
		// Font sizes follow screen width, e.g. 1920 px gives 64 for text and 76 for the clock.
		textStyle.fontSize = Screen.width/30;
		hudTime.fontSize = Screen.width/25;
		
		GameObject[] RP;
		
		RP=GameObject.FindGameObjectsWithTag("resetPoint");
		foreach (GameObject r in RP) {
			rpCount ++;
		}
		
		// Music plays through this GameObject's audio component only when the option is on.
		if(DATA.gd.optMusicOn) audio.Play();
	}
	
	//**** Update Time ****
	void Update() {

		// Escape pauses in any state, including during the start or end panels.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			PAUSE = true;
			Time.timeScale = 0;
			carScript.audioPause();
		}
		if(!PAUSE && !END && !START && !FAIL) {
			// Multiplying by 1.2 offsets the 0.8 time scale set on play.
			gameTime += Time.deltaTime * 1.2f;

			// The cast applies to gameTime before dividing, so 125.37 gives 125 / 60 = 2 minutes.
			minutes = (int)gameTime / 60;

			seconds = gameTime % 60;
			// Rounds to one decimal: 5.37 becomes 5.4, shown as "05.4".
			seconds = Mathf.Round(seconds * 10) / 10;
			// Rounding can reach 60, e.g. 59.97 rounds to 60.0; this rolls it into the next minute
			// so the display reads 1:00.0, not 0:60.
			if (seconds >= 60f) { minutes++; seconds = 0f; }
			secondsDisp = seconds.ToString ();
			if (seconds < 10f) {
				secondsDisp = "0" + secondsDisp;
			}
			// Whole numbers print without a decimal, so ".0" is appended to keep the mm:ss.s
			// width.
			if (seconds % 1f == 0) {
				secondsDisp = secondsDisp + ".0";
			}
		}
	}

	/// <summary>
	/// Same guard as the OnGUI reset button, for a UI button.
	/// </summary>
	public void resetBtnEvent() {
		if(!PAUSE && !END && !START && !FAIL && !carScript.isCrashed) carScript.resetCar();
	}

	/// <summary>
	/// Same as the Escape path in Update, plus opening the pause panel.
	/// </summary>
	public void pauseBtnEvent () {
		PAUSE = true;
		Time.timeScale = 0;
		carScript.audioPause();

		// Open Pause MianBan
		PauseMianBan.gameObject.SetActive(true);
	}
	public void pause_playBtnEvent() {
		Time.timeScale = 0.8f;
		PAUSE = false;
		carScript.audioUnPause();

		// Close Pause MianBan
		PauseMianBan.gameObject.SetActive(false);
	}
	/// <summary>
	/// The statements after LoadLevel still run, because the scene change takes effect later.
	/// </summary>
	public void pause_closeBtnEvent() {
		DATA.gd.levelToLoad = "menu";
		Application.LoadLevel("levelload");

		// Close Pause MianBan
		PauseMianBan.gameObject.SetActive(false);
	}

	public void end_replay(){
		DATA.gd.levelToLoad = "level"+level.ToString();
		Application.LoadLevel("levelload");

		EndMianBan.gameObject.SetActive (false);
	}

	/// <summary>
	/// Does nothing on level 15 or above, matching the hidden next button in OnGUI.
	/// </summary>
	public void end_next(){
		if (level < 15) {
			DATA.gd.levelToLoad = "level"+(level+1).ToString();
			EndMianBan.gameObject.SetActive(false);
			Application.LoadLevel("levelload");

		}
	}
	public void end_close(){
		DATA.gd.levelToLoad = "menu";
		Application.LoadLevel("levelload");

		EndMianBan.gameObject.SetActive (false);
	}
}
