/*
 * Runs the main menu screen: it shows one panel at a time, keeps the options screen in step with
 * the settings held in DATA.gd, and starts levels. Each option setter clamps its value in DATA.gd,
 * saves it to PlayerPrefs and calls prepareOptMenu, which rewrites the option labels from DATA.gd.
 * Stage buttons are locked or allowed against the highest stage index saved in PlayerPrefs, and
 * every load method stores a scene name in DATA.gd.levelToLoad before switching to the levelload
 * scene.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public GameObject[] uiPanels;
	public GameObject[] optRRGroup;
	public Text txtMusic;
	public Text txtControlType;
	public Text txtSteerPos;
	public Text txtSteerRate;
	public Text txtReturnRate;
	public GameObject[] btnLevel;
	public GameObject[] btnLevelN;
	public Sprite btnLocked;
	public GameObject[] rrElements;
	public GameObject pnlAdvert;
	public GameObject btnAd1;
	public GameObject btnAd2;
	public GameObject btnB1;
	public GameObject btnB2;
	public GameObject btnB3;

	void Start(){
		setMenuPanel(0);
		if (DATA.gd.optMusicOn == true){
			audio.Play();
		}else{
			audio.Stop();
		}

		if ( ! Application.isEditor ){
			DATA.gd.menuLC += 1.0f;
			// menuLC was just raised by one, so it is at least 1 here when it starts at zero or
			// above; menuAS rises only while it is under 30% of menuLC, e.g. 2/10 = 0.2 makes it
			// 3, while 3/10 = 0.3 leaves it.
			if ( ( DATA.gd.menuAS / DATA.gd.menuLC) <0.3f ){
				DATA.gd.menuAS += 1.0f;
			}
		}

	}

	public void clickAd(int n){
	}

	public void clickBanner(string url){
		Application.OpenURL(url);
	}

	public void exitGame(){
		Application.Quit();		
	}

	public void loadFreeLvl(string ln){
		DATA.gd.levelToLoad = ln;
		Application.LoadLevel(   "levelload"   );	
	}

	public void loadStageLvl(int n){
		int lvl = PlayerPrefs.GetInt("lastLvl");
		// n counts from 1 and lastLvl from 0, so stage n opens when n-1 <= lastLvl; with lastLvl 4
		// stages 1 to 5 load, and a missing key reads as 0, leaving only stage 1.
		if ( n-1 <= lvl ){
			DATA.gd.levelToLoad = "level"+n.ToString();
			Application.LoadLevel(   "levelload"   );					
		};
	}



	public void loadStageLvlN(int n){
		int lvl = PlayerPrefs.GetInt("lastLvlN");
		if (n-1 <= lvl){
			// Unlike loadStageLvl, this path also records the stage number in DATA.gd.currLevel.
			DATA.gd.currLevel = n;
			DATA.gd.levelToLoad = "levelN"+n.ToString();
			Application.LoadLevel(   "levelload"   );					
		};		

	}

	
	public void prepareLvlMenu(){
		int lvl = PlayerPrefs.GetInt("lastLvl");
		// Button index i is stage i+1, so locking i > lastLvl matches the n-1 <= lastLvl test in
		// loadStageLvl; btnLevel needs at least 15 entries.
		for (int i=0;i<15;i++){
			if (i>lvl){
				btnLevel[i].GetComponentInChildren<Image>().sprite=btnLocked;
				btnLevel[i].GetComponentInChildren<Text>().text = string.Empty;
			};
		}
	}

	public void prepareLvlMenuN(){
		int lvl = PlayerPrefs.GetInt("lastLvlN");

		// Same rule over three buttons, using the separate lastLvlN key and btnLevelN.
		for (int i=0;i<3;i++){

			if (i> lvl){
				btnLevelN[i].GetComponentInChildren<Image>().sprite=btnLocked;
				btnLevelN[i].GetComponentInChildren<Text>().text = string.Empty;
			};
		}
	}
	
	public void prepareOptMenu(){
		SochoSdk.Instance.ShowInterstitial();
		// Control type 0 is Touch and shows the optRRGroup and rrElements objects; type 1 is Tilt
		// and hides them.
		if (DATA.gd.optControlType == 0) foreach (GameObject g in  optRRGroup ) g.SetActive(true); else foreach (GameObject g in  optRRGroup ) g.SetActive(false);
		if (DATA.gd.optMusicOn == true){txtMusic.text ="ON";}else{txtMusic.text ="OFF";}
		if (DATA.gd.optSteerPos == 2){txtSteerPos.text ="Left"; } else {txtSteerPos.text ="Right";};
		// Values 1 and 2 map to Low and Normal; anything else, out-of-range values included, shows
		// High, and the return-rate line works the same way.
		if (DATA.gd.optSteerRate == 1) {txtSteerRate.text = "Low"; } else if (DATA.gd.optSteerRate == 2) {txtSteerRate.text = "Normal";} else {txtSteerRate.text = "High";};
		if (DATA.gd.optSteerReturn == 1) {txtReturnRate.text = "Slow"; } else if (DATA.gd.optSteerReturn == 2) {txtReturnRate.text = "Normal";} else {txtReturnRate.text = "Fast";};
		if (DATA.gd.optControlType == 0) {
			txtControlType.text = "Touch";
			foreach ( GameObject g in rrElements) g.SetActive(true);  
		}else{
			txtControlType.text = "Tilt";
			foreach ( GameObject g in rrElements) g.SetActive(false);  
		}
	}

	public void setControlType(int step){
		// Clamping keeps the type at 0 or 1, so a step past either end leaves it unchanged, e.g. 1
		// + 1 stays 1.
		DATA.gd.optControlType=Mathf.Clamp(DATA.gd.optControlType + step,0,1);
		PlayerPrefs.SetInt("optControlType",DATA.gd.optControlType);
		prepareOptMenu();
	}
	public void setMenuPanel(int num){
		// All panels are hidden first so only the chosen one ends up active; num must be a valid
		// index into uiPanels.
		foreach ( GameObject g in uiPanels ) g.SetActive(false);  //disable all panels
		uiPanels[num].SetActive(true);
		if (num==0){	
			showBanner();
		}
	}

	public void setMusic(){
		if (DATA.gd.optMusicOn == true) {  //show off the music
			DATA.gd.optMusicOn = false;
			audio.Stop();
			// The saved flag is the inverse of optMusicOn: 1 is stored when music is switched off,
			// 0 when switched on.
			PlayerPrefs.SetInt("optMusicOn",1);
			txtMusic.text ="OFF";
		} else {  //show on the music
			DATA.gd.optMusicOn = true;
			audio.Play();	
			PlayerPrefs.SetInt("optMusicOn",0);
			txtMusic.text ="ON";
		};		
	}

	public void setReturnRate(int step){
		// Return rate stays within 1..3, as does steer rate below, while steer position stays
		// within 1..2.
		DATA.gd.optSteerReturn=Mathf.Clamp(DATA.gd.optSteerReturn + step,1,3);
		PlayerPrefs.SetInt("optSteerReturn",DATA.gd.optSteerReturn);
		prepareOptMenu();
	}
	
	public void setSteerPos(int step){
		DATA.gd.optSteerPos=Mathf.Clamp(DATA.gd.optSteerPos + step,1,2);
		PlayerPrefs.SetInt("optSteerPos",DATA.gd.optSteerPos);
		prepareOptMenu();
	}
	
	public void setSteerRate(int step){
		DATA.gd.optSteerRate=Mathf.Clamp(DATA.gd.optSteerRate + step,1,3);
		PlayerPrefs.SetInt("optSteerRate",DATA.gd.optSteerRate);
		prepareOptMenu();
	}

	public void showAdvert(int n) {
		pnlAdvert.SetActive(true);
		// n of 1 shows the first advert button; any other value shows the second.
		if (n == 1) {
			btnAd1.SetActive(true);
			btnAd2.SetActive(false);
		} else {
			btnAd1.SetActive(false);
			btnAd2.SetActive(true);
		}

	}

	public void showBanner(){

		btnB1.SetActive(false);
		btnB2.SetActive(false);
		btnB3.SetActive(false);

		// Range with int arguments excludes the maximum, giving 1..100: 1-49 shows btnB1 (49%),
		// 50-74 btnB2 (25%), 75-100 btnB3 (26%).
		int rnd = UnityEngine.Random.Range(1,101);

		if (rnd < 50){
			btnB1.SetActive(true);
		}else if( rnd < 75) {
			btnB2.SetActive(true);
		} else {
			btnB3.SetActive(true);
		}

	}
	

	
}
