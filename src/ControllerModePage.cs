/*
 * Options page for the input and camera modes held in the shared score object. Awake checks the
 * toggles matching the stored indices, and each handler writes its index only when its own toggle
 * has just become checked.
 */
using UnityEngine;

public class ControllerModePage : MonoBehaviour {
	public UIToggle[] uiInputModes;
	public UIToggle[] uiCameraModes;
	private CurrentScore score;
	
	// Use this for initialization
	void Awake () {
		//LOAD PLAYER SCORE INFO
		GameObject scoreObj = GameObject.FindGameObjectWithTag("Score");
		score = scoreObj.GetComponent<CurrentScore>();
		
		//Load and set saved settings
		int inputMode = score.selectedControl;
		// Stored indices go straight into the arrays, so each must be a valid position in its
		// array.
		uiInputModes[inputMode].isChecked = true;
		int cameraMode = score.selectedMode;
		uiCameraModes[cameraMode].isChecked = true;
	}
	
	//Defined actions for input controls
	public void OnInputMode0() {
		// UIToggle.current is the toggle raising the current NGUI notification. Matching it and
		// requiring value true keeps this handler from writing on another toggle's change or on an
		// uncheck.
		if(UIToggle.current == uiInputModes[0] && uiInputModes[0].value){
			score.selectedControl = 0;
		}
	}
	public void OnInputMode1() {
		if(UIToggle.current == uiInputModes[1] && uiInputModes[1].value){
			score.selectedControl = 1;
		}
	}
	public void OnInputMode2() {
		if(UIToggle.current == uiInputModes[2] && uiInputModes[2].value){
			score.selectedControl = 2;
		}
	}
	
	//Defined actions for camera modes
	public void OnCameraMode0() {
		if(UIToggle.current == uiCameraModes[0] && uiCameraModes[0].value){
			score.selectedMode = CurrentScore.gameModes.MODE_SURVIVAL;
		}
	}
	public void OnCameraMode1() {
		if(UIToggle.current == uiCameraModes[1] && uiCameraModes[1].value){
			score.selectedMode = CurrentScore.gameModes.MODE_HUNTING;
		}
	}
	public void OnCameraMode2() {
		if(UIToggle.current == uiCameraModes[2] && uiCameraModes[2].value){
			score.selectedMode = CurrentScore.gameModes.MODE_BOMBING;
		}
	}
}
