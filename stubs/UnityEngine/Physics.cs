// Part of the Unity 4 engine stand-in: axis-aligned box colliders, raycasts, simple rigidbodies and trigger enters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		// Rotation is ignored: the box is scaled by lossyScale and placed at the object's position.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, z = Transform.Mul(size, s);
				return new Bounds(transform.position + Transform.Mul(center, s), new Vector3(Math.Abs(z.x), Math.Abs(z.y), Math.Abs(z.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero, angularVelocity = Vector3.zero;
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force = Vector3.zero;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<long> touching = new HashSet<long>();

		/// <summary>
		/// The default mask -1 takes in every layer, while Unity's default leaves out the Ignore
		/// Raycast layer (layer 2).
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1) { return Cast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1) { RaycastHit h; return Cast(ray.origin, ray.direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1) { return Cast(origin, direction, out hitInfo, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -1) { RaycastHit h; return Cast(origin, direction, out h, distance, layerMask); }

		static float C(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			bool any = false;
			// Only box colliders can be hit here; Unity tests every collider type.
			foreach (Object o in World.Live(typeof(BoxCollider)))
			{
				BoxCollider c = (BoxCollider)o;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				Vector3 n = Vector3.zero;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = C(origin, i), di = C(d, i), lo = C(b.min, i), hi = C(b.max, i);
					if (Math.Abs(di) < 1e-9f) { miss = oi < lo || oi > hi; continue; }
					float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; n = new Vector3(i == 0 ? -Math.Sign(di) : 0, i == 1 ? -Math.Sign(di) : 0, i == 2 ? -Math.Sign(di) : 0); }
					far = Math.Min(far, t2);
					miss = near > far;
				}
				// A ray that starts inside a box does not hit it, as in Unity.
				if (miss || near < 0 || near > distance || (any && near >= hit.distance)) continue;
				any = true;
				hit = new RaycastHit { point = origin + d * near, normal = n, distance = near, collider = c };
			}
			return any;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Object o in World.Live(typeof(Rigidbody)))
			{
				Rigidbody rb = (Rigidbody)o;
				// Gravity always applies and the force is added as an acceleration, as if mass
				// were 1; Unity divides force by mass and honours useGravity, isKinematic and
				// drag.
				Vector3 acc = gravity;
				ConstantForce cf = rb.constantForce;
				if (cf != null && cf.enabled) acc += cf.force;
				rb.velocity += acc * dt;
				rb.transform.position += rb.velocity * dt;
				float w = rb.angularVelocity.magnitude;
				if (w > 0) rb.transform.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, rb.angularVelocity) * rb.transform.rotation;
			}
			List<Collider> cs = new List<Collider>();
			foreach (Object o in World.Live(typeof(Collider))) if (((Collider)o).enabled) cs.Add((Collider)o);
			Bounds[] bs = cs.ConvertAll(c => c.bounds).ToArray();
			HashSet<long> now = new HashSet<long>();
			List<Collider> enters = new List<Collider>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					// Unlike Unity, neither collider needs a Rigidbody for the pair to count, and
					// only OnTriggerEnter is sent, never Stay or Exit.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !bs[i].Intersects(bs[j])) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					if (!touching.Contains(key)) { enters.Add(a); enters.Add(b); }
				}
			touching = now;
			for (int k = 0; k < enters.Count; k += 2)
			{
				Collider a = enters[k], b = enters[k + 1];
				if (a) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (b) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
