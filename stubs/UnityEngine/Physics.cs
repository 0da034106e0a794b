// Stand-in for the game engine's physics (UnityEngine namespace), plain: bodies keep velocities that
// forces change (force / mass * dt), but nothing moves a body by itself - the host places bodies.
// Each step compares collider bounds and sends trigger and collision messages as contacts begin,
// last and end; raycasts test the same bounds by layer mask. Written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force }

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public float maxAngularVelocity = 7f;
		public Vector3 centerOfMass = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// The velocity changes at once by force / mass * Time.deltaTime and the mode is
			// ignored, whereas Unity gathers forces and applies them in the next physics step over
			// the fixed timestep.
			velocity += force / mass * Time.deltaTime;
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		/// <summary>
		/// The position is ignored, so no torque results, unlike Unity, where a force off the
		/// centre of mass also turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
		public void AddTorque(Vector3 torque)
		{
			if (isKinematic) return;
			// Torque is divided by mass here, whereas Unity scales it by the body's inertia
			// tensor.
			angularVelocity += torque / mass * Time.deltaTime;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = Vector3.Normalize(angularVelocity) * maxAngularVelocity;
		}
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>World-space box (rotation ignored).</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.position, new Vector3(d, d, d));
			}
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy)
					list.AddRange(go.mComponents.OfType<Collider>().Where(c => !c.mDestroyed && c.enabled));
			return list;
		}

		static bool HasBody(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		/// <summary>The contact pass of one physics step.</summary>
		internal static void Step()
		{
			List<Collider> live = Live();
			Dictionary<Collider, Bounds> bounds = live.ToDictionary(c => c, c => c.bounds);
			Dictionary<Collider, bool> body = live.ToDictionary(c => c, HasBody);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, string)> messages = new List<(Collider, Collider, string)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || (!body[a] && !body[b])) continue;
					if (!bounds[a].Intersects(bounds[b])) continue;
					now.Add((a, b));
					messages.Add((a, b, sContacts.Contains((a, b)) ? "Stay" : "Enter"));
				}
			foreach ((Collider, Collider) old in sContacts)
				if (!now.Contains(old)) messages.Add((old.Item1, old.Item2, "Exit"));
			sContacts = now;
			foreach ((Collider a, Collider b, string phase) in messages)
			{
				bool trigger = a.isTrigger || b.isTrigger;
				Send(a, b, phase, trigger);
				Send(b, a, phase, trigger);
			}
		}

		static void Send(Collider self, Collider other, string phase, bool trigger)
		{
			if (!self || !self.gameObject.activeInHierarchy) return;
			if (trigger) self.gameObject.SendMessage("OnTrigger" + phase, other);
			else self.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = other });
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = Vector3.Normalize(direction);
			float best = float.MaxValue;
			foreach (Collider c in Live())
			{
				// Trigger colliders are always skipped, whereas Unity's Physics.queriesHitTriggers
				// is true by default, so Unity's raycasts hit triggers unless told otherwise.
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger) continue;
				float t;
				if (Slab(origin, d, c.bounds, out t) && t <= distance && t < best)
				{
					best = t;
					hit.collider = c;
					hit.distance = t;
					hit.point = origin + d * t;
				}
			}
			return hit.collider != null;
		}

		static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tHit)
		{
			// With tMin starting at 0, a ray that begins inside a box reports a hit at distance 0,
			// unlike Unity, whose raycasts do not detect a collider the ray starts inside.
			float tMin = 0f, tMax = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			tHit = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < lo[i] || os[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			tHit = tMin;
			return true;
		}
	}
}
