/*
 * Receives click events on a buy control, but every handler body is empty, so attaching it changes
 * no behavior.
 */
using UnityEngine;

public class ArmoryBuyCheck : MonoBehaviour {
	public GameObject buy;
	private int clickNum;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick() {
	}
}
