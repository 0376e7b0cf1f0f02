/*
 * Vibration checkbox that mirrors the saved optionVibrate flag whenever enabled and stores the
 * clicked state. Nothing here vibrates or broadcasts, so the flag takes effect only where other
 * code reads it.
 */
using UnityEngine;

public class BtnVibration : MonoBehaviour {
	private SavedOptions optionData;
	private UIToggle uiCheckbox;
	
	// Use this for initialization
	void Awake(){
		//Get Data
		GameObject savedGame = GameObject.FindGameObjectWithTag("Saved Game");
		optionData = savedGame.GetComponent<SavedOptions>();
		uiCheckbox = gameObject.GetComponent<UIToggle>();
	}
	
	void Start () {
	}
	
	void OnEnable(){
		//Initialize checkbox status
		uiCheckbox.isChecked = optionData.optionVibrate;
	}
	
	//On Click event
	void OnClick(){
		//Change flag in options
		Set (uiCheckbox.value);
	}
	
	//Change flag in controller options
	void Set(bool state){
		optionData.optionVibrate = state;
	}
}
