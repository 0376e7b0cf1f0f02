/*
 * A tutorial hint panel of the game GUI. LevelInfo.Tutorial shows a panel and waits on the next
 * (odd) step; a tap on the panel closes it and moves the tutorial on, restarting its step timer.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {
	void OnClick () {
		gameObject.SetActive(false);
		LevelInfo.Tutorial.tutorialState++;
		LevelInfo.Tutorial.startTime = Time.time;
	}
}
