/*
 * Pre-game selection screen that keeps the chosen control scheme and game mode in the shared score
 * object. Start checks the toggles matching the stored indices. Each toggle handler writes its
 * index and then updates either the control description or the Go button, and the third game mode
 * keeps Go hidden until the player's rank reaches 5.
 */
using UnityEngine;

public class BtnSelectController : MonoBehaviour {
	public UIToggle[] controllers;
	public UIToggle[] gameModes;
	public GameObject btnGo;
	private CurrentScore scoreData;
	private ArmoryStatus armoryData;
	private PlayerRecords recordsData;
	public UILabel descController;
	
	//Initialize
	void Awake () {
		//Player game config
		GameObject scoreObj = GameObject.FindGameObjectWithTag("Score");
		scoreData = scoreObj.GetComponent<CurrentScore>();
		
		//Load Player data
		GameObject savedGame = GameObject.FindGameObjectWithTag("Saved Game");
		recordsData = savedGame.GetComponent<PlayerRecords>();
		armoryData = savedGame.GetComponent<ArmoryStatus>();
		
	}
	
	void Start(){
		//Set All toggle buttons to default values
		controllers[scoreData.selectedControl].value = true;
		gameModes[scoreData.selectedMode].value = true;
	}
	
	//Change flags for input and camera mode
	public void OnAdvancedSelected(){
		// The value check means a handler that runs while its toggle is off changes nothing.
		if(controllers[2].value){
			scoreData.selectedControl = 2;
			OnControllerSelected(2);
		}
	}
	public void OnBasicSelected(){
		if(controllers[1].value){
			scoreData.selectedControl = 1;
			OnControllerSelected(1);
		}
	}
	public void OnJoypadSelected(){
		if(controllers[0].value){
			scoreData.selectedControl = 0;
			OnControllerSelected(0);
		}
	}
	
	private void OnControllerSelected(int index){
		if(index == 0){
			descController.text = "Awesome JoyPade Experience like your old age video game Gaming Experience.";
		}
		else if(index == 1){
			descController.text = "Its basic Tilt experience";
		}
		else{
			descController.text = "Try to become a PRO Pilot,tilt screen using accelerometer and aim enemy flights";
		}
	}
	public void OnClassicSelected(){
		if(gameModes[0].value){
			scoreData.selectedMode = CurrentScore.gameModes.MODE_SURVIVAL;
			btnGo.SetActive(true);
		}
	}
	public void OnFPSSelected(){
		if(gameModes[1].value){
			scoreData.selectedMode = CurrentScore.gameModes.MODE_HUNTING;
			btnGo.SetActive(true);
		}
	}
	public void OnHyperSelected(){
		if(gameModes[2].value){
			scoreData.selectedMode = CurrentScore.gameModes.MODE_BOMBING;
			// For example, rank 4 hides Go and rank 5 shows it.
			if(recordsData.playerRank < 5){
				btnGo.SetActive(false);
			} else {
				btnGo.SetActive(true);
			}
		} 
	}
}
