// Stand-in for the Unity engine (UnityEngine): Object (fake null), Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	public class Object
	{
		internal bool m_Destroyed;
		internal int m_Id = ++s_NextId;
		internal static int s_NextId;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Deferred to the end of the frame (OnDisable runs then).</summary>
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			// Any GameObject is flagged here, whether or not it has a parent, unlike Unity, where
			// DontDestroyOnLoad works only on root GameObjects and their components.
			if ((object)go != null) go.m_Keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.m_Active) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				// Only disabling sends a message in this stub: setting enabled back to true sends
				// no OnEnable, unlike Unity, which calls OnEnable when a behaviour on an active
				// GameObject is enabled.
				if (!value && this is MonoBehaviour mb && mb.m_Awoken && Engine.Live(mb, false)) Engine.Send(mb, "OnDisable");
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>A running coroutine; stepped by the frame loop after Update.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal float m_ResumeAt = -1;
		internal Coroutine m_WaitFor;
		internal int m_LastFrame = -1;

		internal bool Ready()
		{
			if (m_LastFrame == Time.frameCount) return false;
			if ((object)m_WaitFor != null) return m_WaitFor.m_Done;
			return Time.time >= m_ResumeAt;
		}

		internal void Step()
		{
			m_LastFrame = Time.frameCount; m_WaitFor = null; m_ResumeAt = -1;
			try
			{
				while (m_Stack.Count > 0)
				{
					IEnumerator e = m_Stack.Peek();
					if (!e.MoveNext()) { m_Stack.Pop(); continue; }
					object y = e.Current;
					if (y is WaitForSeconds w) { m_ResumeAt = Time.time + w.m_Seconds; return; }
					if (y is Coroutine c) { m_WaitFor = c; return; }
					if (y is IEnumerator n) { m_Stack.Push(n); continue; }
					return; // null or anything else: next frame
				}
			}
			catch (Exception ex) { Host.Log("Exception in coroutine of " + m_Owner.GetType().Name + ": " + ex); m_Stack.Clear(); }
			m_Done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = this };
			c.m_Stack.Push(routine);
			m_Coroutines.Add(c);
			c.Step();
			if (c.m_Done) m_Coroutines.Remove(c);
			return c;
		}
	}
}
