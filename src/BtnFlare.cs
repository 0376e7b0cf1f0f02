/*
 * Flare button for the in-game HUD. It shows the flare count from armory slot 2 and stays
 * unclickable until the "GameIntroDone" message, and again after "PlayerDie". On click it asks the
 * player to fire a flare, refreshes the count, hides itself at zero and records the use.
 */
using UnityEngine;

public class BtnFlare : MonoBehaviour {
	/// <summary>
	/// Taken from the root object's GUIInterface, so this button must sit under a root that carries
	/// one.
	/// </summary>
	private LevelInfo levelData;
	public UILabel ammoText;
	
	// Use this for initialization
	void Start () {
		//Cache player data
		levelData = transform.root.GetComponent<GUIInterface>().levelData;
		//Disable collider for now
		GetComponent<Collider>().enabled = false;
		//Update ammo numbers
		ammoText.text = "x" + levelData.armoryData.consumablesAmount[2];
	}
	
	//Enable/Disable colliders 
	void OnEnable(){
		Messenger.AddListener("GameIntroDone", OnGameIntroDone);
		Messenger.AddListener<GameObject>("PlayerDie", OnPlayerDie);
	}	
	void OnGameIntroDone(){
		GetComponent<Collider>().enabled = true;
	}
	void OnPlayerDie(GameObject playerObj){
		GetComponent<Collider>().enabled = false;
	}
	
	//Use flare
	void OnClick(){
		//Call player to start the flare
		if(levelData.playerObject != null){
			// The label is read after this call, so it shows whatever count StartFlare leaves.
			levelData.playerData.StartFlare();
		}
		//Update ammo numbers
		ammoText.text = "x" + levelData.armoryData.consumablesAmount[2];
		
		//Disable button if there are no more flares
		if(levelData.armoryData.consumablesAmount[2] <= 0){
			ammoText.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
		
		//Add to records
		levelData.scoreData.useFlare++;
	}
}
