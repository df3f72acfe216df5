// Stand-in for the Unity engine (UnityEngine): textures, materials, renderers, Debug, Screen, Time, Input, Application, SystemInfo, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		public Color color { get; set; } = Color.white;
		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color;
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}
		public Texture mainTexture { set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
	}

	/// <summary>`material` makes (once) a copy of the shared material for this renderer, as Unity does.</summary>
	public class Renderer : Component
	{
		[SerializeField] internal Material[] m_Shared = new Material[1];
		internal bool m_Instanced;
		/// <summary>
		/// Setting enabled does nothing here and the property cannot be read, unlike Unity, where a
		/// disabled renderer stops drawing its object and the property reports that state.
		/// </summary>
		public bool enabled { set { } }
		public Material sharedMaterial { get { return m_Shared.Length > 0 ? m_Shared[0] : null; } }
		public Material material
		{
			get { Instance(); return sharedMaterial; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Shared.Length; i++)
			{
				Material m = m_Shared[i] ?? new Material();
				m_Shared[i] = new Material(m) { name = m.name + " (Instance)" };
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Log("Error: " + message); }
	}

	public static class Screen
	{
		internal static int s_Width = 1024, s_Height = 768;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}

	/// <summary>Every frame is 1/30 s of real time; deltaTime and time are scaled by timeScale.</summary>
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static float s_Time, s_Real, s_Delta = Step, s_Scale = 1;
		internal static int s_Frame;
		internal static void Reset() { s_Time = 0; s_Real = 0; s_Scale = 1; s_Delta = Step; s_Frame = 0; }
		internal static void Advance() { s_Delta = Step * s_Scale; s_Time += s_Delta; s_Real += Step; s_Frame++; }
		public static float deltaTime { get { return s_Delta; } }
		public static float time { get { return s_Time; } }
		public static float timeScale { get { return s_Scale; } set { s_Scale = value < 0 ? 0 : value; } }
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static int frameCount { get { return s_Frame; } }
	}

	public struct Touch
	{
		internal Vector2 m_Position, m_Delta;
		internal TouchPhase m_Phase;
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_Delta; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	/// <summary>One finger: touch 0 and mouse button 0 come from the same queued steps (Host.Tap/Drag).</summary>
	public static class Input
	{
		internal static Queue<Touch> s_Steps = new Queue<Touch>();
		internal static bool s_Touching;
		internal static Touch s_Touch;
		internal static Vector3 s_MousePos;
		internal static bool s_Down, s_Held, s_Up;

		internal static void Reset() { s_Steps.Clear(); s_Touching = s_Down = s_Held = s_Up = false; s_Touch = new Touch(); s_MousePos = Vector3.zero; multiTouchEnabled = true; }
		internal static void Apply()
		{
			s_Down = s_Up = false;
			if (s_Steps.Count == 0) { s_Touching = false; s_Held = false; s_Touch.m_Delta = Vector2.zero; return; }
			Touch t = s_Steps.Dequeue();
			t.m_Delta = t.m_Phase == TouchPhase.Began ? Vector2.zero : t.m_Position - s_Touch.m_Position;
			s_Touch = t; s_Touching = true;
			s_MousePos = new Vector3(t.m_Position.x, t.m_Position.y, 0);
			s_Down = t.m_Phase == TouchPhase.Began;
			s_Up = t.m_Phase == TouchPhase.Ended;
			s_Held = !s_Up;
		}

		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return s_Touching ? 1 : 0; } }
		public static Touch[] touches { get { return s_Touching ? new[] { s_Touch } : new Touch[0]; } }
		public static Touch GetTouch(int index)
		{
			if (!s_Touching || index != 0) throw new ArgumentException("Index out of bounds.");
			return s_Touch;
		}
		public static Vector3 mousePosition { get { return s_MousePos; } }
		/// <summary>
		/// Only button 0 is reported in this stub, so buttons 1 and 2 always give false, unlike
		/// Unity, which reports the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool anyKey { get { return s_Held; } }
		/// <summary>"Mouse X"/"Mouse Y": this frame's pointer move in pixels times Unity's default sensitivity 0.1.</summary>
		public static float GetAxis(string axisName)
		{
			if (!s_Touching) return 0;
			if (axisName == "Mouse X") return s_Touch.m_Delta.x * 0.1f;
			if (axisName == "Mouse Y") return s_Touch.m_Delta.y * 0.1f;
			// Any other axis name gives 0 here, including Unity's default Horizontal and Vertical,
			// unlike Unity, which reads those axes and throws an ArgumentException for a name that
			// is not set up.
			return 0;
		}
	}

	public static class Application
	{
		internal static string s_LevelName = "", s_DataPath = "";
		internal static int s_Level;
		public static string loadedLevelName { get { return s_LevelName; } }
		public static int loadedLevel { get { return s_Level; } }
		public static string persistentDataPath { get { return s_DataPath; } }
		/// <summary>Not a phone: the headless player reports a desktop platform.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static int targetFrameRate { get; set; }
		public static void LoadLevel(string name) { Engine.s_PendingLevel = name ?? ""; }
		public static void LoadLevel(int index)
		{
			string[] s = Host.Scenes ?? new string[0];
			if (index >= 0 && index < s.Length) Engine.s_PendingLevel = s[index];
			else Debug.LogError("Level index " + index + " not in the scene list");
		}
		/// <summary>As Unity: OnApplicationQuit on every scene behaviour, then the program ends (Host.Quitting).</summary>
		public static void Quit() { if (!Host.Quitting) Host.Quit(); }
	}

	public static class SystemInfo
	{
		/// <summary>Fixed id of this (stand-in) device, so save files stay readable between runs.</summary>
		public static string deviceUniqueIdentifier { get { return "5a1d0e3c9b7f42d68e0c1a2b3c4d5e6f70819203"; } }
	}

	/// <summary>Editor drawing only: no effect.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
