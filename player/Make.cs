// The player's scene-building helpers: objects and prefabs it makes, and the named placeholders
// that stand for missing art (textures, sounds, materials, skins).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Make
{
	/// <summary>
	/// Every object made by Obj, Prefab and Child is held here until FillArt walks its components
	/// and clears the list, so each pass visits only objects made since the previous one.
	/// </summary>
	static readonly List<GameObject> s_Made = new List<GameObject>();

	/// <summary>A scene object with the given components.</summary>
	public static GameObject Obj(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		s_Made.Add(go);
		return go;
	}

	/// <summary>A prefab (outside the scene) with the given components.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Host.Prefab(name);
		foreach (Type t in components) go.AddComponent(t);
		s_Made.Add(go);
		return go;
	}

	/// <summary>A child object under parent (a prefab's child belongs to the prefab).</summary>
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		foreach (Type t in components) go.AddComponent(t);
		s_Made.Add(go);
		return go;
	}

	public static Texture Tex(string name, int width = 64, int height = 64)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	public static Texture[] Texs(string name, int count, int width = 64, int height = 64)
	{
		Texture[] a = new Texture[count];
		// Each texture is named name[i], so Texs("X", 2) gives X[0] and X[1].
		for (int i = 0; i < count; i++) a[i] = Tex(name + "[" + i + "]", width, height);
		return a;
	}

	/// <summary>Fills every empty art field of the objects made since the last call with a placeholder named Type.field[i].</summary>
	public static void FillArt()
	{
		foreach (GameObject go in s_Made)
			foreach (Component c in go.GetComponents<Component>())
				Fill(c, c.GetType().Name, 0);
		s_Made.Clear();
	}

	static void Fill(object o, string owner, int depth)
	{
		// The walk goes from the component's own type up its base classes and stops before
		// MonoBehaviour or object; DeclaredOnly reads each level's fields once.
		for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Only fields Unity would serialize are filled: public ones or those marked
				// SerializeField.
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				string name = owner + "." + f.Name;
				object v = f.GetValue(o);
				// Unity's overloaded == makes a destroyed or unassigned engine object equal null,
				// so both cases get a placeholder.
				if (v == null || (v is UnityEngine.Object uo && uo == null))
				{
					object p = Placeholder(f.FieldType, name);
					if (p != null) f.SetValue(o, p);
				}
				else if (v is IList list && !(v is string))
				{
					// An array gives its element type and a generic list its first type argument;
					// anything else falls back to object, which Placeholder answers with null,
					// leaving the slot empty.
					Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : (f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : typeof(object));
					for (int i = 0; i < list.Count; i++)
					{
						object e = list[i];
						if (e == null || (e is UnityEngine.Object ue && ue == null)) { object p = Placeholder(et, name + "[" + i + "]"); if (p != null) list[i] = p; }
						else if (depth < 2 && IsData(e.GetType())) Fill(e, name + "[" + i + "]", depth + 1);
					}
				}
				else if (depth < 2 && IsData(v.GetType())) Fill(v, name, depth + 1);
			}
	}

	/// <summary>
	/// Only serializable plain classes from the Game assembly are descended into, and Fill's depth
	/// &lt; 2 test caps that at two levels below the component.
	/// </summary>
	static bool IsData(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly.GetName().Name == "Game"; }

	static object Placeholder(Type t, string name)
	{
		if (t == typeof(Texture) || t == typeof(Texture2D)) return Tex(name);
		if (t == typeof(AudioClip)) { AudioClip c = new AudioClip(); c.name = name; return c; }
		if (t == typeof(Material)) { Material m = new Material(); m.name = name; return m; }
		if (t == typeof(GUISkin)) { GUISkin s = new GUISkin(); s.name = name; return s; }
		// Any other field type gets null, so its field or slot keeps its empty value.
		return null;
	}
}
