// Stand-in for the Unity engine's physics, as plain state: no body moves by itself and the host
// places objects. Colliders are boxes turned with their object; wheel ground hits and raycasts
// are answered from those boxes, and contacts are sent by the host with GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		internal Vector3 angularVelocity;

		public void AddForce (Vector3 force, ForceMode mode) { velocity = velocity + force; }
		public void AddTorque (Vector3 torque, ForceMode mode) { angularVelocity = angularVelocity + torque; }
	}

	public class ConfigurableJoint : Component { }

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>Host part: the size of the box, centred on the object.</summary>
		public Vector3 size = new Vector3 (1, 1, 1);

		internal static IEnumerable<Collider> Active ()
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Collider> ())
				.Where (c => c.enabled && !(c is WheelCollider));
		}

		internal float Distance (Vector3 origin, Vector3 direction)
		{
			Quaternion inverse = transform.rotation.inverse;
			Vector3 o = inverse * (origin - transform.position), d = inverse * direction;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs (da[i]) < 1e-6f)
				{
					if (Math.Abs (oa[i]) > half[i]) return -1;
					continue;
				}
				float t1 = (-half[i] - oa[i]) / da[i], t2 = (half[i] - oa[i]) / da[i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;

		/// <summary>The enabled collider, not of this wheel's car, whose box holds the point one radius below the wheel.</summary>
		public bool GetGroundHit (out WheelHit hit)
		{
			Transform car = transform;
			while (car != null && car.GetComponent<Rigidbody> () == null) car = car.parent;
			Vector3 point = transform.position - Vector3.up * radius;
			hit = new WheelHit { collider = Collider.Active ().FirstOrDefault (c => !Within (c.transform, car) && c.Distance (point, Vector3.up) == 0) };
			return hit.collider != null;
		}

		static bool Within (Transform t, Transform car)
		{
			for (; car != null && t != null; t = t.parent)
				if (t == car) return true;
			return false;
		}
	}

	public struct WheelHit
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Collision
	{
		/// <summary>Host part: a contact with the given collider.</summary>
		public Collision (Collider collider) { this.collider = collider; }

		public Collider collider { get; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			direction = direction * (1 / direction.magnitude);
			hitInfo = new RaycastHit ();
			float best = maxDistance;
			foreach (Collider c in Collider.Active ())
			{
				float d = c.Distance (origin, direction);
				if (d >= 0 && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c, point = origin + direction * d };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
