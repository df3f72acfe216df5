// Stand-in for the Unity engine: GUIStyle, GUIStyleState, GUISkin and GUIContent of the OnGUI system.
// A skin answers every style name: a name it does not know yet gets a new style of that name whose
// normal.background is a 64x64 placeholder texture named after the style.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;

		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }

		// A style named by a string is the style of that name in the current GUI.skin.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public override string ToString() { return name; }
	}

	public sealed class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUIStyle GetStyle(string styleName)
		{
			styleName = styleName ?? "";
			GUIStyle s;
			if (!m_Styles.TryGetValue(styleName, out s))
			{
				s = new GUIStyle(styleName);
				Texture2D t = new Texture2D(64, 64);
				t.name = styleName;
				s.normal.background = t;
				m_Styles[styleName] = s;
			}
			return s;
		}

		public GUIStyle label { get { return GetStyle("label"); } }
		public GUIStyle textField { get { return GetStyle("textfield"); } }
		public GUIStyle toggle { get { return GetStyle("toggle"); } }

	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
}
