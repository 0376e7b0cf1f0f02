using UnityEngine;

public class SavedOptions : MonoBehaviour{
	//New or Existing player
	public bool firstTimer = true;

	public bool invertControl;
	public bool skipTutorial;

	//Sound FX or Background Music On
	public bool optionSound;
	public bool optionMusic;
	//Vibrate or Consistent update
	public bool optionVibrate = true;

	public float calibration = -0.6f;//New value
}
