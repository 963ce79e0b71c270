// Stand-in for Unity's physics, kept plain: rigidbodies move by velocity and gravity each fixed step;
// box and sphere colliders are boxes in world space; overlaps raise OnTrigger* (a trigger involved) or
// OnCollision* (both solid, the moving body stopped at the surface); raycasts hit those boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each Physics.Step first advances every active Rigidbody, then tests each pair of live
	/// colliders by their world boxes, and compares the pairs found with those of the last step to
	/// choose Enter, Stay or Exit. ForceMode here has only Force and Impulse, while Unity's also
	/// has Acceleration and VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Impulse }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		/// <summary>
		/// Nothing here reads this mode, so whatever it is set to, a fast body can pass through a
		/// thin collider in one step, unlike Unity's continuous modes.
		/// </summary>
		public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
		[NonSerialized] internal Vector3 m_pendingVelocity;
		[NonSerialized] bool m_sleeping;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			float m = mass > 0 ? mass : 1f;
			m_pendingVelocity += mode == ForceMode.Impulse ? force / m : force / m * Engine.FrameTime;
			m_sleeping = false;
		}

		/// <summary>
		/// The position is ignored and no torque is added, so unlike Unity this never spins the
		/// body; the step never turns a body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

		public void WakeUp() { m_sleeping = false; }

		public bool IsSleeping() { return m_sleeping; }

		internal void Step(float dt)
		{
			if (isKinematic)
			{
				m_pendingVelocity = Vector3.zero;
				return;
			}
			velocity += m_pendingVelocity;
			m_pendingVelocity = Vector3.zero;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
			// Only a body without gravity can count as sleeping here, so one resting on the ground
			// under gravity never does, unlike Unity.
			m_sleeping = !useGravity && velocity.sqrMagnitude < 1e-4f;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		[SerializeField] bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>The collider's box in world space, grown to hold it when rotated.</summary>
		public Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 half = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(LocalCenter), extents * 2);
			}
		}

		internal bool Live { get { return m_enabled && gameObject.activeInHierarchy && !m_destroyed; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// A sphere is a box here, with its radius scaled per axis, so contacts and ray hits fall
		/// on box faces; Unity tests the round shape and scales the radius by the largest axis of
		/// scale.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
				&& min.z <= other.max.z && max.z >= other.min.z;
		}
	}

	/// <summary>
	/// Only the other collider and its body are set; Unity's Collision also carries contact points,
	/// relative velocity and impulse.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class LayerMask
	{
		/// <summary>The layers of this game; 8 and 9 are mobs off and on screen, 12 the walls.</summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Mob", "Touchable", "Doll", "Princess", "Border" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// The layer pairs that never touch, as in the game's collision settings: mobs pass through
		/// each other and the bodies (10), and a mob off screen passes through the walls to come in.
		/// </summary>
		static readonly int[,] ignored = { { 8, 8 }, { 8, 9 }, { 9, 9 }, { 8, 10 }, { 9, 10 }, { 8, 12 } };

		static bool Ignored(int a, int b)
		{
			for (int i = 0; i < ignored.GetLength(0); i++)
			{
				if ((ignored[i, 0] == a && ignored[i, 1] == b) || (ignored[i, 0] == b && ignored[i, 1] == a)) return true;
			}
			return false;
		}

		static readonly Dictionary<long, bool> touching = new Dictionary<long, bool>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		const float contact = 0.05f;

		internal static void Reset()
		{
			touching.Clear();
			pairs.Clear();
			gravity = new Vector3(0, -9.81f, 0);
		}

		internal static void Step()
		{
			float dt = Engine.FrameTime;
			foreach (Rigidbody body in Engine.Active<Rigidbody>()) body.Step(dt);
			List<Collider> colliders = Engine.Active<Collider>().FindAll(c => c.Live);
			Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			Dictionary<long, bool> now = new Dictionary<long, bool>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					if (Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
					Bounds ba = boxes[i], bb = boxes[j];
					if (!trigger)
					{
						ba.size += Vector3.one * contact;
						bb.size += Vector3.one * contact;
					}
					if (!ba.Intersects(bb)) continue;
					long key = Key(a, b);
					now[key] = trigger;
					pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			foreach (KeyValuePair<long, bool> pair in now)
			{
				KeyValuePair<Collider, Collider> p = pairs[pair.Key];
				string phase = touching.ContainsKey(pair.Key) ? "Stay" : "Enter";
				if (pair.Value) Trigger(p.Key, p.Value, "OnTrigger" + phase);
				else Collide(p.Key, p.Value, "OnCollision" + phase);
			}
			foreach (KeyValuePair<long, bool> pair in touching)
			{
				if (now.ContainsKey(pair.Key)) continue;
				KeyValuePair<Collider, Collider> p = pairs[pair.Key];
				pairs.Remove(pair.Key);
				if (!p.Key.Live || !p.Value.Live) continue;
				if (pair.Value) Trigger(p.Key, p.Value, "OnTriggerExit");
				else Collide(p.Key, p.Value, "OnCollisionExit");
			}
			touching.Clear();
			foreach (KeyValuePair<long, bool> pair in now) touching[pair.Key] = pair.Value;
		}

		static bool Dynamic(Rigidbody body) { return body != null && !body.isKinematic; }

		static long Key(Collider a, Collider b)
		{
			long x = a.m_id, y = b.m_id;
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		/// <summary>Each side hears of the other; so does a rigidbody's object above the collider.</summary>
		static void Trigger(Collider a, Collider b, string message)
		{
			Send(a, message, b);
			if (a.Live && b.Live) Send(b, message, a);
		}

		static void Send(Collider to, string message, object value)
		{
			to.gameObject.SendMessage(message, value);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) body.gameObject.SendMessage(message, value);
		}

		static void Collide(Collider a, Collider b, string message)
		{
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (message != "OnCollisionExit")
			{
				if (Dynamic(ra)) Separate(a, b);
				else if (Dynamic(rb)) Separate(b, a);
			}
			Send(a, message, new Collision { collider = b, rigidbody = rb });
			if (a.Live && b.Live) Send(b, message, new Collision { collider = a, rigidbody = ra });
			if (message == "OnCollisionExit") return;
			if (Dynamic(ra) && a.Live && b.Live) Stop(ra, a.bounds.center - b.bounds.center, Axis(a, b));
			if (Dynamic(rb) && a.Live && b.Live) Stop(rb, b.bounds.center - a.bounds.center, Axis(b, a));
		}

		const float friction = 0.6f;

		/// <summary>A body resting on a surface slows on it, as with Unity's default friction.</summary>
		static void Rub(Rigidbody body, Vector3 away, int axis)
		{
			if (axis != 1 || away.y <= 0) return;
			Vector3 v = body.velocity;
			float along = Mathf.Sqrt(v.x * v.x + v.z * v.z);
			if (along < 1e-4f) return;
			float slowed = Math.Max(0, along - friction * Math.Abs(gravity.y) * Engine.FrameTime);
			body.velocity = new Vector3(v.x * slowed / along, v.y, v.z * slowed / along);
		}

		/// <summary>How far a box must move on one axis to leave the other the short way, as Unity does
		/// (more than the overlap where one holds the other).</summary>
		static float Depth(float aMin, float aMax, float bMin, float bMax) { return Math.Min(aMax - bMin, bMax - aMin); }

		/// <summary>The axis of least depth between two boxes: 0, 1 or 2.</summary>
		static int Axis(Collider moving, Collider other)
		{
			Bounds a = moving.bounds, b = other.bounds;
			float dx = Depth(a.min.x, a.max.x, b.min.x, b.max.x);
			float dy = Depth(a.min.y, a.max.y, b.min.y, b.max.y);
			float dz = Depth(a.min.z, a.max.z, b.min.z, b.max.z);
			return dx <= dy && dx <= dz ? 0 : dy <= dz ? 1 : 2;
		}

		/// <summary>Pushes the moving collider's body out of the other along the axis of least depth.</summary>
		static void Separate(Collider moving, Collider other)
		{
			Bounds a = moving.bounds, b = other.bounds;
			int axis = Axis(moving, other);
			float depth = axis == 0 ? Depth(a.min.x, a.max.x, b.min.x, b.max.x)
				: axis == 1 ? Depth(a.min.y, a.max.y, b.min.y, b.max.y) : Depth(a.min.z, a.max.z, b.min.z, b.max.z);
			if (depth <= 0) return;
			Vector3 away = a.center - b.center;
			Vector3 push = Vector3.zero;
			if (axis == 0) push.x = away.x >= 0 ? depth : -depth;
			else if (axis == 1) push.y = away.y >= 0 ? depth : -depth;
			else push.z = away.z >= 0 ? depth : -depth;
			moving.attachedRigidbody.transform.position += push;
		}

		/// <summary>Takes away the part of the velocity that still points into the surface.</summary>
		static void Stop(Rigidbody body, Vector3 away, int axis)
		{
			Rub(body, away, axis);
			Vector3 v = body.velocity;
			if (axis == 0 && v.x * away.x < 0) v.x = 0;
			if (axis == 1 && v.y * away.y < 0) v.y = 0;
			if (axis == 2 && v.z * away.z < 0) v.z = 0;
			body.velocity = v;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// The mask -1 takes in every layer, including Ignore Raycast, which Unity's default
			// mask leaves out.
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, -1);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			// As above, Ignore Raycast is included here, unlike Unity's default.
			return RaycastAll(origin, direction, distance, -1);
		}

		/// <summary>Every live collider on the masked layers that the ray meets, nearest first.</summary>
		static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			direction.Normalize();
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Active<Collider>())
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float enter;
				if (Enter(c.bounds, origin, direction, out enter) && enter <= distance)
					hits.Add(new RaycastHit { collider = c, distance = enter, point = origin + direction * enter });
			}
			// Unity gives RaycastAll hits in no set order.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		/// <summary>Where the ray enters the box; as in Unity, a box holding the ray's origin is not hit.</summary>
		static bool Enter(Bounds box, Vector3 origin, Vector3 direction, out float enter)
		{
			enter = 0;
			Vector3 lo0 = box.min, hi0 = box.max;
			if (origin.x >= lo0.x && origin.x <= hi0.x && origin.y >= lo0.y && origin.y <= hi0.y && origin.z >= lo0.z && origin.z <= hi0.z) return false;
			float tmin = 0, tmax = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { enter = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			enter = tmin;
			return tmin <= tmax;
		}
	}
}
