/*
 * Stand-in for Unity's 2D physics (not Unity's code): Rigidbody2D integration on each fixed step,
 * contacts between enabled CircleCollider2Ds with their trigger and collision messages (no
 * collision response), and the ray, circle and point queries, nearest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;
		[NonSerialized] Vector2 force;
		[NonSerialized] float torque;

		public Vector2 position => transform.position;
		// Moment of inertia of a disc of the attached circle's radius, as Box2D computes it.
		float inertia
		{
			get
			{
				CircleCollider2D c = GetComponent<CircleCollider2D>();
				float r = c != null ? c.worldRadius : 0.5f;
				return Math.Max(1e-4f, 0.5f * mass * r * r);
			}
		}
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
		}
		public void AddForceAtPosition(Vector2 f, Vector2 at)
		{
			Vector2 r = at - position;
			force += f;
			torque += r.x * f.y - r.y * f.x;
		}
		public void AddTorque(float t) => torque += t;
		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
				velocity *= 1f / (1f + dt * drag);
				angularVelocity += torque / inertia * Mathf.Rad2Deg * dt;
				angularVelocity *= 1f / (1f + dt * angularDrag);
			}
			transform.position += (Vector3)(velocity * dt);
			transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
			force = Vector2.zero;
			torque = 0f;
		}
	}

	public class Collider2D : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal bool Live => enabled && !destroyed && gameObject != null && !gameObject.destroyed && !gameObject.isPrefab && gameObject.activeInHierarchy;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal Vector2 center => transform.TransformPoint(offset);
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public Collider2D collider;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(builtIn, name);
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		internal static void Reset() { gravity = new Vector2(0f, -9.81f); touching.Clear(); }
		static CircleCollider2D[] Colliders() => Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.Live).ToArray();

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt);
			CircleCollider2D[] cs = Colliders();
			HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++)
				{
					CircleCollider2D a = cs[i], b = cs[j];
					Rigidbody2D ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
					if (ra == null && rbB == null || ra != null && ra == rbB) continue;
					// Touching circles only get messages here; unlike Unity, which pushes
					// non-trigger colliders apart, this stub applies no collision response.
					if ((a.center - b.center).magnitude < a.worldRadius + b.worldRadius) now.Add((a, b));
				}
			foreach (var pair in now) Contact(pair.Item1, pair.Item2, touching.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
				if (pair.Item1.Live && pair.Item2.Live) Contact(pair.Item1, pair.Item2, "Exit");
			touching = now;
		}
		static void Contact(CircleCollider2D a, CircleCollider2D b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Send(a.gameObject, "OnTrigger" + phase + "2D", b);
				Send(b.gameObject, "OnTrigger" + phase + "2D", a);
				return;
			}
			Send(a.gameObject, "OnCollision" + phase + "2D", Collision(a, b));
			Send(b.gameObject, "OnCollision" + phase + "2D", Collision(b, a));
		}
		// The normal points from the other collider toward this one.
		static Collision2D Collision(CircleCollider2D self, CircleCollider2D other)
		{
			Vector2 n = (self.center - other.center).normalized;
			Vector2 point = other.center + n * other.worldRadius;
			return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = n } } };
		}
		static void Send(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed && mb.awoken && Engine.FindMethod(mb.GetType(), message) != null) Engine.Call(mb, message, arg, true);
		}

		static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, 0f, direction, distance, layerMask);
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, radius, direction, distance, layerMask).FirstOrDefault();
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
			Colliders().Where(c => InMask(c, layerMask) && (point - c.center).magnitude <= c.worldRadius).ToArray<Collider2D>();

		// A circle of radius r swept from origin along direction; a zero direction is an overlap test.
		static RaycastHit2D[] Cast(Vector2 origin, float r, Vector2 direction, float distance, int mask)
		{
			List<(RaycastHit2D hit, float order)> hits = new List<(RaycastHit2D, float)>();
			Vector2 d = direction.normalized;
			foreach (CircleCollider2D c in Colliders())
			{
				if (!InMask(c, mask)) continue;
				Vector2 toOrigin = origin - c.center;
				float R = c.worldRadius + r, gap = toOrigin.magnitude - R;
				if (gap <= 0f)
				{
					Vector2 n = toOrigin.sqrMagnitude > 0f ? toOrigin.normalized : -d;
					hits.Add((new RaycastHit2D { collider = c, normal = n, point = c.center + n * c.worldRadius }, gap));
					continue;
				}
				if (d.sqrMagnitude == 0f) continue;
				float b = Vector2.Dot(toOrigin, d), disc = b * b - (toOrigin.sqrMagnitude - R * R);
				if (disc < 0f) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f || t > distance) continue;
				Vector2 normal = (origin + d * t - c.center).normalized;
				hits.Add((new RaycastHit2D { collider = c, normal = normal, point = c.center + normal * c.worldRadius, distance = t }, t));
			}
			return hits.OrderBy(h => h.order).Select(h => h.hit).ToArray();
		}
	}
}
