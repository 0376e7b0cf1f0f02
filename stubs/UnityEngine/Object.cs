// Stand-in for the Unity 4 engine (no Unity runs here): UnityEngine.Object, the base of every engine object.
// Instantiate clones a GameObject hierarchy as Unity does; Destroy is carried out by Engine at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && c.gameObject != null)
					return c.gameObject.name;
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.gameObject != null)
					c.gameObject.name = value;
				else
					m_Name = value;
			}
		}

		static bool IsAlive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null || (object)y == null)
				return !IsAlive(x) && !IsAlive(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object o)
		{
			if (o != null && !(o is Object))
				return false;
			return this == (o as Object);
		}

		public override string ToString()
		{
			if (destroyed)
				return "null";
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
				go = ((Component)target).gameObject;
			if ((object)go != null)
				go.dontDestroyOnLoad = true;
		}
	}

	// Copies objects the way Unity's Instantiate does: the serialized fields (public or [SerializeField],
	// not [NonSerialized]) of each component; arrays, lists and [Serializable] class instances copied anew;
	// references into the copied hierarchy pointed at the copies, references outside kept.
	// It also gives a new component the defaults a scene file would: empty arrays and lists,
	// and an instance in each field of a [Serializable] class type.
	internal static class Cloner
	{
		const int MaxDepth = 7;
		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		public static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			// A null or destroyed original logs an error and gives null here, unlike Unity, which
			// throws an ArgumentException.
			if (!original)
			{
				Debug.LogError("The thing you want to instantiate is null.");
				return null;
			}
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if ((object)sourceComponent != null)
				source = sourceComponent.gameObject;
			// Any Object that is neither a GameObject nor a Component, such as a Material, cannot
			// be copied here and gives null, whereas Unity's Instantiate copies such assets too.
			if ((object)source == null)
			{
				Debug.LogError("Instantiate: cannot copy " + original.GetType().Name);
				return null;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> sources = new List<GameObject>();
			Collect(source.transform, sources);

			// The objects and transforms first, without any message.
			bool asset = Engine.buildingAsset > 0;
			foreach (GameObject s in sources)
			{
				GameObject c = new GameObject(s.name, asset, true);
				c.tag = s.tag;
				c.m_ActiveSelf = s.m_ActiveSelf;
				map[s] = c;
				map[s.transform] = c.transform;
			}
			foreach (GameObject s in sources)
			{
				Transform ct = ((GameObject)map[s]).transform;
				ct.localPosition = s.transform.localPosition;
				ct.localRotation = s.transform.localRotation;
				ct.localScale = s.transform.localScale;
				if (s != source)
				{
					Transform p = (Transform)map[s.transform.parent];
					ct.parentTransform = p;
					p.children.Add(ct);
				}
			}
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			if (setPose)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			else
			{
				root.transform.localPosition = source.transform.position;
				root.transform.localRotation = source.transform.rotation;
			}

			// The components, then their fields.
			List<Component> pairs = new List<Component>();
			foreach (GameObject s in sources)
			{
				GameObject c = (GameObject)map[s];
				foreach (Component sc in s.components)
				{
					if (sc is Transform)
						continue;
					Component cc = (Component)Activator.CreateInstance(sc.GetType(), true);
					cc.gameObject = c;
					c.components.Add(cc);
					map[sc] = cc;
					pairs.Add(sc);
				}
			}
			foreach (Component sc in pairs)
			{
				Component cc = (Component)map[sc];
				CopyFields(sc, cc, map, 0);
				ApplyDefaults(cc, 0);
			}

			// Now they come alive.
			foreach (GameObject s in sources)
				Engine.Register((GameObject)map[s]);
			foreach (GameObject s in sources)
				foreach (Component c in ((GameObject)map[s]).components.ToArray())
					Engine.ComponentAdded(c);

			if ((object)sourceComponent != null)
				return map[sourceComponent];
			return root;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children)
				Collect(child, list);
		}

		static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (!IsSerializable(f.FieldType, true))
						continue;
					list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			// A [Serializable] struct declared in the program is copied as a field here, unlike
			// Unity 4, whose serializer skips custom structs and leaves them at their defaults.
			if (t.IsValueType)
				return t.Namespace == "UnityEngine" || IsSerializableClass(t);
			if (t.IsArray)
				return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (IsList(t))
				return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			return IsSerializableClass(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSerializableClass(Type t)
		{
			if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsGenericType)
				return false;
			if (typeof(Delegate).IsAssignableFrom(t))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object copy;
				if (map.TryGetValue(o, out copy))
					return copy;
				return o;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(t.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
					to.SetValue(CopyValue(from.GetValue(i), map, depth), i);
				return to;
			}
			if (IsList(t))
			{
				IList from = (IList)value;
				IList to = (IList)Activator.CreateInstance(t);
				foreach (object item in from)
					to.Add(CopyValue(item, map, depth));
				return to;
			}
			if (!t.IsValueType && IsSerializableClass(t))
			{
				if (depth >= MaxDepth || t.IsAbstract)
					return null;
				object to = NewInstance(t);
				CopyFields(value, to, map, depth + 1);
				return to;
			}
			return value;
		}

		static object NewInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// The defaults of a new component: empty arrays and lists, and an instance of each [Serializable] class field.
		public static void ApplyDefaults(object target, int depth)
		{
			if (depth >= MaxDepth)
				return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				if (t.IsValueType || typeof(Object).IsAssignableFrom(t))
					continue;
				object value = f.GetValue(target);
				if (value == null)
				{
					if (t.IsArray)
						value = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t))
						value = Activator.CreateInstance(t);
					else if (IsSerializableClass(t) && !t.IsAbstract)
						value = NewInstance(t);
					if (value != null)
						f.SetValue(target, value);
				}
				if (value != null && IsSerializableClass(value.GetType()))
					ApplyDefaults(value, depth + 1);
			}
		}
	}
}
