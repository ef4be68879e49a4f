/*
 * Turns a held UI button into an analog 0..1 input that ramps up while pressed and falls back when
 * released, writing it each frame to the GameControl.gc field picked by inputPos. Press state
 * comes from the EventSystem pointer callbacks, so each button tracks its own hold and several can
 * be held at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public string inputPos;
	public float inputValue;
	public float inputSensitivity=1.5f;
	public float returnSensitivity=1.5f;
	public bool buttonPressed;

	// Use this for initialization
	public void Start (){
		// Only steering buttons L and R take rates from the options; debug mode overrides them,
		// and other buttons keep their serialized values.
		if ((inputPos=="L")||(inputPos=="R")){
			if ((GameControl.gc.debug==true)) {
				inputSensitivity=5.0f;
			} else if (DATA.gd.optSteerRate==1){
				inputSensitivity = 1.0f;
			} else if (DATA.gd.optSteerRate==2){
				inputSensitivity = 5.0f;
			} else {
				inputSensitivity = 15.0f;
			}
		};
		if ((inputPos=="L")||(inputPos=="R")){
			if ((GameControl.gc.debug==true)) {
				returnSensitivity=15.0f;
			} else if (DATA.gd.optSteerReturn==1){
				returnSensitivity = 5.0f;
			} else if (DATA.gd.optSteerReturn==2){
				returnSensitivity = 15.0f;
			} else {
				returnSensitivity = 20.0f;
			}
		};		
	}

	void Update(){
		if (buttonPressed==true){
			// E.g. inputSensitivity 5 adds 0.5 per 0.1 s, reaching 1 after 0.2 s; with
			// returnSensitivity 15 a release drops 1 to 0 in about 0.07 s.
			inputValue += Time.deltaTime*inputSensitivity;
		} else{
			inputValue -= Time.deltaTime*returnSensitivity;
		}
		inputValue=Mathf.Clamp(inputValue,0.0f,1.0f);
		// An inputPos other than FW, BW, L or R still updates its own value but writes it nowhere.
		if (inputPos == "FW"){GameControl.gc.IFW = inputValue;} else
		if (inputPos == "BW") {GameControl.gc.IBW = inputValue;} else
		if (inputPos == "L") {GameControl.gc.IL = inputValue;} else
		if (inputPos == "R") {GameControl.gc.IR = inputValue;}
	}
	
	public void OnPointerDown(PointerEventData eventData){
		buttonPressed=true;
	}
	public void OnPointerUp(PointerEventData eventData){
		buttonPressed=false;		
	}

}
