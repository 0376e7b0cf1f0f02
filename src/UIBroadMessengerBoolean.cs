/*
 * On click, broadcasts the configured message name with the configured boolean value.
 */
using UnityEngine;
public class UIBroadMessengerBoolean : MonoBehaviour {
	public string message;
	public bool state;
	
	void OnClick(){
		Messenger.Broadcast<bool>(message, state);
	}
}
