// Builders of the Shop scene (the 21 shop items, buy/exit buttons and the in-app purchase window)
// and of the two camps, SoldierCamp and MonsterCamp (a stand for each unit, the return button and
// the info window).
using UnityEngine;
using A = ActorInfoWindow.ActorID;

static partial class Scenes
{
	const int StandLayer = 8;

	/// <summary>The price in shells of each shop item, in ShopItemID order.</summary>
	static readonly int[] s_ShopCosts = { 800, 1500, 800, 1500, 800, 1500, 800, 1500, 1000, 2000, 1000, 1200, 1200, 1200, 2000, 3000, 4000, 1500, 2500, 2000, 3000 };

	static void Shop()
	{
		Camera();
		Shop s = Make.Obj("Shop", typeof(AudioSource), typeof(Shop)).GetComponent<Shop>();
		s.m_ShopImage = Make.Tex("Shop.m_ShopImage", 800, 600);
		s.m_GoldTexture = Make.Tex("Shop.m_GoldTexture", 64, 64);
		s.m_InAppButtonStyle = new GUIStyle("InAppButton");
		s.m_InAppButtonStyle.normal.background = (Texture2D)Make.Tex("Shop.m_InAppButtonStyle", 128, 64);
		GameObject cost = Make.Prefab("Cost", typeof(GUIText));
		s.m_ItemPrefabs = new GameObject[s_ShopCosts.Length];
		for (int i = 0; i < s_ShopCosts.Length; i++)
		{
			string name = "ShopItem " + (GameData.ShopItemID)i;
			GUIShopItem item = Make.Prefab(name, typeof(GUITexture), typeof(GUIShopItem)).GetComponent<GUIShopItem>();
			item.m_ButtonSkin = Make.Texs(name + ".m_ButtonSkin", 4, 90, 90);
			item.m_NumberPrefab = cost;
			item.m_ItemID = (GameData.ShopItemID)i;
			item.m_cost = s_ShopCosts[i];
			s.m_ItemPrefabs[i] = item.gameObject;
		}
		s.m_ShopButtons = new[] { Button("Button Buy", 1, 4, 160, 50, false), Button("Button Exit", 4, 4, 80, 80, false) };
		s.m_InAppWindowObj = HelpWindow<Purchase>("InAppWindow", 430, false);
		s.m_InAppWindowObj.GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<Purchase>().m_Waitings = new Texture[12];
		s.m_FadeImage = Fade("FadeImage");
	}

	// The units of each camp with the unlock level that opens its stand (the level whose reward it is).
	static readonly (A id, int level)[] s_Soldiers =
	{
		(A.Melee, 0), (A.LongRange, 0), (A.BeastMaster, 1), (A.Wolf, 2), (A.Stone, 4), (A.Bomb, 6), (A.Spear, 9), (A.Box, 10),
		(A.Frog, 11), (A.Wizard, 16), (A.Fly, 17), (A.Trap_Land, 19), (A.Poision, 21), (A.Giant, 24), (A.TimeStop, 25),
		(A.CUP, 32), (A.DragonWarrior, 33), (A.Spark, 33), (A.Dark, 43),
	};

	static readonly (A id, int level)[] s_Monsters =
	{
		(A.Monster1_1, 0), (A.Monster1_2, 0), (A.Fly1, 1), (A.Monster1_3, 2), (A.Monster1_4, 4), (A.Monster1_5, 5),
		(A.Monster2_1, 6), (A.Fly2, 7), (A.Monster2_2, 8), (A.Monster2_3, 10), (A.Fly3, 11), (A.Monster2_4, 12),
		(A.Monster3_1, 14), (A.Monster2_5, 15), (A.Fly4, 17), (A.FrogKing, 18), (A.Monster3_2, 20), (A.Fly5, 22),
		(A.FlyDrgonKing, 24), (A.Monster3_3, 28), (A.Monster3_4, 33), (A.Monster_SmallDragon, 33), (A.ChineseDragon, 33),
	};

	static void SoldierCamp() { Camp("SoldierCamp", s_Soldiers); }
	static void MonsterCamp() { Camp("MonsterCamp", s_Monsters); }

	/// <summary>A camp: the camera looking down on rows of 8 stands on the ground (y = 0, z = 0, 2.5, 5).</summary>
	static void Camp(string scene, (A id, int level)[] units)
	{
		GameObject cam = Camera();
		cam.transform.position = new Vector3(0, 7, -9);
		cam.transform.rotation = Quaternion.Euler(30, 0, 0);
		CampManager m = Make.Obj("CampManager", typeof(AudioSource), typeof(CampManager)).GetComponent<CampManager>();
		m.m_Title = Make.Tex(scene + ".m_Title", 256, 96);
		m.m_FadeIn = Fade("FadeIn");
		m.m_RayLayer = 1 << StandLayer;
		m.m_InfoWindow = Window<ActorInfoWindow>("ActorInfoWindow", 450).gameObject;
		m.m_SmallButtons = new[] { Button("Button Return", 0, 4, 80, 80, false) };
		GameObject box = Make.Prefab("Locked Box", typeof(Renderer));
		for (int i = 0; i < units.Length; i++)
		{
			A id = units[i].id;
			GameObject mesh = Make.Prefab(id + " model", typeof(Animation), typeof(Renderer));
			mesh.GetComponent<Animation>().AddClip("idle1", 1, true);
			GameObject stand = Make.Obj("Stand " + id, typeof(BoxCollider), typeof(SoliderData));
			stand.tag = "Guards";
			stand.layer = StandLayer;
			stand.transform.position = new Vector3((i % 8 - 3.5f) * 1.8f, 0, i / 8 * 2.5f);
			stand.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
			SoliderData d = stand.GetComponent<SoliderData>();
			d.m_mesh = mesh;
			d.m_Box = box;
			d.m_actorID = id;
			d.m_KeyLevel = units[i].level;
		}
	}
}
