// Stand-in for the Unity engine (UnityEngine): the internal object registry, message dispatch, frame loop,
// deferred Destroy, scene loading, Instantiate cloning and the "serialized fields are never null" rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Object> s_PendingDestroy = new List<Object>();
		internal static string s_PendingLevel;
		internal static bool s_Building;
		static List<GameObject> s_Made = new List<GameObject>();
		static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
			s_Objects.Clear(); s_Behaviours.Clear(); s_PendingDestroy.Clear(); s_Made.Clear(); s_Pairs.Clear();
			s_PendingLevel = null; s_Building = false;
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); if (s_Building) s_Made.Add(go); }

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in s_Objects) if (go.InScene) r.Add(go);
			return r;
		}

		internal static List<BoxCollider> Colliders()
		{
			List<BoxCollider> r = new List<BoxCollider>();
			foreach (GameObject go in s_Objects)
				if (go.m_Active && go.InScene) foreach (Component c in go.m_Components) if (c is BoxCollider b && b.Usable) r.Add(b);
			return r;
		}

		internal static bool Live(MonoBehaviour b, bool needEnabled = true)
		{
			return !b.m_Destroyed && (b.m_Enabled || !needEnabled) && b.m_GameObject.m_Active && b.m_GameObject.InScene;
		}

		// ---- messages ----

		/// <summary>The message method of the most-derived class that declares `name` (private included), or null.</summary>
		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (s_Methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(All).Where(x => x.Name == name && Fits(x.GetParameters())).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			s_Methods[(type, name)] = m;
			return m;
		}

		// A message takes nothing or the Collider of OnTriggerEnter.
		static bool Fits(ParameterInfo[] p) { return p.Length == 0 || p.Length == 1 && p[0].ParameterType.IsAssignableFrom(typeof(BoxCollider)); }

		internal static bool Has(MonoBehaviour b, string name) { return Find(b.GetType(), name) != null; }

		internal static void Send(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) b.StartCoroutine(e); // a message written as a coroutine
			}
			catch (TargetInvocationException ex) { Host.Log("Exception in " + b.GetType().Name + "." + name + ": " + ex.InnerException); }
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.m_Awoken) return;
			b.m_Awoken = true;
			// The stub sends no OnEnable after Awake, although Unity sends OnEnable right after
			// Awake to an enabled behaviour on an active object.
			Send(b, "Awake");
		}

		/// <summary>Awake on the not-yet-awoken behaviours of active scene objects among `cs`.</summary>
		internal static void AwakeAll(IEnumerable<Component> cs)
		{
			foreach (Component c in cs)
				if (c is MonoBehaviour b && !b.m_Destroyed && !b.m_Awoken && b.m_GameObject.m_Active && b.m_GameObject.InScene) Awake(b);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b) { s_Behaviours.Add(b); Fill(b); }
			if (!s_Building) AwakeAll(new[] { c });
		}

		// ---- the frame ----

		internal static void Frame()
		{
			Input.Apply();
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (b.m_Awoken && !b.m_Started && Live(b)) { b.m_Started = true; again = true; Send(b, "Start"); }
			}
			// Overlaps are tested once per frame, and the only physics message is OnTriggerEnter.
			// This loop never sends FixedUpdate. Unity runs physics at a fixed timestep, which can
			// be zero or several times a frame, and also sends OnTriggerStay and OnTriggerExit.
			Triggers(); // the physics step: after Start, before Update, as Unity's FixedUpdate
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (b.m_Started && Live(b)) Send(b, "Update");
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_GameObject.m_Active && b.m_GameObject.InScene)
					foreach (Coroutine c in b.m_Coroutines.ToArray())
					{
						if (!c.m_Done && c.Ready()) c.Step();
						if (c.m_Done) b.m_Coroutines.Remove(c);
					}
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (b.m_Started && Live(b)) Send(b, "LateUpdate");
			Draw();
			ProcessDestroy();
			if (s_PendingLevel != null) LoadNow(s_PendingLevel);
			Time.Advance();
		}

		static void Draw()
		{
			Host.s_Lines.Clear();
			List<GUITexture> textures = new List<GUITexture>(); List<GUIText> texts = new List<GUIText>();
			foreach (GameObject go in s_Objects)
				if (go.m_Active && go.InScene)
					foreach (Component c in go.m_Components)
						if (c is GUIElement e && !e.m_Destroyed && e.m_Enabled)
						{
							if (e is GUITexture t) textures.Add(t); else if (e is GUIText x) texts.Add(x);
						}
			foreach (GUITexture t in textures.OrderBy(t => t.transform.position.z)) t.HostDraw();
			foreach (GUIText t in texts.OrderBy(t => t.transform.position.z)) t.HostDraw();
			// OnGUI is called once per frame here. Unity calls it once per GUI event, so at least
			// twice a frame (layout and repaint) and more often on input.
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_Started && Live(b) && Has(b, "OnGUI")) { GUI.HostBeginOnGUI(); Send(b, "OnGUI"); }
		}

		static void Triggers()
		{
			List<BoxCollider> cs = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					BoxCollider a = cs[i], b = cs[j];
					// A pair fires here when either box is a trigger. Unity also needs a Rigidbody
					// on one of the two objects before it sends trigger messages.
					if (!a.isTrigger && !b.isTrigger || (object)a.m_GameObject == b.m_GameObject || !a.Overlaps(b)) continue;
					var key = a.m_Id < b.m_Id ? ((Collider)a, (Collider)b) : (b, a);
					now.Add(key);
					if (!s_Pairs.Contains(key)) enter.Add(key);
				}
			s_Pairs = now;
			foreach (var p in enter)
			{
				SendAll(p.Item1.m_GameObject, "OnTriggerEnter", p.Item2);
				SendAll(p.Item2.m_GameObject, "OnTriggerEnter", p.Item1);
			}
		}

		static void SendAll(GameObject go, string name, object arg)
		{
			if (go.m_Destroyed || !go.m_Active) return;
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour b && !b.m_Destroyed) Send(b, name, arg);
		}

		// ---- destroy and scenes ----

		internal static void DestroyLater(Object o)
		{
			if (!Object.IsNull(o) && !s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
		}

		internal static void ProcessDestroy()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void Tree(GameObject go, List<GameObject> r)
		{
			r.Add(go);
			foreach (Transform c in go.m_Transform.m_Children) Tree(c.m_GameObject, r);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				Tree(g, tree);
				foreach (GameObject x in tree)
					foreach (Component c in x.m_Components.ToArray())
						if (c is MonoBehaviour b && b.m_Awoken && Live(b)) Send(b, "OnDisable");
				if ((object)g.m_Transform.m_Parent != null) g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour b) s_Behaviours.Remove(b); }
					x.m_Destroyed = true;
					s_Objects.Remove(x);
				}
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of " + c.name); return; }
				if (c is MonoBehaviour b) { if (b.m_Awoken && Live(b)) Send(b, "OnDisable"); s_Behaviours.Remove(b); }
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}

		/// <summary>Destroys every scene object not kept, builds the named scene, then Awake on its objects.</summary>
		internal static void LoadNow(string name)
		{
			s_PendingLevel = null;
			foreach (GameObject go in SceneObjects())
				if ((object)go.m_Transform.m_Parent == null && !go.m_Keep) DestroyNow(go);
			ProcessDestroy();
			s_Pairs.Clear(); Host.s_Lines.Clear();
			Application.s_LevelName = name;
			Application.s_Level = Array.IndexOf(Host.Scenes ?? new string[0], name);
			s_Made.Clear();
			s_Building = true;
			try { Host.SceneEmpty = Host.Builder == null || !Host.Builder(name); }
			finally { s_Building = false; }
			List<Component> made = new List<Component>();
			foreach (GameObject go in s_Made) if (!go.m_Destroyed) made.AddRange(go.m_Components);
			s_Made.Clear();
			foreach (Component c in made) if (c is MonoBehaviour b) Fill(b);
			// Loading ends with Awake here. Unity also sends OnLevelWasLoaded to the scene's
			// behaviours once a level has loaded, which this stub never does.
			AwakeAll(made);
		}

		// ---- serialization rules ----

		static bool IsCustom(Type t)
		{
			return (t.IsClass || t.IsValueType && !t.IsPrimitive && !t.IsEnum) && t.IsSerializable && !t.IsAbstract && !t.IsGenericType
				&& !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static Type ElementOf(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

		/// <summary>Types Unity serializes: primitives, enums, string, engine objects and structs, [Serializable] classes, arrays and lists of them.</summary>
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			if (IsCustom(t)) return true;
			Type e = ElementOf(t);
			return e != null && (!t.IsArray || t.GetArrayRank() == 1) && ElementOf(e) == null && Serializable(e);
		}

		/// <summary>The serialized fields of a component or [Serializable] class: public or [SerializeField], not static/readonly/[NonSerialized].</summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && Serializable(f.FieldType))
						yield return f;
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		/// <summary>Null string -> "", array -> empty, List -> new, [Serializable] class -> new instance (recursively).</summary>
		internal static void Fill(object o, int depth = 0)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t) || IsCustom(t) && t.IsClass) v = New(t);
					else continue;
					f.SetValue(o, v);
				}
				if (IsCustom(t) && t.IsClass) Fill(v, depth + 1);
				else if (v is IList l && IsCustom(ElementOf(t) ?? typeof(object)) && ElementOf(t).IsClass)
					for (int i = 0; i < l.Count; i++)
					{
						if (l[i] == null) l[i] = New(ElementOf(t));
						Fill(l[i], depth + 1);
					}
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component oc ? oc.m_GameObject : null);
			if ((object)src == null)
			{
				Object copy = original is Material m ? new Material(m) : (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.m_Destroyed = false; copy.m_Id = ++Object.s_NextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>(), from = new List<Component>();
			GameObject root = CloneTree(src, null, map, made, from);
			root.name = src.name + "(Clone)";
			root.m_Transform.m_LocalPosition = position ?? src.m_Transform.position;
			root.m_Transform.m_LocalRotation = rotation ?? src.m_Transform.rotation;
			for (int i = 0; i < made.Count; i++) CopyFields(from[i], made[i], map);
			foreach (Component c in made) if (c is MonoBehaviour b) Fill(b);
			if (!s_Building) AwakeAll(made);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> made, List<Component> from)
		{
			GameObject g = new GameObject(s.name);
			g.tag = s.tag; g.layer = s.layer; g.m_Active = s.m_Active;
			map[s] = g; map[s.m_Transform] = g.m_Transform;
			Transform t = g.m_Transform, st = s.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			if ((object)parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in s.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)New(c.GetType());
				n.m_GameObject = g; g.m_Components.Add(n);
				if (n is MonoBehaviour b) s_Behaviours.Add(b);
				map[c] = n; made.Add(n); from.Add(c);
			}
			foreach (Transform ch in st.m_Children.ToArray()) if (!ch.m_Destroyed) CloneTree(ch.m_GameObject, t, map, made, from);
			return g;
		}

		/// <summary>Copies src's serialized fields (engine classes' included) into dst.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
		}

		/// <summary>A serialized value for the clone: engine objects re-pointed into the copied hierarchy, arrays/lists/[Serializable] classes copied.</summary>
		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			if (IsList(t))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map, depth));
				return n;
			}
			if (!IsCustom(t) || depth > 7) return v;
			object x = New(t);
			foreach (FieldInfo f in Fields(t)) f.SetValue(x, Copy(f.GetValue(v), map, depth + 1));
			return x;
		}
	}
}
