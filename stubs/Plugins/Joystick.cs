/*
 * Stands in for the on-screen joystick widget (UIJoystickButton): Position is the stick's offset
 * from its centre, -1 to 1 on each axis, which the start sets from the player's input.
 */
using UnityEngine;

public class UIJoystickButton : MonoBehaviour {
	public Vector2 Position;
}
