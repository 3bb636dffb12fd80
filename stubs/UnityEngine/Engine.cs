// Stand-in for the Unity engine (not Unity): time, input, screen, camera and physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame's seconds times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static bool down, held, up;
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static Vector2 mouseScrollDelta { get; internal set; }
		/// <summary>
		/// Only button 0 is ever reported here, and any other button reads as not pressed, unlike
		/// Unity, which also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	/// <summary>Orthographic, looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		/// <summary>The active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.objects)
				{
					if (g.tag != "MainCamera" || g.isAsset || !g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			// The ray always starts at the camera's z and runs along world +z, whatever the
			// camera's rotation. Unity instead uses the camera's own forward and, for a
			// perspective camera, a direction through the pixel.
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(o, Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live { get { return enabled && !isDestroyed && !gameObject.isAsset && gameObject.activeInHierarchy; } }
		internal virtual bool Contains(Vector3 p) { return false; }
		internal virtual float Hit(Ray ray) { return -1; }
		internal Vector3 Centre(Vector3 local) { return transform.TransformPoint(local); }
	}

	/// <summary>Axis-aligned: the transform's rotation is not applied.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Min { get { return Centre(center) - Half; } }
		internal Vector3 Max { get { return Centre(center) + Half; } }
		Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

		internal override bool Contains(Vector3 p)
		{
			Vector3 a = Min, b = Max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		internal override float Hit(Ray ray)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			Vector3 mn = Min, mx = Max;
			float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override bool Contains(Vector3 p) { return (p - Centre(center)).magnitude <= WorldRadius; }

		internal override float Hit(Ray ray)
		{
			Vector3 oc = ray.origin - Centre(center);
			float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - WorldRadius * WorldRadius;
			float disc = b * b - c;
			if (disc < 0) return -1;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0 ? t : -1;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	/// <summary>Moves by its velocity each frame, slowed by drag; no gravity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;

		/// <summary>One default physics step of 0.02 s.</summary>
		public void AddForce(Vector3 force) { velocity += force * 0.02f / mass; }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object that the ray crosses; one holding the origin is not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			RaycastHit[] all = RaycastAll(ray);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}

		/// <summary>Every collider the ray crosses, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Host.Colliders())
			{
				if (c.Contains(ray.origin)) continue;
				float t = c.Hit(ray);
				if (t >= 0) hits.Add(new RaycastHit { collider = c, distance = t });
			}
			// Sorted nearest first here; Unity's RaycastAll returns its hits in no guaranteed
			// order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider && b is SphereCollider)
			{
				SphereCollider sa = (SphereCollider)a, sb = (SphereCollider)b;
				return (sa.Centre(sa.center) - sb.Centre(sb.center)).magnitude <= sa.WorldRadius + sb.WorldRadius;
			}
			if (a is BoxCollider && b is BoxCollider)
			{
				BoxCollider ba = (BoxCollider)a, bb = (BoxCollider)b;
				Vector3 amin = ba.Min, amax = ba.Max, bmin = bb.Min, bmax = bb.Max;
				return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
			}
			BoxCollider box = (a as BoxCollider) ?? (b as BoxCollider);
			SphereCollider sphere = (a as SphereCollider) ?? (b as SphereCollider);
			if (box == null || sphere == null) return false;
			Vector3 p = sphere.Centre(sphere.center), lo = box.Min, hi = box.Max;
			Vector3 q = new Vector3(Math.Max(lo.x, Math.Min(p.x, hi.x)), Math.Max(lo.y, Math.Min(p.y, hi.y)), Math.Max(lo.z, Math.Min(p.z, hi.z)));
			return (p - q).magnitude <= sphere.WorldRadius;
		}

		/// <summary>Moves the bodies; two sphere bodies that touch bounce apart, elastically along the line of centres.</summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in Host.objects)
			{
				Rigidbody r = g.GetComponent<Rigidbody>();
				if (r != null && !g.isAsset && g.activeInHierarchy) bodies.Add(r);
			}
			foreach (Rigidbody r in bodies)
			{
				r.transform.position += r.velocity * dt;
				r.velocity *= Mathf.Clamp01(1 - r.drag * dt);
			}
			for (int i = 0; i < bodies.Count; i++)
				for (int j = i + 1; j < bodies.Count; j++)
				{
					SphereCollider a = bodies[i].GetComponent<SphereCollider>(), b = bodies[j].GetComponent<SphereCollider>();
					if (a == null || b == null || !a.Live || !b.Live || a.isTrigger || b.isTrigger || !Overlap(a, b)) continue;
					Vector3 n = (b.Centre(b.center) - a.Centre(a.center)).normalized;
					Rigidbody ra = bodies[i], rb = bodies[j];
					float va = Vector3.Dot(ra.velocity, n), vb = Vector3.Dot(rb.velocity, n);
					if (va - vb <= 0) continue;
					float m = ra.mass + rb.mass;
					float na = (va * (ra.mass - rb.mass) + 2 * rb.mass * vb) / m, nb = (vb * (rb.mass - ra.mass) + 2 * ra.mass * va) / m;
					ra.velocity += n * (na - va);
					rb.velocity += n * (nb - vb);
					ra.gameObject.SendMessageIfAny("OnCollisionEnter", new Collision { collider = b });
					rb.gameObject.SendMessageIfAny("OnCollisionEnter", new Collision { collider = a });
				}
		}
	}
}
