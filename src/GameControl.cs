using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-level controller for the driving and racing layouts. Exposes itself through the static gc so
/// waypoints and UI buttons can reach the active level.
/// </summary>
public class GameControl : MonoBehaviour {
	
				// Static referes to everything struct
	public static GameControl gc;
	
	
				// Camera Scripts.
	public CameraSwingman camScript;
	public CameraSwingman senScript;


				// Levels - general.
	public int level;
	public int lvlType;			// 0 = Driving, 1 = Racing.
	
	
				// Levels - 0 = Driving.
				// ---------------------
	
				// Level status.
	public bool START = true;
	
	
				// Level panels.
	public GameObject pnlC1;
	public GameObject pnlC2;
	public GameObject[] btnUD;
	

				// Level obstacles.
	public carDriver plrCar;
	public wayPoint[] waypoints;
	public int activeWP;
	

				// Levels - 1 = Racing.					
				// --------------------

	public bool FINISH;
	public bool PAUSE;
	
	
				// Level panels.
	public GameObject pnlStart;
	public GameObject pnlPause;
	public GameObject pnlFinish;
	
	public GameObject objTimer;
	public GameObject btnNextLvl;
	
	public Text txtTime;
	public Text txtStart;
	public Text txtFinish;
	
	public AudioSource sndWP;

		
	public float IFW;	// impact forward/backward.
	public float IBW;	
	public float IL;	// impact left/right.
	public float IR;	
	

				// Impact parameters.
	public Slider sldIPW;
	public float IPW;	// impact power.
	
	
				// Debugging.
	public bool debug;
	
	
				// Racing values.
	private float gameTime;
	private int minutes;
	private float seconds;
	private string secondsDisp;			// What we will be showing in the head UI
	
		
	void Awake () {
		START=true;
		// Without the shared game data (scene started directly in the editor) the controller runs
		// in debug mode and keeps the level set in the inspector.
		if(DATA.gd==null) debug=true;
		gc=this;
		if(!debug) level=DATA.gd.currLevel;

	}
	
	
	// Use this for initialization
	void Start () {
		// Reads the slider before anything else so IPW holds a value from the first frame.
		setPower();
		
		camScript.target=plrCar.gameObject.transform;
		senScript.target=plrCar.gameObject.transform;
		
		setCar();		// Place our car at the first waypoint.

				// Racing element stuff
		gameTime=0;
		minutes=0;
		secondsDisp="00.0";
		
		pnlStart.SetActive(true);				
		if(lvlType==0) {
			
			txtStart.text="Have Fun";
			// Hides the timer, since it's completely obsolete
			objTimer.SetActive(false);
		
		}			
		else {
			txtStart.text="Complete the obstacle course as quick as you can";	
		}
		// If the last level was reached, hides the button that takes the player to next lvl
		if(!gc.debug){
			// Level 3 is treated as the last one here, so the next-level button is hidden from it
			// onward.
			if(DATA.gd.currLevel>=3){
				btnNextLvl.SetActive(false);
			}
		}
		// Checks if the Player chose the control type as Arrows or Steering Wheel
		if(!gc.debug && DATA.gd.optControlType==1){
			for(int i=0;i<btnUD.Length; i++){
				btnUD[i].SetActive(false);	
			}	
		}
		
		
		if(gc.debug){
			pnlC2.SetActive(false);
			pnlC1.SetActive(true);
		}
		else{
			// Steering on the other side swaps panels and shifts the power slider 64 units left to
			// follow it.
			if(DATA.gd.optSteerPos==1){
				pnlC2.SetActive(true);
				pnlC1.SetActive(false);
				RectTransform rt;
				rt =sldIPW.gameObject.GetComponent<RectTransform>();
				rt.localPosition+=new Vector3(-64f,0f,0f);
				
			}
			else{
				pnlC2.SetActive(false);
				pnlC1.SetActive(true);
			}
		}
	}
	
		
	public void setCar() {
		plrCar.resetCar(waypoints[activeWP].transform);
	}
	
