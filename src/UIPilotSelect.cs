/*
 * Pilot shop page. Each pilot button maps to an index, and SelectItem shows that pilot's price and
 * the player's gold. It then offers Unlock only when the pilot is locked and affordable, or Select
 * when it is already unlocked. Stamps mark locked pilots, and UpdateSelect redraws both after the
 * saved state changes.
 */
using UnityEngine;

public class UIPilotSelect : MonoBehaviour {
	public UIToggle[] pilots;
	public int selectedItem;
	private SaveGameController saveGameData;
	
	public GameObject labelPrice, labelGold;
	private GameObject savedGame;
	public GameObject[] lockedStamp;
	public GameObject buttonUnlock, buttonSelect, armoryPaper;
	
	public void OnMichel() {
		// Button order and index differ: this button uses index 3, the others 0 to 2.
		SelectItem(3);
	}
	public void OnKate() {
		SelectItem(0);
	}
	public void OnLiem() {
		SelectItem(1);
	}
	public void OnSali() {
		SelectItem(2);
	}
	
	public void OnUnlock() {
		ArmoryStatus armory = savedGame.GetComponent<ArmoryStatus>();
		armory.playerGold -= armory.itemPrice[9+selectedItem];
		armory.pilotUnlocked[selectedItem] = true;
		saveGameData.SaveArmoryStatus();
		UpdateSelect();
	}
	public void OnSelect() {
		GameObject.FindGameObjectWithTag("Score").GetComponent<CurrentScore>().selectedPilot = selectedItem;
	}
	
	private void SelectItem(int index) {
		selectedItem = index;
		ShowStats(index);
		buttonUnlock.SetActive(false);
		buttonSelect.SetActive(false);
		
		if(!savedGame.GetComponent<ArmoryStatus>().pilotUnlocked[index]) {
			// Prices sit at itemPrice[9 + index], e.g. index 2 reads itemPrice[11]. A locked pilot
			// the player cannot afford gets neither button.
			if(savedGame.GetComponent<ArmoryStatus>().playerGold >= savedGame.GetComponent<ArmoryStatus>().itemPrice[9+index]) {
				//Enough gold to unlock
				buttonUnlock.SetActive(true);
			}
		} else {
			buttonSelect.SetActive(true);
		}
		
	}
	
	private void ShowStamps() {
		for(int i = 0; i < lockedStamp.Length; i++) {
			lockedStamp[i].SetActive(true);
			if(savedGame.GetComponent<ArmoryStatus>().pilotUnlocked[i]) {
				lockedStamp[i].SetActive(false);
			}
		}
	}
	
	public void ShowStats(int index) {
		//Price
		labelPrice.GetComponent<UILabel>().text = savedGame.GetComponent<ArmoryStatus>().itemPrice[9+index].ToString();
		//Gold
		labelGold.GetComponent<UILabel>().text = savedGame.GetComponent<ArmoryStatus>().playerGold.ToString();
	}
	
	void Awake() {
		// Found in Awake so that Start and the click handlers can read it.
		savedGame = GameObject.FindGameObjectWithTag("Saved Game");
	}
	
	void Start () {
		//Show locked stamps
		ShowStamps();
		buttonUnlock.SetActive(false);
		buttonSelect.SetActive(false);
		
		saveGameData = savedGame.GetComponent<SaveGameController>();
		
		//Select first
		SelectItem(0);
	}
	
	public void UpdateSelect() {
		ShowStamps();
		SelectItem(selectedItem);
	}
}
