/*
 * Repair button for the in-game HUD. It shows the repair count from armory slot 1 and stays
 * unclickable until the "GameIntroDone" message, and again after "PlayerDie". On click it asks the
 * player to repair, refreshes the count, hides itself at zero and records the use.
 */
using UnityEngine;

public class BtnRepair : MonoBehaviour {
	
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
		ammoText.text = "x" + levelData.armoryData.consumablesAmount[1];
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
	
	//Use repair
	void OnClick(){
		//Call player to start the repair
		if(levelData.playerObject != null){
			// The label is read after this call, so it shows whatever count StartRepair leaves.
			levelData.playerData.StartRepair();
		}
		//Update ammo numbers
		ammoText.text = "x" + levelData.armoryData.consumablesAmount[1];
		
		//Disable button if there are no more repairs
		if(levelData.armoryData.consumablesAmount[1] <= 0){
			ammoText.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
		
		//Add to records
		levelData.scoreData.useRepair++;
	}
}
