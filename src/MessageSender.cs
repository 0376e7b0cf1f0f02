/*
 * Stands in for the native bridge: the native side answers Send(method, message) by sending
 * method with message back to the plug-ins' object ("PluginsController"), whose
 * ChartboostController.OnLoadLevel loads that scene.
 */
using UnityEngine;

public static class MessageSender
{
	public static void Send(string method, string message)
	{
		GameObject plugins = GameObject.FindGameObjectWithTag("PluginsController");
		if(plugins)
		{
			plugins.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
