// Stand-in for UnityEngine.Transform: the hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and ignores rotation, unlike Unity, whose
			// lossyScale comes from the whole world matrix and so differs when a rotated child
			// sits under a non-uniform parent scale; the parent setter divides by this same
			// product to keep the world scale.
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value) return;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				bool was = gameObject.activeInHierarchy;
				Detach();
				if (value != null) AttachTo(value);
				else Engine.AddRoot(gameObject);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = m_parent == null ? Vector3.one : m_parent.lossyScale;
				m_localScale = new Vector3(parentScale.x == 0 ? 0 : worldScale.x / parentScale.x,
					parentScale.y == 0 ? 0 : worldScale.y / parentScale.y, parentScale.z == 0 ? 0 : worldScale.z / parentScale.z);
				bool now = gameObject.activeInHierarchy;
				if (!was && now) Engine.Activate(gameObject);
				else if (was && !now) Engine.Deactivate(gameObject);
			}
		}

		internal void AttachTo(Transform parent)
		{
			m_parent = parent;
			parent.m_children.Add(this);
		}

		internal void Detach()
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			else Engine.RemoveRoot(gameObject);
			m_parent = null;
		}


		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>
		/// A direct child by name, or a path "a/b" down the children; inactive children count.
		/// </summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.name == part) { next = child; break; }
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
			else rotation = Quaternion.Euler(eulerAngles) * rotation;
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction, worldUp);
		}
	}
}
