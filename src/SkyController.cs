/*
 * In bombing mode, read from the Score-tagged object's CurrentScore, sets this sky and its
 * secondary cloud to their configured scales; otherwise both scales stay unchanged.
 */
using UnityEngine;

public class SkyController : MonoBehaviour {
	public Vector3 scaleActive1 = Vector3.one;
	public Transform secondaryCloud;
	public Vector3 scaleActive2 = Vector3.one;
	
	[HideInInspector]
	public GameObject scoreObject;
	
	void Awake () {
		scoreObject = GameObject.FindGameObjectWithTag("Score");
		
		if(scoreObject){
			CurrentScore myScore = scoreObject.GetComponent<CurrentScore>();

			if(myScore && myScore.selectedMode == CurrentScore.gameModes.MODE_BOMBING){
				
				transform.localScale = scaleActive1;
				secondaryCloud.localScale = scaleActive2;
			}
		}
	}
}
