// Stand-in for Unity's Camera: orthographic and perspective projection between world and screen
// pixels (screen origin bottom left, as in Unity), and the clear flags.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Active<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half the view's height at one unit of depth (perspective) or at any depth (orthographic).</summary>
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half = HalfHeight(local.z);
			if (Math.Abs(half) < 1e-6f) half = 1e-6f;
			return new Vector3((local.x / (half * Aspect) + 1) / 2 * Screen.width, (local.y / half + 1) / 2 * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * half * Aspect, (position.y / Screen.height * 2 - 1) * half, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return orthographic ? new Ray(near, transform.forward) : new Ray(near, near - transform.position);
		}
	}
}
