// Stand-in for the Unity engine (physics): not the engine. Colliders are axis-aligned boxes or spheres;
// queries and triggers work on their bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			if (!b.IntersectRay(ray, out float d) || d > maxDistance) return false;
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = EntryNormal(b, ray) };
			return true;
		}
		/// <summary>The normal of the bounds' face that the ray enters: the axis whose slab it enters last.</summary>
		static Vector3 EntryNormal(Bounds b, Ray ray) {
			int axis = 0;
			float entry = float.NegativeInfinity;
			for (int k = 0; k < 3; k++) {
				if (Mathf.Abs(ray.direction[k]) < 1e-8f) continue;
				float t = ((ray.direction[k] > 0 ? b.min[k] : b.max[k]) - ray.origin[k]) / ray.direction[k];
				if (t > entry) { entry = t; axis = k; }
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
			return normal;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint(corner);
					for (int k = 0; k < 3; k++) { min[k] = Mathf.Min(min[k], p[k]); max[k] = Mathf.Max(max[k], p[k]); }
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Rigidbody : Component {
		bool _sleeping;
		public float sleepVelocity;
		public void WakeUp() { _sleeping = false; }
		/// <summary>
		/// No body ever goes to sleep here, because only WakeUp writes _sleeping, so this is always
		/// false; Unity puts slow bodies to sleep.
		/// </summary>
		public bool IsSleeping() { return _sleeping; }
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
		/// <summary>
		/// Moves by velocity only, with useGravity playing no part here; Unity adds gravity to
		/// bodies that use it.
		/// </summary>
		internal void Simulate() { position += velocity * Time.deltaTime; }
	}

	public static class Physics {
		static IEnumerable<Collider> All() {
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return All().Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in All()) {
				if (!c.Raycast(ray, out RaycastHit hit, maxDistance) || (found && hit.distance >= hitInfo.distance)) continue;
				found = true;
				hitInfo = hit;
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		}
	}
}
