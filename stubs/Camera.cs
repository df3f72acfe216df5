// Stand-in for the Unity engine (UnityEngine): perspective Camera, colliders and ray casts against oriented boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Perspective camera from its transform, vertical fieldOfView and the Screen aspect.</summary>
	public class Camera : Behaviour
	{
		[SerializeField] float m_Fov = 60;
		public float nearClipPlane = 0.3f;
		/// <summary>
		/// Both setters take the field of view, but neither property can be read here, unlike
		/// Unity, where fieldOfView and fov have getters too.
		/// </summary>
		public float fieldOfView { set { m_Fov = value; } }
		public float fov { set { m_Fov = value; } }
		public float aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera tagged "MainCamera" on an active scene object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
					if (go.m_Active && go.tag == "MainCamera")
						foreach (Component c in go.m_Components) if (c is Camera cam && !c.m_Destroyed && cam.m_Enabled) return cam;
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(m_Fov * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z, t = TanHalf;
			return new Vector3(l.x / (z * t * aspect) * 0.5f + 0.5f, l.y / (z * t) * 0.5f + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			float t = TanHalf;
			Vector3 d = transform.rotation * new Vector3((v.x * 2 - 1) * t * aspect, (v.y * 2 - 1) * t, 1);
			return new Ray(transform.position + d * nearClipPlane, d);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		internal bool Usable { get { return m_Enabled && !m_Destroyed && m_GameObject.m_Active && m_GameObject.InScene; } }
	}

	public sealed class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		/// <summary>World centre, half extents and unit axes of this oriented box.</summary>
		internal void World(out Vector3 c, out Vector3 half, out Vector3[] axes)
		{
			Transform t = transform; Quaternion r = t.rotation; Vector3 s = t.lossyScale;
			c = t.TransformPoint(center);
			half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
		}

		internal bool Raycast(Ray ray, float max, out float dist)
		{
			Vector3 c, h; Vector3[] ax; World(out c, out h, out ax);
			float t0 = 0, t1 = max; dist = 0;
			Vector3 o = ray.origin - c;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(ax[i], o), f = Vector3.Dot(ax[i], ray.direction);
				if (Math.Abs(f) < 1e-9f) { if (Math.Abs(e) > h[i]) return false; continue; }
				float a = (-h[i] - e) / f, b = (h[i] - e) / f;
				if (a > b) { float tmp = a; a = b; b = tmp; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			// A ray that starts inside the box hits it here at distance 0, whereas Unity's ray
			// casts do not report a collider that contains the ray's origin.
			dist = t0;
			return true;
		}

		/// <summary>Separating-axis test of two oriented boxes.</summary>
		internal bool Overlaps(BoxCollider o)
		{
			Vector3 ca, ha, cb, hb; Vector3[] a, b;
			World(out ca, out ha, out a); o.World(out cb, out hb, out b);
			if ((cb - ca).magnitude > ha.magnitude + hb.magnitude) return false;
			List<Vector3> axes = new List<Vector3>(a); axes.AddRange(b);
			for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) { Vector3 x = Vector3.Cross(a[i], b[j]); if (x.sqrMagnitude > 1e-8f) axes.Add(x.normalized); }
			Vector3 d = cb - ca;
			foreach (Vector3 L in axes)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++) { ra += ha[i] * Math.Abs(Vector3.Dot(a[i], L)); rb += hb[i] * Math.Abs(Vector3.Dot(b[i], L)); }
				if (Math.Abs(Vector3.Dot(d, L)) > ra + rb) return false;
			}
			return true;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Collider collider { get { return m_Collider; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>Nearest enabled BoxCollider (triggers too, as in Unity 3) of an active scene object on the mask's layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity; bool any = false;
			// Only BoxCollider is tested here, unlike Unity, whose ray casts also hit sphere,
			// capsule, mesh and other collider types.
			foreach (BoxCollider b in Engine.Colliders())
			{
				if ((layerMask & (1 << b.m_GameObject.layer)) == 0) continue;
				float d;
				if (b.Raycast(ray, distance, out d) && d < best) { best = d; any = true; hitInfo.m_Collider = b; }
			}
			if (any) { hitInfo.point = ray.GetPoint(best); }
			return any;
		}
	}
}
