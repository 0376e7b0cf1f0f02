/*
 * On click, activates every listed object and deactivates the one optional object. Then, if both a
 * receiver and a method name are set, it sends that name to the receiver as a message that needs
 * no handler.
 */
using UnityEngine;

[System.Serializable]
public class AppearObject
{
	public GameObject appearObject;
}

public class ExtraBtnReceiver : MonoBehaviour {

	public GameObject eventReceiver;
	public AppearObject[] appearitems;
	public GameObject disappearObject;
	public string functionName = string.Empty;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void OnClick()
	{
		for(int i = 0;i<appearitems.Length;i++){
			appearitems[i].appearObject.SetActive(true);
		}
		
		if(disappearObject != null)
		{
			disappearObject.SetActive(false);
		}

		if(eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage (functionName,SendMessageOptions.DontRequireReceiver);
		}
	}
}
