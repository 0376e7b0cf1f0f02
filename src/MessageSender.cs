/*
 * Stands in for the native bridge: Send(method, message) is answered by a SendMessage of method
 * with message to every active object of the scene (ChartboostController.OnLoadLevel, for
 * instance). The objects are listed by the engine stand-in's driver (Engine.Objects), as Unity 4
 * offers no plain call for it that the stand-in keeps.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MessageSender
{
	public static void Send(string method, string message)
	{
		List<GameObject> objects = new List<GameObject>(Engine.Objects);
		foreach(GameObject target in objects)
		{
			if(target && target.activeInHierarchy)
			{
				target.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
