/*
 * Enemy stats panel in the shop. Four toggles pick an enemy, and the matching handler lights a
 * fixed number of the five armory stars and five speed stars and shows only that enemy's label.
 * Start checks the first toggle so a selection exists when the panel opens.
 */
using UnityEngine;

public class UIEnemyStrength : MonoBehaviour {
	public UIToggle[] enemies;
	public GameObject[] armoryStars, speedStars, labels; 
			
	public void OnEnemy1() {
		// Only a toggle that is now checked redraws. Every star and label is set explicitly, so
		// the previous enemy's pattern never lingers.
		if(enemies[0].value){
			// Four armory stars and three speed stars.
			armoryStars[0].SetActive(true);
			armoryStars[1].SetActive(true);
			armoryStars[2].SetActive(true);
			armoryStars[3].SetActive(true);
			armoryStars[4].SetActive(false);
			
			speedStars[0].SetActive(true);
			speedStars[1].SetActive(true);
			speedStars[2].SetActive(true);
			speedStars[3].SetActive(false);
			speedStars[4].SetActive(false);
			
			labels[0].SetActive(true);
			labels[1].SetActive(false);
			labels[2].SetActive(false);
			labels[3].SetActive(false);
		}
		
	}
	public void OnEnemy2() {
		if(enemies[1].value){
			// Two armory stars and two speed stars.
			armoryStars[0].SetActive(true);
			armoryStars[1].SetActive(true);
			armoryStars[2].SetActive(false);
			armoryStars[3].SetActive(false);
			armoryStars[4].SetActive(false);
			
			speedStars[0].SetActive(true);
			speedStars[1].SetActive(true);
			speedStars[2].SetActive(false);
			speedStars[3].SetActive(false);
			speedStars[4].SetActive(false);
			
			labels[0].SetActive(false);
			labels[1].SetActive(true);
			labels[2].SetActive(false);
			labels[3].SetActive(false);
		}
		
	}
	public void OnEnemy3() {
		if(enemies[2].value){
			// Three armory stars and four speed stars.
			armoryStars[0].SetActive(true);
			armoryStars[1].SetActive(true);
			armoryStars[2].SetActive(true);
			armoryStars[3].SetActive(false);
			armoryStars[4].SetActive(false);
			
			speedStars[0].SetActive(true);
			speedStars[1].SetActive(true);
			speedStars[2].SetActive(true);
			speedStars[3].SetActive(true);
			speedStars[4].SetActive(false);
			
			labels[0].SetActive(false);
			labels[1].SetActive(false);
			labels[2].SetActive(true);
			labels[3].SetActive(false);
		}
	}
	public void OnEnemy4() {
		if(enemies[3].value){
			// All five armory stars but only one speed star.
			armoryStars[0].SetActive(true);
			armoryStars[1].SetActive(true);
			armoryStars[2].SetActive(true);
			armoryStars[3].SetActive(true);
			armoryStars[4].SetActive(true);
			
			speedStars[0].SetActive(true);
			speedStars[1].SetActive(false);
			speedStars[2].SetActive(false);
			speedStars[3].SetActive(false);
			speedStars[4].SetActive(false);
			
			labels[0].SetActive(false);
			labels[1].SetActive(false);
			labels[2].SetActive(false);
			labels[3].SetActive(true);
		}
	}
	
	// Use this for initialization
	void Start () {
		// The handlers index directly, so the arrays must hold at least five stars each and four
		// labels.
		enemies[0].value = true;
	}
}
