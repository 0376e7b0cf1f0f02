// Stand-in for the Unity 4 engine (no Unity runs here): colliders, triggers, rays, Rigidbody.
// Every fixed step, enabled colliders on active objects whose world boxes (AABB) overlap are triggers:
// OnTriggerEnter once, OnTriggerStay while they overlap, OnTriggerExit when they part. No forces move anything.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse = 1
	}

	public class Collider : Component
	{
		[SerializeField]
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// The world box of the collider.
		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField]
		float m_Radius = 0.5f;

		public float radius
		{
			set { m_Radius = value; }
		}

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			float r = m_Radius * scale;
			return new Bounds(transform.position, new Vector3(r, r, r) * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 m_Size = new Vector3(1, 1, 1);

		public Vector3 size
		{
			set { m_Size = value; }
		}

		internal override Bounds WorldBounds()
		{
			// The box turned into the world: the extents are the sums of its turned, scaled half axes.
			Vector3 s = Vector3.Scale(transform.lossyScale, m_Size) * 0.5f;
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(s.x, 0, 0);
			Vector3 ay = q * new Vector3(0, s.y, 0);
			Vector3 az = q * new Vector3(0, 0, s.z);
			Vector3 e = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(transform.position, e * 2f);
		}
	}

	public sealed class Rigidbody : Component
	{
		[SerializeField]
		bool m_UseGravity = true;
		[SerializeField]
		bool m_IsKinematic;

		public bool useGravity
		{
			set { m_UseGravity = value; }
		}

		public bool isKinematic
		{
			set { m_IsKinematic = value; }
		}

		// Nothing moves bodies here.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal float m_Distance;
		internal Vector3 m_Point;

		public Collider collider { get { return m_Collider; } }
		public float distance { get { return m_Distance; } }
		public Vector3 point { get { return m_Point; } }
	}

	public static class Physics
	{
		// The pairs of colliders that overlapped at the last step.
		static HashSet<Pair> contacts = new HashSet<Pair>();

		struct Pair : IEquatable<Pair>
		{
			public Collider a;
			public Collider b;

			public bool Equals(Pair o)
			{
				return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
			}

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			}
		}

		internal static void Reset()
		{
			contacts.Clear();
		}

		static bool Live(Collider c)
		{
			return !c.destroyed && c.m_Enabled && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.sceneObjects)
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if ((object)col != null && Live(col))
						list.Add(col);
				}
			}
			return list;
		}

		// The object that hears about a collider's triggers besides its own: the one with its Rigidbody.
		static GameObject BodyOf(Collider c)
		{
			for (Transform t = c.transform; (object)t != null; t = t.parentTransform)
			{
				if ((object)t.gameObject.GetComponent<Rigidbody>() != null)
					return t.gameObject;
			}
			return null;
		}

		// One fixed step of trigger physics.
		internal static void Step()
		{
			List<Collider> colliders = LiveColliders();
			int n = colliders.Count;
			Bounds[] bounds = new Bounds[n];
			GameObject[] bodies = new GameObject[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
			{
				bounds[i] = colliders[i].WorldBounds();
				bodies[i] = BodyOf(colliders[i]);
				order[i] = i;
			}
			// Sweep along x.
			Array.Sort(order, (p, q) => bounds[p].min.x.CompareTo(bounds[q].min.x));
			// Pairs in creation order, so that a pair is the same from step to step.
			List<long> found = new List<long>();
			for (int i = 0; i < n; i++)
			{
				int p = order[i];
				float maxX = bounds[p].max.x;
				for (int j = i + 1; j < n && bounds[order[j]].min.x <= maxX; j++)
				{
					int q = order[j];
					if ((object)colliders[p].gameObject == (object)colliders[q].gameObject)
						continue;
					if ((object)bodies[p] != null && (object)bodies[p] == (object)bodies[q])
						continue;
					if (!bounds[p].Intersects(bounds[q]))
						continue;
					found.Add(p < q ? (long)p * n + q : (long)q * n + p);
				}
			}
			found.Sort();
			List<Pair> now = new List<Pair>();
			foreach (long k in found)
			{
				Pair pair = new Pair();
				pair.a = colliders[(int)(k / n)];
				pair.b = colliders[(int)(k % n)];
				now.Add(pair);
			}

			HashSet<Pair> old = contacts;
			contacts = new HashSet<Pair>(now);
			foreach (Pair pair in now)
				Tell(pair, old.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (Pair pair in old)
			{
				// A pair that ends because an object went away or was switched off hears nothing.
				if (!contacts.Contains(pair) && Live(pair.a) && Live(pair.b))
					Tell(pair, "OnTriggerExit");
			}
		}

		static void Tell(Pair pair, string message)
		{
			Tell(pair.a, pair.b, message);
			Tell(pair.b, pair.a, message);
		}

		static void Tell(Collider self, Collider other, string message)
		{
			Deliver(self.gameObject, other, message);
			GameObject body = BodyOf(self);
			if ((object)body != null && (object)body != (object)self.gameObject)
				Deliver(body, other, message);
		}

		static void Deliver(GameObject go, Collider other, string message)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed && mb.awoken)
					Messages.Send(mb, message, other);
			}
		}

		// The nearest collider box that the ray enters within distance (a ray starting inside a box misses it).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.Normalized();
			if (d.magnitude == 0f)
				return false;
			bool hit = false;
			float best = distance;
			foreach (Collider c in LiveColliders())
			{
				float t;
				if (RayBox(origin, d, c.WorldBounds(), out t) && t <= best)
				{
					best = t;
					hit = true;
					hitInfo.m_Collider = c;
					hitInfo.m_Distance = t;
					hitInfo.m_Point = origin + d * t;
				}
			}
			return hit;
		}

		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t)
		{
			float[] os = { o.x, o.y, o.z };
			float[] ds = { d.x, d.y, d.z };
			Vector3 min = b.min, max = b.max;
			float[] mins = { min.x, min.y, min.z };
			float[] maxs = { max.x, max.y, max.z };
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i])
						return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i];
				float t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				tNear = Math.Max(tNear, t1);
				tFar = Math.Min(tFar, t2);
				if (tNear > tFar)
					return false;
			}
			if (tNear < 0f)
				return false;
			t = tNear;
			return true;
		}
	}
}
