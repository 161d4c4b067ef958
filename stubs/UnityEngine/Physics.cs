// A stand-in for the Unity engine, not the engine: plain 2D physics with box colliders, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1f, drag, gravityScale = 1f;
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => this.velocity += force * ((mode == ForceMode2D.Impulse ? 1f : 0.02f) / this.mass);
	}

	// A box of the given size around the object's position.
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 size = new Vector2(1f, 1f);
		internal Vector2 Min => (Vector2)this.transform.position - this.size * 0.5f;
		internal Vector2 Max => (Vector2)this.transform.position + this.size * 0.5f;
		internal bool Overlaps(Collider2D o) => this.Min.x < o.Max.x && o.Min.x < this.Max.x && this.Min.y < o.Max.y && o.Min.y < this.Max.y;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class LayerMask {
		static readonly string[] names = { "Default", "Ground" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			foreach (var c in Object.FindObjectsOfType<Collider2D>()) {
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Crosses(start, end, c)) return new RaycastHit2D { collider = c };
			}
			return new RaycastHit2D();
		}

		static bool Crosses(Vector2 a, Vector2 b, Collider2D box) {
			float from = 0f, to = 1f;
			for (int i = 0; i < 2; i++) {
				float d = b[i] - a[i];
				if (d == 0f) {
					if (a[i] < box.Min[i] || a[i] > box.Max[i]) return false;
					continue;
				}
				float t1 = (box.Min[i] - a[i]) / d, t2 = (box.Max[i] - a[i]) / d;
				from = Math.Max(from, Math.Min(t1, t2));
				to = Math.Min(to, Math.Max(t1, t2));
			}
			return from <= to;
		}

		// Moves the bodies, stops a falling solid box on top of another, and sends OnTriggerEnter2D to both sides of a new overlap.
		internal static void Step() {
			var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.velocity = (body.velocity + gravity * (body.gravityScale * 0.02f)) * (1f / (1f + body.drag * 0.02f));
				var box = body.GetComponent<Collider2D>();
				float bottom = box == null ? 0f : box.Min.y;
				body.transform.position += new Vector3(body.velocity.x * 0.02f, body.velocity.y * 0.02f);
				foreach (var solid in colliders) {
					if (box != null && box.enabled && !box.isTrigger && solid != box && !solid.isTrigger && box.Overlaps(solid) && bottom >= solid.Max.y - 0.01f) {
						body.transform.position += new Vector3(0f, solid.Max.y - box.Min.y);
						body.velocity = new Vector2(body.velocity.x, 0f);
					}
				}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (var a in colliders) {
				foreach (var b in colliders) {
					if (a != b && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && a.Overlaps(b)) {
						now.Add((a, b));
						if (!touching.Contains((a, b))) a.SendMessage("OnTriggerEnter2D", b);
					}
				}
			}
			touching = now;
		}
	}
}
