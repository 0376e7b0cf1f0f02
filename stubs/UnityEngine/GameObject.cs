// Stand-in for the Unity 4 engine (no Unity runs here): GameObject, Component, Behaviour, MonoBehaviour,
// and the SendMessage machinery (script methods found by name, any access level, on the class and its bases).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		internal bool m_ActiveSelf = true;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject(string name) : this(name, Engine.buildingAsset > 0, false)
		{
		}

		internal GameObject(string name, bool asset, bool quiet)
		{
			this.name = name;
			isAsset = asset;
			m_Transform = new Transform();
			m_Transform.gameObject = this;
			components.Add(m_Transform);
			if (!quiet)
				Engine.Register(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is taken as a tag in this stub, unlike Unity, which throws when the tag
			// has not been defined in its tag list.
			set { m_Tag = value; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = m_Transform.parentTransform;
				return m_ActiveSelf && ((object)p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (!destroyed && was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			Cloner.ApplyDefaults(c, 0);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					return (T)c;
			}
			return null;
		}

		// Unity 4: only components of active objects are found, this object first, then depth first.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy)
				return null;
			T found = GetComponent<T>();
			if ((object)found != null)
				return found;
			foreach (Transform child in m_Transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if ((object)found != null)
					return found;
			}
			return null;
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			if (!destroyed && activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && !mb.destroyed && Messages.Send(mb, methodName, value))
						found = true;
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>
		/// A tag that was never defined just matches nothing here and gives null, unlike Unity,
		/// which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.sceneObjects)
			{
				if (go.m_Tag == tag && !go.destroyed && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.sceneObjects)
			{
				if (go.m_Tag == tag && !go.destroyed && go.activeInHierarchy)
					list.Add(go);
			}
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal bool pendingActivation;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Renderer renderer
		{
			get { return gameObject.GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool onEnabled;
		internal bool started;
		internal bool startQueued;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	// Finds and calls the script methods that Unity calls by name.
	internal static class Messages
	{
		// A method that can receive a message: no parameter (parameter == null) or one.
		class Receiver
		{
			public MethodInfo method;
			public Type parameter;
		}

		static Dictionary<Type, Dictionary<string, Receiver[]>> cache = new Dictionary<Type, Dictionary<string, Receiver[]>>();

		// The methods of that name on the script's class and its bases, the most derived first.
		static Receiver[] Find(Type type, string name)
		{
			Dictionary<string, Receiver[]> byName;
			if (!cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, Receiver[]>();
				cache[type] = byName;
			}
			Receiver[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<Receiver> list = new List<Receiver>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1)
						continue;
					Receiver r = new Receiver();
					r.method = m;
					r.parameter = ps.Length == 1 ? ps[0].ParameterType : null;
					list.Add(r);
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		// A call without an argument (the lifecycle messages). Returns what the method returned.
		public static object Call(MonoBehaviour mb, string name)
		{
			foreach (Receiver r in Find(mb.GetType(), name))
			{
				if (r.parameter == null)
					return Invoke(mb, r.method, null);
			}
			return null;
		}

		// SendMessage with a value (null = none): a method taking that value, else one with no parameter.
		public static bool Send(MonoBehaviour mb, string name, object value)
		{
			Receiver chosen = null;
			Receiver[] receivers = Find(mb.GetType(), name);
			if (value != null)
			{
				foreach (Receiver r in receivers)
				{
					if (r.parameter != null && r.parameter.IsInstanceOfType(value))
					{
						chosen = r;
						break;
					}
				}
			}
			if (chosen == null)
			{
				foreach (Receiver r in receivers)
				{
					if (r.parameter == null)
					{
						chosen = r;
						break;
					}
				}
			}
			if (chosen == null && value == null)
			{
				foreach (Receiver r in receivers)
				{
					if (!r.parameter.IsValueType)
					{
						chosen = r;
						break;
					}
				}
			}
			if (chosen == null)
				return false;
			Invoke(mb, chosen.method, chosen.parameter != null ? new object[] { value } : null);
			return true;
		}

		// Like the engine, a script's exception is logged and the frame goes on.
		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				string where = "";
				if (inner.StackTrace != null)
					where = " " + inner.StackTrace.Split('\n')[0].Trim();
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (" + mb.GetType().Name + "." + m.Name + ")" + where);
				return null;
			}
		}
	}
}
