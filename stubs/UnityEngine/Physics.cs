// Stand-in for the Unity engine: a small rigid-body physics. A body moves and turns with the forces
// given to it, falls onto the collider below it, rolls to rest lying flat, and trigger colliders
// report their overlaps (OnTriggerStay, OnTriggerExit) every step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public float mass = 1;
		internal Vector3 force, torque;
		internal bool grounded;

		public void AddForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world-space box around the (possibly turned) collider.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), half = Vector3.Scale(size, transform.lossyScale) / 2, e = Vector3.zero;
			Quaternion r = transform.rotation;
			for (int i = 0; i < 3; i++) {
				Vector3 axis = Vector3.zero;
				axis[i] = half[i];
				Vector3 a = r * axis;
				e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
			}
			min = c - e;
			max = c + e;
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		const float gravity = 9.81f, friction = 4.56f, spinDrag = 6f, maxAngularVelocity = 7f, radius = 0.5f;
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); }

		internal static void Step(float dt)
		{
			List<BoxCollider> colliders = Object.FindObjectsOfType<BoxCollider>().ToList();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) Move(body, dt, colliders);
			Triggers(colliders);
		}

		static void Move(Rigidbody body, float dt, List<BoxCollider> colliders)
		{
			Transform t = body.transform;
			body.velocity += body.force * (dt / body.mass);
			body.angularVelocity += body.torque * (dt * 6 / body.mass);
			body.force = body.torque = Vector3.zero;
			if (body.angularVelocity.magnitude > maxAngularVelocity) body.angularVelocity = body.angularVelocity.normalized * maxAngularVelocity;
			bool moving = body.velocity.magnitude > 0 || body.angularVelocity.magnitude > 0;
			if (!moving && (body.grounded || !body.useGravity)) return;
			if (body.useGravity) body.velocity += new Vector3(0, -gravity * dt, 0);
			t.position += body.velocity * dt;

			float half = HalfHeight(body);
			BoxCollider ground = null;
			float top = float.MinValue;
			Vector3 p = t.position;
			foreach (BoxCollider c in colliders) {
				if (c.isTrigger || Under(c.transform, t)) continue;
				Vector3 min, max;
				c.Bounds(out min, out max);
				if (p.x < min.x || p.x > max.x || p.z < min.z || p.z > max.z || max.y > p.y + 0.01f || max.y < top) continue;
				// A rolling body whose corner lifts it a little stays on the ground.
				if (p.y - half <= max.y + 0.4f) { ground = c; top = max.y; }
			}
			Vector3 roll = Vector3.zero;
			if (ground) {
				t.position = new Vector3(p.x, top + half, p.z);
				if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
				if (!body.grounded) {
					body.grounded = true;
					// The message goes only to the landing body, not to the ground object, and
					// nothing is sent when the body leaves the ground; Unity sends
					// OnCollisionEnter to both objects and later OnCollisionExit.
					body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = ground }, SendMessageOptions.DontRequireReceiver);
				}
				// Sliding and spinning slow down together and stop on the same step.
				Vector3 flat = new Vector3(body.velocity.x, 0, body.velocity.z);
				float rest = Math.Max(flat.magnitude / friction, body.angularVelocity.magnitude / spinDrag);
				float keep = rest > dt ? (rest - dt) / rest : 0;
				body.velocity = flat * keep;
				body.angularVelocity = body.angularVelocity * keep;
				roll = Vector3.Cross(Vector3.up, body.velocity) / radius;
			} else body.grounded = false;

			Vector3 w = body.angularVelocity + roll;
			if (w.magnitude > 0) t.rotation = (Quaternion.AngleAxis(w.magnitude * dt * 180f / (float)Math.PI, w) * t.rotation).normalized;

			if (ground && body.velocity.magnitude == 0 && body.angularVelocity.magnitude == 0) {
				body.velocity = Vector3.zero;
				body.angularVelocity = Vector3.zero;
				t.rotation = LieFlat(t.rotation);
				t.position = new Vector3(t.position.x, top + HalfHeight(body), t.position.z);
			}
		}

		static bool Under(Transform c, Transform t) { return c == t || (c.parent != null && Under(c.parent, t)); }

		static float HalfHeight(Rigidbody body)
		{
			BoxCollider own = body.GetComponent<BoxCollider>();
			if (own && !own.isTrigger) {
				Vector3 min, max;
				own.Bounds(out min, out max);
				return body.transform.position.y - min.y;
			}
			return body.transform.lossyScale.y / 2;
		}

		// The nearest rotation that turns every local axis onto a world axis.
		static Quaternion LieFlat(Quaternion r)
		{
			Vector3[] local = { r * new Vector3(1, 0, 0), r * new Vector3(0, 1, 0), r * new Vector3(0, 0, 1) };
			Vector3[] snapped = new Vector3[3];
			bool[] usedLocal = new bool[3], usedWorld = new bool[3];
			for (int n = 0; n < 3; n++) {
				int bi = 0, bj = 0;
				float best = -1;
				for (int i = 0; i < 3; i++)
					for (int j = 0; j < 3; j++)
						if (!usedLocal[i] && !usedWorld[j] && Math.Abs(local[i][j]) > best) { best = Math.Abs(local[i][j]); bi = i; bj = j; }
				usedLocal[bi] = usedWorld[bj] = true;
				snapped[bi] = Vector3.zero;
				snapped[bi][bj] = Math.Sign(local[bi][bj]) >= 0 ? 1 : -1;
			}
			snapped[2] = Vector3.Cross(snapped[0], snapped[1]);
			return Quaternion.FromAxes(snapped[0], snapped[1], snapped[2]);
		}

		static void Triggers(List<BoxCollider> colliders)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					BoxCollider a = colliders[i], b = colliders[j];
					// Any box pair with a trigger on either side is tested, with or without a
					// Rigidbody; Unity reports trigger contact only when at least one of the two
					// has a Rigidbody.
					if (!a.isTrigger && !b.isTrigger) continue;
					Vector3 amin, amax, bmin, bmax;
					a.Bounds(out amin, out amax);
					b.Bounds(out bmin, out bmax);
					bool overlap = true;
					for (int k = 0; k < 3; k++) overlap &= amin[k] <= bmax[k] + 0.01f && bmin[k] <= amax[k] + 0.01f;
					if (overlap) now.Add((a, b));
				}
			// Only OnTriggerStay is sent while a pair overlaps, from the first step on; Unity also
			// sends OnTriggerEnter on the step the overlap begins, and no step here does.
			foreach (var pair in now) {
				pair.Item1.gameObject.SendMessage("OnTriggerStay", pair.Item2, SendMessageOptions.DontRequireReceiver);
				pair.Item2.gameObject.SendMessage("OnTriggerStay", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2)) {
				pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2, SendMessageOptions.DontRequireReceiver);
				pair.Item2.gameObject.SendMessage("OnTriggerExit", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
			touching.Clear();
			touching.UnionWith(now);
		}
	}
}
