/*
 * Runs one level's lifecycle around the static START, PAUSE, END and FAIL flags. Start resets
 * those flags, sets Time.timeScale to 0 and shows the start panel. Update advances and formats the
 * clock only while every flag is false, and shows panels according to which flags are set. The
 * button handlers change the flags and the time scale, and load scenes through "levelload" after
 * writing DATA.gd.levelToLoad. Play runs at a time scale of 0.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainControl : MonoBehaviour {
	
	// Levels
	public int level;
	public string levelType; //car, soccer, free
	public Car carScript;
	public Texture boostBtn;
	public float gameTime;
	
	private int minutes;
	private float seconds;
	private string secondsDisp;

	/// <summary>
	/// Static fields keep their values across scene loads, so Start must reset all four for each
	/// new level.
	/// </summary>
	public static bool START,PAUSE,END,FAIL;
	
	public static MainControl mc;
	

	public string endMsg;
	public int rpCount;
	
	// Timeshow
	public  Text showTime;
	public Text endMsgText;
	public Text startText;
	
	
	
	
	// Button appearences
	public GameObject StartMianBan;
	public GameObject PauseMianBan;
	public GameObject EndMianBan;
	public GameObject LeftOrRight;
	public GameObject UpOrDown;
	public GameObject MainControlAudio;

	
	void Awake () {
		mc = this;
	}

	
	/// <summary>
	/// Keeps two records. "lastLvl"/"lvlTime" stores the time on the first finish of a level above
	/// the last one reached, and after that only a faster time. "timeL" is checked separately;
	/// GetFloat returns 0 for a missing key, so the first finish always counts as a new stage
	/// record.
	/// </summary>
	public void Finished(){
		if (PlayerPrefs.GetInt("lastLvl")< level){
			PlayerPrefs.SetInt("lastLvl", level);
			PlayerPrefs.SetFloat("lvlTime"+level.ToString(),gameTime);
			
		}else if(gameTime < PlayerPrefs.GetFloat("lvlTime"+level.ToString())){
			PlayerPrefs.SetFloat("lvlTime"+level.ToString(),gameTime);
		}
		
		if(PlayerPrefs.GetFloat("timeL"+level.ToString())==0){
			PlayerPrefs.SetFloat("timeL"+level.ToString(), gameTime);
			endMsgText.GetComponent<Text>().text="New stage record";
		}else if (PlayerPrefs.GetFloat("timeL"+level.ToString())> gameTime){
			PlayerPrefs.SetFloat("timeL"+level.ToString(), gameTime);
			endMsgText.GetComponent<Text>().text="New stage record";
		}
	}
	
	
	
	
	// Use this for initialization
	void Start () {
		
		SochoSdk.Instance.ShowInterstitial();
		
		START = true;
		PAUSE = false;
		END = false;
		FAIL = false;
		
		PauseMianBan.gameObject.SetActive(false);
		EndMianBan.gameObject.SetActive(false);
		StartMianBan.gameObject.SetActive(true);

		// Stop time, pause the game
		Time.timeScale = 0;
		
		gameTime=0;
		minutes=0;
		
		secondsDisp="00.0";
		endMsgText.GetComponent<Text>().text="Stage complete, good job";
		
		
		// Only the number of objects tagged "resetPoint" is kept.
		rpCount = 0;
		foreach(GameObject i in GameObject.FindGameObjectsWithTag("resetPoint")){
			rpCount +=1;
		}
		
		
		if(DATA.gd.optMusicOn){
			 MainControlAudio.audio.Play ();
		}
		
		//button appearence
		if(DATA.gd.optControlType == 1){
			// accelerometer
			LeftOrRight.gameObject.SetActive(false);
		}
		// Value 1 mirrors the layout: left/right moves to the bottom-right anchor and up/down to
		// the bottom-left, with their x offsets negated.
		if(DATA.gd.optSteerPos==1){
			LeftOrRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(-142.0f,67.13806f);
			LeftOrRight.GetComponent<RectTransform>().anchorMin = new Vector2(1.0f,0.0f);	
			LeftOrRight.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f,0.0f);
			
			UpOrDown.GetComponent<RectTransform>().anchoredPosition = new Vector2(71.20001f,135.218f);
			UpOrDown.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f,0.0f);	
			UpOrDown.GetComponent<RectTransform>().anchorMax = new Vector2(0.0f,0.0f);
		}else{
			LeftOrRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(142.0f,67.13806f);
			LeftOrRight.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f,0.0f);	
			LeftOrRight.GetComponent<RectTransform>().anchorMax = new Vector2(0.0f,0.0f);
			
			UpOrDown.GetComponent<RectTransform>().anchoredPosition = new Vector2(-71.20001f,135.218f);
			UpOrDown.GetComponent<RectTransform>().anchorMin = new Vector2(1.0f,0.0f);	
			UpOrDown.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f,0.0f);
		}
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		// The pause panel is not shown here; the check further down shows it only when START and
		// END are false.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			PAUSE = true;
			Time.timeScale = 0;
			carScript.audioPause();
			SochoSdk.Instance.ShowInterstitial();
		}
		
		
		
		if(!PAUSE && !END && !START && !FAIL) {
			// deltaTime is already scaled by timeScale, so at 0.8 the clock gains about 0.96
			// seconds per real second. For example, gameTime 59.97 gives seconds 59.97, which
			// rounds to 60.0; the rollover below then makes it 1 minute 0, displayed "1:00.0".
			gameTime += Time.deltaTime*1.2f;
			minutes = (int)gameTime / 60;
			seconds = gameTime % 60;
			seconds = Mathf.Round(seconds*10) / 10;
			if(seconds>=60) { minutes++; seconds=0; }
			secondsDisp = seconds.ToString();
			// A leading zero is added below 10, and ".0" is added to whole values, so 7.5 shows
			// "07.5" and 7 shows "07.0".
			if(seconds<10) secondsDisp="0"+secondsDisp;
			if( seconds % 1 == 0)  secondsDisp+=".0";
		}
		
		if(PAUSE && !START && !END){
			PauseMianBan.gameObject.SetActive(true);
		}
		
		if(levelType != "free"){
			showTime.GetComponent<Text>().text =""+ minutes.ToString() + ":" + secondsDisp;
		}
		
		
		
		
		
		if(START){
			if(levelType=="soccer"){
				startText.GetComponent<Text>().text="Push the ball through the obstacle course to finish";
			}else if(levelType == "free"){
				startText.GetComponent<Text>().text="Have fun";
			}else{
				startText.GetComponent<Text>().text="Complete the obstacle course as quick as you can";
			}
			StartMianBan.gameObject.SetActive(true);
		}
		
		if(END){
			EndMianBan.gameObject.SetActive(true);
			SochoSdk.Instance.ShowInterstitial();
		}
		
		
		
	}
	
	
	
	
	
	public void resetBtnEvent(){
		if(!PAUSE && !END && !START && !FAIL && !carScript.isCrashed) {
			carScript.resetCar();
		}
	}
	
	public void pauseBtnEvent(){
		PAUSE=true;
		Time.timeScale=0;
		carScript.audioPause();
		PauseMianBan.gameObject.SetActive(true);
		
		
	}
	
	
	/// <summary>
	/// Resumes at the same 0.8 time scale that start_play uses.
	/// </summary>
	public void pause_playBtnEvent(){
		Time.timeScale = 0.8f;
		
		PAUSE=false;
		carScript.audioUnPause();
		PauseMianBan.gameObject.SetActive(false);
	}
	
	public void pause_closeBtnEvent() {
		DATA.gd.levelToLoad="menu";
		Application.LoadLevel("levelload");
		PauseMianBan.gameObject.SetActive(false);
	}
	
	
	
	
	public void end_replay(){
		DATA.gd.levelToLoad="level"+ level.ToString();
		Application.LoadLevel("levelload");
		
		EndMianBan.gameObject.SetActive(false);
	}
	
	public void end_next(){
		
		// Levels are capped at 15; on 15 or above, the call only hides the end panel.
		if (level<15){
			DATA.gd.levelToLoad="level"+(level+1).ToString();
			EndMianBan.gameObject.SetActive(false);
			Application.LoadLevel("levelload");
		}
		EndMianBan.gameObject.SetActive(false);

	}
	
	public void end_close() {
		DATA.gd.levelToLoad="menu";
		Application.LoadLevel("levelload");
		EndMianBan.gameObject.SetActive(false);
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Clearing START lets Update's clock begin counting on the next frame.
	/// </summary>
	public void start_play(){
		Time.timeScale = 0.8f;
		START=false;
		PAUSE=false;
		
		carScript.audioUnPause();
		carScript.audioUnPause2();
		StartMianBan.gameObject.SetActive(false);
	}
	
	public void start_close() {
		DATA.gd.levelToLoad="menu";
		Application.LoadLevel("levelload");
		StartMianBan.gameObject.SetActive(false);
	}
	
	

	
}
