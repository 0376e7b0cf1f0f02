// Stand-in for the Unity 4 engine (no Unity runs here): Transform, with a real parent/child hierarchy.
// A transform keeps its local pose; the world pose is worked out through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition = new Vector3(0, 0, 0);
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = new Vector3(1, 1, 1);

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		/// <summary>
		/// Internal in this stub, while Unity's Transform.localRotation is public.
		/// </summary>
		internal Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value.Normalized(); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get
			{
				if ((object)parentTransform == null)
					return m_LocalPosition;
				return parentTransform.TransformPoint(m_LocalPosition);
			}
			set
			{
				if ((object)parentTransform == null)
					m_LocalPosition = value;
				else
					m_LocalPosition = parentTransform.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				if ((object)parentTransform == null)
					return m_LocalRotation;
				return parentTransform.rotation * m_LocalRotation;
			}
			set
			{
				if ((object)parentTransform == null)
					localRotation = value;
				else
					localRotation = parentTransform.rotation.Inverse() * value;
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Internal in this stub, while Unity's Transform.lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale
		{
			get
			{
				if ((object)parentTransform == null)
					return m_LocalScale;
				return Vector3.Scale(parentTransform.lossyScale, m_LocalScale);
			}
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1, 0, 0); }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0, 1, 0); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)parentTransform)
				return;
			for (Transform t = p; (object)t != null; t = t.parentTransform)
			{
				if ((object)t == (object)this)
				{
					Debug.LogError("Cannot make " + name + " a child of itself");
					return;
				}
			}
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = p;
			if ((object)p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (object)p == null ? new Vector3(1, 1, 1) : p.lossyScale;
				m_LocalScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!gameObject.destroyed && wasActive != isActive)
				Engine.ActiveChanged(gameObject, isActive);
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Local point of this transform -> world point.
		internal Vector3 TransformPoint(Vector3 p)
		{
			// TransformPoint and InverseTransformPoint are internal in this stub, while Unity's
			// are public.
			for (Transform t = this; (object)t != null; t = t.parentTransform)
				p = t.m_LocalPosition + t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p);
			return p;
		}

		// World point -> local point of this transform.
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)parentTransform != null)
				p = parentTransform.InverseTransformPoint(p);
			p = m_LocalRotation.Inverse() * (p - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
				position = position + translation;
			else
				position = position + rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.magnitude > 1e-6f)
				rotation = Quaternion.LookRotation(dir);
		}

		// Unity 4: a direct child with that name.
		public Transform FindChild(string name)
		{
			// Only direct children are searched, by exact name, so a path such as "a/b" matches
			// nothing here, unlike Unity, where FindChild follows the path down the hierarchy.
			foreach (Transform child in children)
			{
				if (child.name == name)
					return child;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
