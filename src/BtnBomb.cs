/*
 * Drives the bomb button: a click asks the player to bomb, shows the first consumable count read
 * afterwards, hides the button and label at zero or below, and counts the use.
 */
using UnityEngine;

public class BtnBomb : MonoBehaviour {
	
	LevelInfo levelData;
	
	public UILabel ammoText;
	
	void OnClick () {
		if(levelData.playerObject != null){
			levelData.playerData.StartBombing();
		}
		
		ammoText.text = "x" + levelData.armoryData.consumablesAmount[0];
		
		if(levelData.armoryData.consumablesAmount[0] <= 0){
			ammoText.gameObject.SetActive (false);
			
			gameObject.SetActive (false);
		}

		levelData.scoreData.useBombs ++;
	}
	
	void OnEnable(){
		//Enable button after GameIntro
		Messenger.AddListener("GameIntroDone", OnGameIntroDone);
		Messenger.AddListener<GameObject>("PlayerDie", OnPlayerDie);
	}
	
	void OnGameIntroDone(){
		GetComponent<Collider>().enabled = true;
	}
	
	void OnPlayerDie(GameObject playerObj){
		GetComponent<Collider>().enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		this.levelData = transform.root.GetComponent<GUIInterface>().levelData;
		
		// Clicks stay blocked until GameIntroDone re-enables the collider; PlayerDie blocks them
		// again.
		GetComponent<Collider>().enabled = false;
		
		ammoText.text = "x" + levelData.armoryData.consumablesAmount[0];
		
	}
}
