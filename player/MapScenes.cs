// Builders of the world map (levels, loadout, Dragon Valley, Tower, achievements) and of the two
// comic scenes SP_33 and SP_42.
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// The marks' layer; WorldMap ray-tests taps against the mask 1 &lt;&lt; 8 built from it on
	/// 535.
	/// </summary>
	const int MarkLayer = 8;

	/// <summary>
	/// Builds the map scene: a camera whose two camera points are in big-map mode, the intro, the
	/// WorldMap with its windows and loadout prefab and music, and last the level marks.
	/// </summary>
	static void WorldMap()
	{
		Camera().AddComponent<GameCamera>();
		Make.Obj("CameraPoint", typeof(CameraPoint)).GetComponent<CameraPoint>().m_BigMapMode = true;
		Make.Obj("CameraPoint1", typeof(CameraPoint1)).GetComponent<CameraPoint1>().m_BigMapMode = true;
		Intro intro = Make.Obj("Intro", typeof(Intro)).GetComponent<Intro>();
		intro.m_Pages = Make.Texs("Intro.m_Pages", 1, 600, 200);
		intro.m_Man = Make.Tex("Intro.m_Man", 256, 256);
		intro.m_letter = Make.Tex("Intro.m_letter", 512, 512);

		WorldMap m = Make.Obj("WorldMap", typeof(WorldMap)).GetComponent<WorldMap>();
		m.m_ButtonLayer = 1 << MarkLayer;
		m.m_MapToolBar = Make.Tex("WorldMap.m_MapToolBar", 512, 256);
		m.m_Icons = Make.Texs("WorldMap.m_Icons", 2, 48, 48);
		m.m_Levels = Make.Texs("WorldMap.m_Levels", 58, 128, 96);
		m.m_TextPrefab = Make.Prefab("LevelDesc", typeof(GUIText));
		m.m_FadeOutImage = Fade("FadeOut");
		m.m_FadeImage = Fade("FadeImage");
		// Dragon Valley must stay at index 0 and the Tower at 1, since the next lines fetch
		// ArcadeData and TowerData from those two slots.
		m.m_MapPackages = new[] { HelpWindow<ArcadeData>("DragonValleyWindow", 400, false), HelpWindow<TowerData>("TowerWindow", 410, false) };
		ArcadeData a = m.m_MapPackages[0].GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<ArcadeData>();
		a.m_Stars = new Texture[2];
		a.m_Icons = new Texture[4];
		TowerData t = m.m_MapPackages[1].GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<TowerData>();
		t.m_Stars = new Texture[2];
		t.m_Icons = new Texture[4];
		// The floors as the map's own descriptions tell them: scenery, waves, and 15 shells a floor.
		t.m_Level = new[] { 0, 0, 1, 1, 2, 0, 3, 2, 5, 5, 1, 2, 3, 4, 4, 4 };
		// m_Level, m_waves and m_Cost each hold 16 entries, one per floor, so a new floor needs an
		// entry in all three.
		t.m_waves = new[] { 25, 30, 30, 30, 30, 35, 35, 35, 35, 35, 35, 40, 40, 35, 35, 40 };
		t.m_Cost = new int[16];
		// Floor i costs i * 15: floor 0 is free, and floor 3 costs 45.
		for (int i = 0; i < 16; i++) t.m_Cost[i] = i * 15;
		m.m_AchievmentWindow = HelpWindow<AchiveData>("AchievementWindow", 420, false);
		m.m_PurchaseWindow = HelpWindow<Purchase>("PurchaseWindow", 430, false);
		m.m_PurchaseWindow.GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<Purchase>().m_Waitings = new Texture[12];
		m.m_PurchaseWindow2 = HelpWindow<Purchase2>("PurchaseWindow2", 440, false);
		Purchase2 p2 = m.m_PurchaseWindow2.GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<Purchase2>();
		p2.m_Waitings = new Texture[12];
		p2.m_Icons = new Texture[14];

		string[] menu = { "Shop", "Army", "Animals", "Achievements", "Home", "Buy Shells", "Buy Pass" };
		int[] ids = { 0, 1, 2, 3, 4, 10, 11 };
		m.m_MenuButtonPrefabs = new GameObject[menu.Length];
		// The first five menu buttons are 100 high and the two purchase buttons 70. All are placed
		// by their bottom-left corner. Their IDs jump from 4 to 10, so 5 to 9 are unused here.
		for (int i = 0; i < menu.Length; i++) m.m_MenuButtonPrefabs[i] = Button("Button " + menu[i], ids[i], 4, 100, i < 5 ? 100 : 70, false);
		m.m_ConfirmButtons = new[] { Button("Button Back", 0, 4, 80, 80), Button("Button Start", 1, 4, 80, 80) };
		// This is a prefab the map instantiates, not a live object in the scene.
		m.m_PlayerController = LoadoutController();
		SoundPlayer music = Make.Prefab("MapMusic", typeof(AudioSource), typeof(SoundPlayer)).GetComponent<SoundPlayer>();
		music.m_IsLoop = true;
		music.m_LiveTime = 0;
		m.m_SoundPlayerPrefab = music.gameObject;
		Marks();
	}

	/// <summary>The level marks 1-32 on a grid of 8 by 4 in the view's axes around the map's focus
	/// point, and Dragon Valley (1001) and the Tower (1002) above them.</summary>
	static void Marks()
	{
		GameObject[] models = new GameObject[3];
		string[] states = { "Normal", "Highlight", "Activate" };
		// The three state models are shared by every mark, not copied per mark.
		for (int i = 0; i < 3; i++) models[i] = Make.Prefab("Mark " + states[i], typeof(Renderer));
		GameObject[] stars = { Make.Prefab("Star", typeof(Renderer)), Make.Prefab("Star Empty", typeof(Renderer)) };
		Vector3 focus = new Vector3(-11, 0, -2); // the map camera's first focus (GameData.IniData)
		// The ground directions of the screen's right and up for the map camera's yaw of 215 degrees.
		Vector3 right = new Vector3(0.819f, 0, -0.574f), up = new Vector3(0.574f, 0, 0.819f);
		// There are 34 marks: levels 1 to 32, then the two extra places.
		for (int i = 0; i < 34; i++)
		{
			// Marks 0 to 31 fill 8 columns by 4 rows centred on zero: i = 0 gives col -3.5 and row
			// -1.5, and i = 31 gives col 3.5 and row 1.5. Marks 32 and 33 sit at col -1.5 and 1.5
			// on row 2.6, above the grid.
			float col = i < 32 ? i % 8 - 3.5f : (i == 32 ? -1.5f : 1.5f), row = i < 32 ? i / 8 - 1.5f : 2.6f;
			GameObject o = Make.Obj("Level Mark", typeof(Renderer), typeof(BoxCollider), typeof(GUILevelMark3D));
			o.layer = MarkLayer;
			// The spacing is 1.3 along the screen's right and 1.6 along its up, so mark 0 lands at
			// focus + right * -4.55 + up * -2.4.
			o.transform.position = focus + right * (col * 1.3f) + up * (row * 1.6f);
			GUILevelMark3D mark = o.GetComponent<GUILevelMark3D>();
			// 969 + 32 = 1001 and 969 + 33 = 1002.
			mark.m_ID = i < 32 ? i + 1 : 969 + i;
			mark.m_ModelPrefabs = models;
			mark.m_StarTextures = stars;
		}
	}

	/// <summary>The PlayerController prefab the map instantiates for the loadout: the toolbar (Toolbar)
	/// and the item library.</summary>
	static GameObject LoadoutController()
	{
		PlayerController pc = Make.Prefab("PlayerController", typeof(PlayerController)).GetComponent<PlayerController>();
		pc.m_State = PlayerController.StateID.Edit;
		// The glyphs are 16 by 24, smaller than the battle toolbar's 20 by 28.
		Toolbar(pc, 16, 24);
		pc.m_ItemBoxEmptyPrefab = Make.Tex("PlayerController.m_ItemBoxEmptyPrefab", 80, 81);
		pc.m_ItemLibBackgroundLock = Make.Tex("PlayerController.m_ItemLibBackgroundLock", 80, 81);
		pc.m_ItemLibImage = Make.Tex("PlayerController.m_ItemLibImage", 700, 400);
		// This plain Renderer prefab keeps the default layer, unlike the battle's Fx version on
		// layer 2.
		pc.m_ShowAreaPrefab = Make.Prefab("ShowArea", typeof(Renderer)).transform;
		return pc.gameObject;
	}

	/// <summary>
	/// Each comic has two 1024 by 1024 pages named after its scene, plus a FadeIn.
	/// </summary>
	static void Comic(string scene)
	{
		CartoonBook c = Make.Obj("CartoonBook", typeof(AudioSource), typeof(CartoonBook)).GetComponent<CartoonBook>();
		c.m_aTexture = Make.Tex(scene + ".m_aTexture", 1024, 1024);
		c.m_bTexture = Make.Tex(scene + ".m_bTexture", 1024, 1024);
		c.m_FadeInObj = Fade("FadeIn");
	}

	/// <summary>
	/// These are the builders of the two scenes that BattleBuilder refuses.
	/// </summary>
	static void SP_33() { Comic("SP_33"); }
	static void SP_42() { Comic("SP_42"); }
}
