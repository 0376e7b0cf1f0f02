/*
 * Keeps one object alive across scene loads and clears Messenger's state when that object is
 * disabled.
 */
using UnityEngine;

/// <summary>
/// Messenger helper.
/// </summary>
public sealed class MessengerHelper : MonoBehaviour {
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
	
	public void OnDisable () {
		Messenger.Cleanup();
	}
}
