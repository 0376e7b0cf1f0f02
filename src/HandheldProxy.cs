/*
 * Static wrappers that forward vibration and activity-indicator calls to Unity's Handheld.
 */
using UnityEngine;

public class HandheldProxy
{
	public static void Vibrate()
	{
		Handheld.Vibrate();
	}
	public static void StartActivityIndicator()
	{
		Handheld.StartActivityIndicator();
	}
	
	public static void StopActivityIndicator()
	{
		Handheld.StopActivityIndicator();
	}
}
