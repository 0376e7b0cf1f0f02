/*
 * Sound-effects checkbox. It shows the saved optionSound flag whenever enabled and, on click,
 * stores the new state and sets the "SoundFX" audio category to full volume or silence.
 */
using UnityEngine;

public class BtnSoundFX : MonoBehaviour {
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
	
	/// <summary>
	/// Resynced on every enable so the box matches the saved flag even if it changed while hidden.
	/// </summary>
	void OnEnable(){
		//Initialize checkbox status
		uiCheckbox.isChecked = optionData.optionSound;
	}
	
	//On Click event
	void OnClick(){
		//Change flag in options
		Set (uiCheckbox.value);
	}
	
	//Change flag in controller options
	void Set(bool state){
		//store value
		optionData.optionSound = state;
		
		//Turn ON/OFF sound effects
		if(state){
			AudioController.SetCategoryVolume("SoundFX", 1.0f);
		}
		else{
			AudioController.SetCategoryVolume("SoundFX", 0f);
		}
	}
}
