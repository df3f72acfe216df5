// Stand-in for the Unity engine (UnityEngine): GameObject and Transform (Unity 3 semantics: `active` is this object only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true, m_Prefab, m_Keep;
		string m_Name, m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public override string name { get { return m_Name; } set { m_Name = value; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public Transform transform { get { return m_Transform; } }

		/// <summary>Unity 3: switches this object only (not its children); OnDisable / pending Awake as Unity does.</summary>
		public bool active
		{
			// active is write-only in this stub, while Unity 3 can also read it.
			set
			{
				if (m_Active == value) return;
				if (!value)
				{
					if (InScene) foreach (Component c in m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Awoken && mb.m_Enabled) Engine.Send(mb, "OnDisable");
					m_Active = false;
				}
				else { m_Active = true; if (InScene && !Engine.s_Building) Engine.AwakeAll(m_Components.ToArray()); }
			}
		}

		internal GameObject Root { get { Transform t = m_Transform; while ((object)t.m_Parent != null) t = t.m_Parent; return t.m_GameObject; } }
		/// <summary>True for a live object of the scene (not destroyed, not part of a prefab).</summary>
		internal bool InScene { get { return !m_Destroyed && !Root.m_Prefab; } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if ((object)r.m_Type0 != null && (object)GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			List<T> r = new List<T>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) r.Add(t);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>This object's and its children's, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> r = new List<T>();
			Collect(this, r);
			return r.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> r) where T : Component
		{
			if (go.m_Active) foreach (Component c in go.m_Components) if (!c.m_Destroyed && c is T t) r.Add(t);
			foreach (Transform ch in go.m_Transform.m_Children) Collect(ch.m_GameObject, r);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// The name is matched as a whole here, unlike Unity, where GameObject.Find also accepts
		/// "/" paths through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects()) if (go.m_Active && go.m_Name == name) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects()) if (go.m_Active && go.m_Tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects()) if (go.m_Active && go.m_Tag == tag) r.Add(go);
			return r.ToArray();
		}
	}


	/// <summary>Local pose + parent; world values are computed through the parent chain.</summary>
	public class Transform : Component
	{
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		/// <summary>
		/// localPosition and localRotation are write-only in this stub; Unity can read both.
		/// </summary>
		public Vector3 localPosition { set { m_LocalPosition = value; } }
		public Quaternion localRotation { set { m_LocalRotation = value.Normalized(); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = ((object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value).Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Setting keeps the world pose, as Unity does.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if ((object)value == m_Parent) return;
				Vector3 p = position; Quaternion r = rotation;
				if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if ((object)value != null) value.m_Children.Add(this);
				position = p; rotation = r;
			}
		}

		/// <summary>Path lookup: "a/b/c" through child names.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (!c.m_Destroyed && c.m_GameObject.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return (object)m_Parent == null ? l : m_Parent.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(l.x, m_LocalScale.x), Div(l.y, m_LocalScale.y), Div(l.z, m_LocalScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		// Translate and Rotate work in the object's own space, as Unity's default.
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = m_LocalRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)); }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
