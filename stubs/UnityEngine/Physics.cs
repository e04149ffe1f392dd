// Stand-in for the Unity engine: plain rigid bodies, box contacts and the raycast. There is no
// collision response, friction or rotated box: colliders are boxes of size x scale, axis-aligned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true;
		Vector3 force, torque;

		public void AddForce (Vector3 force) => this.force += force;

		public void AddTorque (Vector3 torque) => this.torque += torque;

		// ForceMode.Force: the forces added since the last step change the velocity by F / mass x deltaTime.
		internal void Step (float dt)
		{
			velocity += force / mass * dt + (useGravity ? Physics.gravity * dt : Vector3.zero);
			velocity *= Mathf.Clamp (1 - drag * dt, 0, 1);
			angularVelocity += torque / mass * dt;
			angularVelocity *= Mathf.Clamp (1 - angularDrag * dt, 0, 1);
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			transform.rotation = Quaternion.AngleAxis (angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box uses localScale only, so a parent's scale is left out here, unlike Unity, which
		/// sizes it by the object's world scale.
		/// </summary>
		internal Vector3 extents => Vector3.Scale (size, transform.localScale) * 0.5f;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)> (), touching = new HashSet<(Collider, Collider)> ();

		public static void IgnoreCollision (Collider a, Collider b) => ignored.Add ((a, b));

		static bool Holds (HashSet<(Collider, Collider)> pairs, Collider a, Collider b) => pairs.Contains ((a, b)) || pairs.Contains ((b, a));

		static List<BoxCollider> Colliders () => Object.FindObjectsOfType<BoxCollider> ().Where (c => c.enabled).ToList ();

		internal static void Clear ()
		{
			ignored.Clear ();
			touching.Clear ();
		}

		// Moves the bodies, then sends OnCollisionEnter for new overlaps, OnTriggerStay for each
		// overlap with a trigger and OnTriggerExit when one ends.
		internal static void Step ()
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody> ())
				body.Step (Time.deltaTime);
			var colliders = Colliders ();
			var bodies = colliders.Select (c => c.GetComponent<Rigidbody> () is not null).ToArray ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					BoxCollider a = colliders[i], b = colliders[j];
					if (!bodies[i] && !bodies[j] || a.gameObject == b.gameObject || Holds (ignored, a, b) || !Overlap (a, b))
						continue;
					now.Add ((a, b));
					// Triggers get only OnTriggerStay and OnTriggerExit here, unlike Unity, which
					// also sends OnTriggerEnter, and solid contacts never get OnCollisionStay or
					// OnCollisionExit.
					if (a.isTrigger || b.isTrigger) {
						Engine.Send (a.gameObject, "OnTriggerStay", b);
						Engine.Send (b.gameObject, "OnTriggerStay", a);
					} else if (!Holds (touching, a, b)) {
						Engine.Send (a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.Send (b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			foreach (var (a, b) in touching.Where (p => (p.Item1.isTrigger || p.Item2.isTrigger) && !Holds (now, p.Item1, p.Item2))) {
				Engine.Send (a.gameObject, "OnTriggerExit", b);
				Engine.Send (b.gameObject, "OnTriggerExit", a);
			}
			touching = now;
		}

		static bool Overlap (BoxCollider a, BoxCollider b)
		{
			Vector3 gap = a.transform.position - b.transform.position, reach = a.extents + b.extents;
			return Math.Abs (gap.x) < reach.x && Math.Abs (gap.y) < reach.y && Math.Abs (gap.z) < reach.z;
		}

		// The nearest non-trigger box that the ray enters within maxDistance.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			// layerMask and queryTriggerInteraction are ignored here: triggers are always skipped
			// and all layers are hit, unlike Unity, which filters by both.
			hitInfo = new RaycastHit ();
			direction = direction.normalized;
			bool found = false;
			foreach (var box in Colliders ().Where (c => !c.isTrigger)) {
				Vector3 low = box.transform.position - box.extents, high = box.transform.position + box.extents;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					float t1 = (low[axis] - origin[axis]) / direction[axis], t2 = (high[axis] - origin[axis]) / direction[axis];
					if (float.IsNaN (t1) || float.IsNaN (t2))
						exit = -1;
					enter = Math.Max (enter, Math.Min (t1, t2));
					exit = Math.Min (exit, Math.Max (t1, t2));
				}
				if (enter > 0 && enter <= exit && enter <= maxDistance && (!found || enter < hitInfo.distance)) {
					found = true;
					hitInfo.distance = enter;
					hitInfo.point = origin + direction * enter;
				}
			}
			return found;
		}
	}
}