	public void flipCar() {
		
		// Flipping is ignored while the start, pause or finish screen is up. Racing levels reset
		// to a waypoint instead of flipping in place.
		if(!START && !PAUSE && !FINISH) {
			if(lvlType==0) plrCar.flipCar();
			else resetCar();
			
		}
		
	}
	
	public void resetCar() {
		if(!START && !PAUSE && !FINISH) {
			// Respawns at the previous waypoint, the last one passed; at index 0 there is none
			// before, so the first one is used.
			if(activeWP==0) plrCar.resetCar(waypoints[activeWP].transform);
			else plrCar.resetCar(waypoints[activeWP-1].transform);
		}
	}
	

	public void pause() {
		if(!PAUSE&&!FINISH &&!START) {
				Time.timeScale=0;
				pnlPause.SetActive(true);
				PAUSE=true;
				plrCar.sndEngine.Stop();
		}
		else if(PAUSE) {
				// Unpausing restores 0.8 rather than 1, the same slowed scale the rest of the game
				// runs at.
				Time.timeScale=0.8f;
				pnlPause.SetActive(false);
				PAUSE=false;
				plrCar.sndEngine.Play();
		}
	}
	
	public void startLevel() {
		Time.timeScale=0.8f;
		pnlStart.SetActive(false);
		START=false;
	}	
	
	
	public void replayLevel() {
		
		Application.LoadLevel("levelload");
	}

	
	public void quitLevel() {
		DATA.gd.levelToLoad="menu";
		Application.LoadLevel("levelload");
	}	
	

// . . . . Impact . . . .


	public void setPower() {
		IPW=sldIPW.value;
	}
	

// . . . . New level . . . .	
	
	
	public void nextLevel() {
		DATA.gd.levelToLoad="levelN" +(1+(DATA.gd.currLevel)).ToString();
		DATA.gd.currLevel++;
		
		Application.LoadLevel("levelload");
		
			
	}
		
	
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape)) pause();	
		if (lvlType==1) countTime();
	}
	
	

// . . . . Driving - 0 . . . .

	public void wpNext() {
		// No sound for the first waypoint, which is the car's spawn point.
		if(activeWP!=0) sndWP.Play();

		if(activeWP<waypoints.Length-1) {
			
			activeWP++;
			waypoints[activeWP].turnON();
		}
		
		else {
		
			// FINISH is set before finish() so the timer stops and the recorded gameTime is final.
			FINISH=true;
			pnlFinish.SetActive(true);
			finish();
		}
	}
	
	

// . . . . Racing - 1 . . . .

	
	private void countTime() {
		if(!START && !PAUSE && !FINISH) {
			// The clock runs 1.2 times faster than scaled game time.
			gameTime += Time.deltaTime*1.2f;
		
			minutes = (int)gameTime / 60 ;
			seconds = gameTime % 60;
			// Rounded to tenths for display. Example: 75.37 gives minutes 1 and seconds 15.4,
			// shown as "1:15.4"; 63.0 gives "1:03.0".
			seconds = Mathf.Round(seconds*10f)/10f;
			if(seconds>=60) { minutes++; seconds=0; }
			
			secondsDisp = seconds.ToString();
			if(seconds<10) secondsDisp="0"+secondsDisp;
			if(seconds % 1 == 0)  secondsDisp+=".0";
			txtTime.text =""+ minutes.ToString() + ":" + secondsDisp;
		}
	}	
	
	public void finish() {
		
		// The first finish of a new furthest level always stores its time; later runs only
		// overwrite a lower time.
		if(PlayerPrefs.GetInt("lastLvlN")<level) {
			PlayerPrefs.SetInt("lastLvlN", level);
			PlayerPrefs.SetFloat("lvlTimeN"+level.ToString(),gameTime);
			
		}
		else if(gameTime<PlayerPrefs.GetFloat("lvlTimeN"+level.ToString())) {
			PlayerPrefs.SetFloat("lvlTimeN"+level.ToString(),gameTime);
			txtFinish.text="New stage record";
		}
	}
	
	
}
