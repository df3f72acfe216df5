// Stand-in for the Unity engine (UnityEngine): Host, the part of the engine the player drives (boot, frames, input, screen text).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		public static string[] Scenes;
		/// <summary>Builds the objects of the named scene; false = no builder (scene loaded empty).</summary>
		public static Func<string, bool> Builder;
		public static bool SceneEmpty;
		public static bool Quitting;
		public static List<string> LogLines = new List<string>();
		public static Action<string> LogSink;

		internal static List<string> s_Lines = new List<string>();
		static string s_Typed = "";

		/// <summary>Resets all engine state, sets the screen and data folder, loads scene 0 (or firstScene) now.</summary>
		public static void Boot(int width, int height, string dataPath, string firstScene = null)
		{
			Engine.Reset();
			Screen.s_Width = width; Screen.s_Height = height;
			Application.s_DataPath = dataPath ?? "";
			Application.s_LevelName = ""; Application.s_Level = 0; Application.targetFrameRate = 0;
			Time.Reset(); Input.Reset(); Random.seed = 0;
			Quitting = false; SceneEmpty = false;
			LogLines = new List<string>(); s_Lines.Clear(); s_Typed = "";
			string[] s = Scenes ?? new string[0];
			Engine.LoadNow(firstScene ?? (s.Length > 0 ? s[0] : ""));
		}

		/// <summary>One frame: input, Start, Update, coroutines, LateUpdate, triggers, draw + OnGUI, Destroy, LoadLevel, time.</summary>
		public static void Frame() { Engine.Frame(); }

		/// <summary>Runs frames until `seconds` of unscaled frame time (1/30 s each) have passed.</summary>
		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds * 30 - 1e-3); n > 0; n--) Frame();
		}

		static void Step(TouchPhase phase, float x, float y)
		{
			Touch t = new Touch();
			t.m_Phase = phase; t.m_Position = new Vector2(x, Screen.height - y);
			Input.s_Steps.Enqueue(t);
		}
		static void RunSteps() { while (Input.s_Steps.Count > 0) Frame(); }

		/// <summary>x,y in pixels from the TOP-left; runs a press frame and a release frame.</summary>
		public static void Tap(float x, float y)
		{
			Step(TouchPhase.Began, x, y); Step(TouchPhase.Ended, x, y);
			RunSteps();
		}

		/// <summary>Press at the first point, 10 move frames, release at the second point.</summary>
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Step(TouchPhase.Began, x1, y1);
			for (int i = 1; i <= 10; i++) Step(TouchPhase.Moved, x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
			Step(TouchPhase.Ended, x2, y2);
			RunSteps();
		}

		public static void Type(string text) { s_Typed += text; }
		/// <summary>The pending typed text ("" if none); taken by the focused GUI.TextField.</summary>
		public static string TakeTyped() { string t = s_Typed; s_Typed = ""; return t; }

		/// <summary>GUI code adds one screen line for this frame.</summary>
		public static void Draw(string line) { s_Lines.Add(line); }

		public static string ScreenText()
		{
			StringBuilder b = new StringBuilder("scene: " + Application.loadedLevelName + (SceneEmpty ? " (empty: no builder)" : "") + "\n");
			foreach (string l in s_Lines) b.Append(l).Append('\n');
			return b.ToString();
		}

		/// <summary>Live scene objects, children indented: name, tag, world position (and "inactive").</summary>
		public static string ObjectsText()
		{
			StringBuilder b = new StringBuilder();
			foreach (GameObject go in Engine.SceneObjects()) if ((object)go.transform.parent == null) Describe(b, go, "");
			return b.ToString();
		}
		static void Describe(StringBuilder b, GameObject go, string indent)
		{
			b.Append(indent).Append(go.name).Append("  tag=").Append(go.tag).Append("  pos=").Append(go.transform.position.ToString());
			if (!go.m_Active) b.Append("  inactive");
			b.Append('\n');
			foreach (Transform c in go.transform.m_Children) if (!c.m_Destroyed) Describe(b, c.gameObject, indent + "  ");
		}

		/// <summary>OnApplicationQuit on every live scene behaviour, then Quitting.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Engine.s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.gameObject.InScene) Engine.Send(b, "OnApplicationQuit");
			Quitting = true;
		}

		public static void Log(string line)
		{
			LogLines.Add(line);
			LogSink?.Invoke(line);
		}

		/// <summary>A GameObject outside the scene: no messages, not found by Find*, survives loads; its children belong to it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Prefab = true;
			return go;
		}
	}
}
