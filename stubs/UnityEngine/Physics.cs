// Stand-in for Unity's physics (UnityEngine): bodies moved by their velocity, axis-aligned boxes,
// triggers, solid contacts that push the body out, and raycasts. No gravity, no rotation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		// The mass is 1, so a force and an acceleration act alike.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += force * Time.deltaTime; }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
			Vector3 half = Vector3.Scale(size, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z))) * 0.5f;
			min = c - half;
			max = c + half;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics {
		static Dictionary<(int, int), (BoxCollider, BoxCollider)> touching = new Dictionary<(int, int), (BoxCollider, BoxCollider)>();

		static List<BoxCollider> Boxes() {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
		}

		// A box that holds the ray's origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask = -1) {
			foreach (var box in Boxes()) {
				// The default mask of -1 takes every layer, including Ignore Raycast, which
				// Unity's default mask skips.
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				box.Bounds(out min, out max);
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (direction[i] == 0) {
						if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
						continue;
					}
					// Direction is not normalized, so distance counts in lengths of direction: a
					// direction of length 2 doubles the reach. Unity measures distance in world
					// units.
					float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
					near = System.Math.Max(near, System.Math.Min(a, b));
					far = System.Math.Min(far, System.Math.Max(a, b));
				}
				if (near <= far && near > 0) return true;
			}
			return false;
		}

		internal static void Simulate(float dt) {
			foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
				if (!body.isKinematic) body.position += body.velocity * dt;
			var boxes = Boxes();
			var now = new Dictionary<(int, int), (BoxCollider, BoxCollider)>();
			var seen = new HashSet<(int, int)>();
			foreach (var a in boxes.Where(c => c.rigidbody != null))
				foreach (var b in boxes) {
					var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					if (a.gameObject == b.gameObject || !seen.Add(key) || !Overlap(a, b)) continue;
					now[key] = (a, b);
					if (a.isTrigger || b.isTrigger) {
						Touch(a, b, touching.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter");
						continue;
					}
					var moved = Free(a) ? a : Free(b) ? b : null;
					if (moved == null) { now.Remove(key); continue; }
					Push(moved, moved == a ? b : a);
					// Only OnCollisionEnter is sent here. Unity also sends OnCollisionStay and
					// OnCollisionExit.
					if (!touching.ContainsKey(key)) {
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
					}
				}
			// A box switched off or destroyed leaves without OnTriggerExit.
			foreach (var pair in touching) {
				BoxCollider a = pair.Value.Item1, b = pair.Value.Item2;
				if (!now.ContainsKey(pair.Key) && (a.isTrigger || b.isTrigger) && a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Touch(a, b, "OnTriggerExit");
			}
			touching = now;
		}

		static bool Free(BoxCollider c) {
			var body = c.rigidbody;
			return body != null && !body.isKinematic;
		}

		static void Touch(BoxCollider a, BoxCollider b, string message) {
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(BoxCollider a, BoxCollider b) {
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] || bmin[i] >= amax[i]) return false;
			return true;
		}

		// Out along the axis of least overlap; the body loses its velocity on that axis.
		static void Push(BoxCollider a, BoxCollider b) {
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			int axis = 0;
			float best = float.MaxValue, move = 0;
			for (int i = 0; i < 3; i++) {
				float down = amax[i] - bmin[i], up = bmax[i] - amin[i];
				if (System.Math.Min(down, up) < best) { axis = i; best = System.Math.Min(down, up); move = down < up ? -down : up; }
			}
			var body = a.rigidbody;
			Vector3 shift = Vector3.zero, v = body.velocity;
			shift[axis] = move;
			v[axis] = 0;
			body.position += shift;
			body.velocity = v;
		}
	}
}
