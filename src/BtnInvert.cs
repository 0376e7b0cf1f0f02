/*
 * Invert-controls checkbox in the options menu. It mirrors the saved invertControl flag each time
 * it is shown and, on click, stores the toggle's new state and broadcasts it.
 */
using UnityEngine;

public class BtnInvert : MonoBehaviour {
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
		uiCheckbox.isChecked = optionData.invertControl;
	}
	
	//On Click event
	void OnClick(){
		//Change flag in options
		Set (uiCheckbox.value);
	}
	
	//Change flag in controller options
	void Set(bool state){
		optionData.invertControl = state;
		// Broadcasting lets listeners apply the change at once without rereading the options.
		Messenger.Broadcast<bool>("InvertControl", state);
	}
}
