// Stand-in for the Unity 4 engine (no Unity runs here): Debug, rendering and device classes that keep
// their state only (there is no screen or device), PlayerPrefs kept in a file, and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class Debug
	{
		Debug()
		{
		}

		static string Text(object message)
		{
			return message == null ? "Null" : Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material()
		{
		}

		internal Material Copy()
		{
			Material m = new Material();
			m.name = name;
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			if (colors.TryGetValue(propertyName, out c))
				return c;
			return new Color(1, 1, 1, 1);
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		internal bool m_Enabled = true;
		[SerializeField]
		Material m_SharedMaterial;
		bool m_OwnMaterial;

		public bool enabled
		{
			set { m_Enabled = value; }
		}

		// As in Unity, the first use gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_OwnMaterial)
				{
					m_SharedMaterial = (object)m_SharedMaterial == null ? new Material() : m_SharedMaterial.Copy();
					m_SharedMaterial.name = name + " (Instance)";
					m_OwnMaterial = true;
				}
				return m_SharedMaterial;
			}
		}

		// The box of the drawn mesh: here the object's position and scale (a unit cube).
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleEmitter : Component
	{
		[SerializeField]
		bool m_Emit = true;

		public bool emit
		{
			set { m_Emit = value; }
		}
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField]
		float m_NearClipPlane = 0.3f;

		Camera()
		{
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.sceneObjects)
				{
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if ((object)c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		public float nearClipPlane
		{
			set { m_NearClipPlane = value; }
		}
	}

	/// <summary>
	/// Width and height are fixed at 1280 by 720 here, whereas Unity reports the size of the real
	/// display.
	/// </summary>
	public sealed class Screen
	{
		Screen()
		{
		}

		// A phone held sideways.
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public sealed class Handheld
	{
		Handheld()
		{
		}

		/// <summary>
		/// Only prints a line here; nothing vibrates, unlike Unity on a handheld device.
		/// </summary>
		public static void Vibrate()
		{
			Console.Out.WriteLine("Handheld.Vibrate");
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}

	// Kept in a text file, one "key=value" line each (\ escapes \, = and line ends), written on each change.
	// The file is $GAME_PREFS, or game.prefs in the working folder.
	public sealed class PlayerPrefs
	{
		static string m_Path;
		static Dictionary<string, string> values;

		PlayerPrefs()
		{
		}

		public static string path
		{
			get
			{
				if (m_Path == null)
				{
					m_Path = Environment.GetEnvironmentVariable("GAME_PREFS");
					if (string.IsNullOrEmpty(m_Path))
						m_Path = "game.prefs";
				}
				return m_Path;
			}
			set
			{
				m_Path = value;
				values = null;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		static void Load()
		{
			values = new Dictionary<string, string>();
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				StringBuilder key = new StringBuilder();
				StringBuilder value = new StringBuilder();
				StringBuilder current = key;
				bool sawEquals = false;
				for (int i = 0; i < line.Length; i++)
				{
					char c = line[i];
					if (c == '\\' && i + 1 < line.Length)
					{
						char e = line[++i];
						current.Append(e == 'n' ? '\n' : e == 'r' ? '\r' : e);
					}
					else if (c == '=' && !sawEquals)
					{
						sawEquals = true;
						current = value;
					}
					else
						current.Append(c);
				}
				if (sawEquals)
					values[key.ToString()] = value.ToString();
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("=", "\\=").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values)
				sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(path, sb.ToString());
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string v;
			if (Values.TryGetValue(key, out v))
				return v;
			return "";
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			// Every set is written to the file at once here, whereas Unity by default writes
			// preferences only when Save is called or the application quits.
			Save();
		}
	}
}
