/*
 * Queued warning banners for the HUD. StartMessage maps a 1-based id to a sign object and queues
 * it, and only one banner animates at a time. Each banner slides in with iTween, holds, then
 * slides out. DisableMessage then restores its position, hides it, broadcasts "WarningFinish" and
 * starts the next queued banner.
 */
using UnityEngine;
using System.Collections;

/* 
 * Messages Id:
 * 		1. Boss (Horton or Arado)
 * 		2. Kamikaze boss
 * 		3. New wave
 * 		4. Spread attack
 * 		5. Double damage
 * 		6. Invincibility
 * 		7. Homing missile
 * 		8. Mission accomplished
 */
[System.Serializable]
public class WarningSplash : MonoBehaviour {
	public GameObject[] signs = new GameObject[8];
	
	private Vector3 messageOriginPos;
	
	private GameObject messageObj;
	
	private bool isRunning;
	
	private ArrayList messagesList;
	
	//Limits
	private float minXValue = -490, maxXValue = 490;
	private float minYValue = -225, maxYValue = 225;
	
	//Initializations
	void OnEnable(){
		// Re-enabling replaces the queue, so banners still waiting when the object was disabled
		// are dropped.
		messagesList = new ArrayList();
		isRunning = false;
	}
	
	//Add new 
	public void StartMessage(int messageId){
		if(messageId <= signs.Length){
			// Ids are 1-based: id 1 uses signs[0]. An id above the array length is logged and
			// ignored.
			messagesList.Add(signs[messageId - 1]);
			PlayMessage();
		}
		else{
			Debug.Log ("Wrong message ID");
		}
	}
	
	//Play message
	private void PlayMessage(){		
		//Not suitable for multiple messages to display same time, one is added didplay it otherwise not
		if(!isRunning){
			//mark as used
			isRunning = true;
			
			//get first message from queue
			messageObj = messagesList[0] as GameObject;
			
			//remove it from queue
			messagesList.RemoveAt(0);
			
			//show message object
			messageObj.SetActive(true);
			
			//save message object default position
			messageOriginPos = messageObj.transform.position;
			
			//get message index in signs array
			int signInd = FindSign(messageObj);
			
			//Scrap message 1-3 from right to left; 4-7 from up to down; 8 from down to up
			if(signInd < 3){
				// MoveFrom starts the banner at the given coordinate and eases it back to where it
				// was, then sends the oncomplete method to this object. Here it takes 2 s in,
				// holds 1 s, then 2 s out to the left.
				iTween.MoveFrom(messageObj, iTween.Hash("x", maxXValue, "time", 2.0f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "ScrapMessageHorizontal", "oncompletetarget", gameObject));
			}
			else if(signInd == 7){
				// Only index 7, which is id 8: 1 s in, a 2 s hold, then 1 s back down.
				iTween.MoveFrom(messageObj, iTween.Hash("y", minYValue, "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "ScrapMessageDown", "oncompletetarget", gameObject));
			}
			else{
				// Indices 3 to 6, which are ids 4 to 7: 1 s in, a 0.5 s hold, then 1 s back up.
				iTween.MoveFrom(messageObj, iTween.Hash("y", maxYValue, "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "ScrapMessageUp", "oncompletetarget", gameObject));			
			}
		}
	}
	
	private int FindSign(GameObject theSign){
		for (int i = 0; i < signs.Length; i++){
			if(signs[i].Equals(theSign)){
				return i;
			}
		}
		return -1;	
	}
	
	//Vertical animation out of the screen
	private void ScrapMessageDown(){
		iTween.MoveTo(messageObj, iTween.Hash("y", minYValue, "time", 1.0f, "delay", 2f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "DisableMessage", "oncompletetarget", gameObject));
	}
	
	//Horizontal animation out of the screen
	private void ScrapMessageHorizontal(){
		iTween.MoveTo(messageObj, iTween.Hash("x", minXValue, "time", 2.0f, "delay", 1f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "DisableMessage", "oncompletetarget", gameObject));
	}
	
	//Vertical animation out of the screen
	private void ScrapMessageUp(){
		iTween.MoveTo(messageObj, iTween.Hash("y", maxYValue, "time", 1.0f, "delay", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "DisableMessage", "oncompletetarget", gameObject));
	}
	
	//Reset vars end return to default position;
	private void DisableMessage(){
		//Reset position
		messageObj.transform.position = messageOriginPos;
		//Hide object
		messageObj.SetActive(false);

		//Notify broadcasting event that warning messages end
		Messenger.Broadcast("WarningFinish");
		//free up object
		isRunning = false;
		
		//Another messenger is waiting to display
		if(messagesList.Count > 0){
			// isRunning was cleared just above, which PlayMessage's guard needs before it will
			// start this next banner.
			PlayMessage();
		}
	}
}
