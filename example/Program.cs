// Program.cs: the start: loads MainMenu, then runs one typed command a line (the player's touches,
// buttons, tilt and stick, and the passing of time) until the end of input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Usage = "commands: click NAME | press NAME | release NAME | fire down|up | key Escape"
		+ " | tilt X Y | stick X Y | wait SECONDS | load SCENE | show NAME | # comment";

	static void Main()
	{
		Scenes.Register();
		Load("MainMenu");

		string line;
		while((line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	public static void Command(string line)
	{
		line = line.Trim();
		if(line.Length == 0 || line.StartsWith("#"))
			return;

		int space = line.IndexOf(' ');
		string verb = (space < 0) ? line : line.Substring(0, space);
		string rest = (space < 0) ? "" : line.Substring(space + 1).Trim();
		string[] args = rest.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
		float x, y;

		switch(verb)
		{
		case "click":
			if(rest.Length > 0) { Touch(rest, "OnClick", null); return; }
			break;
		case "press":
			if(rest.Length > 0) { Touch(rest, "OnPress", true); return; }
			break;
		case "release":
			if(rest.Length > 0) { Touch(rest, "OnPress", false); return; }
			break;
		case "fire":
			if(rest == "down" || rest == "up") { Engine.SetButton("Fire1", rest == "down"); return; }
			break;
		case "key":
			KeyCode key;
			if(Enum.TryParse<KeyCode>(rest, true, out key)) { Engine.PressKey(key); return; }
			break;
		case "tilt":
			if(Pair(args, out x, out y)) { Engine.SetAcceleration(new Vector3(x, y, 0f)); return; }
			break;
		case "stick":
			if(Pair(args, out x, out y)) { Stick(x, y); return; }
			break;
		case "wait":
			if(args.Length == 1 && Number(args[0], out x)) { Engine.Run(x); return; }
			break;
		case "load":
			if(rest.Length > 0) { Load(rest); return; }
			break;
		case "show":
			if(rest.Length > 0) { Show(rest); return; }
			break;
		}
		Console.WriteLine("? " + line + " -- " + Usage);
	}

	// The level is built at the end of a frame; its objects start in the next one.
	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static bool Pair(string[] args, out float x, out float y)
	{
		y = 0f;
		return args.Length == 2 & Number(args[0], out x) & Number(args[1], out y);
	}

	// NGUI's touch: only a shown object, and one whose collider (if it has one) is on, is touched.
	// As in a frame, the pending Start calls run before the touch is handled.
	static void Touch(string name, string message, object value)
	{
		Engine.RunStarts();
		GameObject target = Engine.Find(name);
		if(target == null)
		{
			Console.WriteLine(name + ": no such object");
			return;
		}
		if(!target.activeInHierarchy)
		{
			Console.WriteLine(name + ": inactive, not touched");
			return;
		}
		Collider collider = target.GetComponent<Collider>();
		if(collider != null && !collider.enabled)
		{
			Console.WriteLine(name + ": disabled, not touched");
			return;
		}
		if(value == null)
			target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	static void Stick(float x, float y)
	{
		foreach(GameObject candidate in Engine.Objects)
		{
			UIJoystickButton stick = candidate.GetComponent<UIJoystickButton>();
			if(stick != null)
			{
				stick.Position = new Vector2(x, y);
				return;
			}
		}
		Console.WriteLine("stick: no joystick in this scene");
	}

	// "NAME: active|inactive", then what the player reads on it: a label's text, a checkbox or a
	// bar's value, a sprite's alpha; or else where it is.
	static void Show(string name)
	{
		GameObject target = Engine.Find(name);
		if(target == null)
		{
			Console.WriteLine(name + ": no such object");
			return;
		}
		string text = name + ": " + (target.activeInHierarchy ? "active" : "inactive");
		UILabel label = target.GetComponent<UILabel>();
		UIToggle toggle = target.GetComponent<UIToggle>();
		UIProgressBar bar = target.GetComponent<UIProgressBar>();
		UISprite sprite = target.GetComponent<UISprite>();
		if(label != null)
			text += " \"" + label.text + "\"";
		else if(toggle != null)
			text += " " + (toggle.value ? "checked" : "unchecked");
		else if(bar != null)
			text += " " + Format(bar.value);
		else if(sprite != null)
			text += (sprite.enabled ? " shown" : " hidden") + ", alpha " + Format(sprite.color.a);
		else
		{
			Vector3 p = target.transform.position;
			text += " at (" + Format(p.x) + ", " + Format(p.y) + ", " + Format(p.z) + ")";
		}
		Console.WriteLine(text);
	}

	static string Format(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
