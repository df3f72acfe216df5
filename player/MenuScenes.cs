// Builders of the menu scenes: MainMenu with its buttons and windows.
using UnityEngine;

static partial class Scenes
{
	static GameObject Camera()
	{
		GameObject cam = Make.Obj("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		return cam;
	}

	/// <summary>A GUIButton prefab: a GUITexture with the button's skins by StateID, placed by its centre
	/// (or, with center false, by its bottom-left corner).</summary>
	static GameObject Button(string name, int id, int skins = 4, int width = 200, int height = 60, bool center = true)
	{
		GameObject p = Make.Prefab(name, typeof(GUITexture), typeof(GUIButton));
		GUIButton b = p.GetComponent<GUIButton>();
		b.m_ID = id;
		b.m_CenterAlign = center;
		b.m_ButtonSkin = Make.Texs(name + ".m_ButtonSkin", skins, width, height);
		return p;
	}

	/// <summary>A window prefab of type T (a SimpleWindow) with its window picture.</summary>
	static T Window<T>(string name, int id, int width = 600, int height = 450) where T : SimpleWindow
	{
		T w = Make.Prefab(name, typeof(T)).GetComponent<T>();
		w.m_WindowID = id;
		w.m_WindowPic = Make.Tex(name + ".m_WindowPic", width, height);
		return w;
	}

	/// <summary>A HelpWindow prefab whose content is a prefab of the HelpData subclass T.</summary>
	static GameObject HelpWindow<T>(string name, int id, bool closeButton) where T : HelpData
	{
		HelpWindow w = Window<HelpWindow>(name, id);
		w.m_ShowCloseButton = closeButton;
		w.m_HelpDataPrefab = Make.Prefab(name + ".Data", typeof(T));
		return w.gameObject;
	}

	static void MainMenu()
	{
		Camera();
		MainMenu m = Make.Obj("MainMenu", typeof(AudioSource), typeof(MainMenu)).GetComponent<MainMenu>();
		m.m_TitlePrefab = Make.Tex("MainMenu.m_TitlePrefab", 512, 200);
		m.m_Backgound = Make.Tex("MainMenu.m_Backgound", 1024, 768);
		string[] names = { "Start", "Help", "About", "Exit", "World Map", "Continue", "Setup", "Back" };
		m.m_ButtonPrefabs = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) m.m_ButtonPrefabs[i] = Button("Button " + names[i], i);
		m.m_LoginPrefab = HelpWindow<LoginData>("LoginWindow", 300, false);
		m.m_HelpWindow = HelpWindow<HelpData>("HelpWindow", 310, true);
		m.m_HelpWindow.GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<HelpData>().m_HelpImages = Make.Texs("HelpData.m_HelpImages", 3, 400, 300);
		m.m_AboutWindow = HelpWindow<AboutData>("AboutWindow", 320, true);
		m.m_SetupWindow = Window<Setup>("SetupWindow", 330).gameObject;
		m.m_FadeImage = Fade("FadeImage");
	}
}
