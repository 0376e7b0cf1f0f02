using UnityEngine;

/// <summary>
/// Tracks whether the fire button is held: NGUI calls OnPress with true on press and false on
/// release, and other code can poll IsPressed.
/// </summary>
public class FireButton : MonoBehaviour {
	
	void OnPress (bool isPressed){
		IsPressed = isPressed;
	}
	public bool IsPressed { get; set; }
}
