// Builders of the Shop scene (the 21 shop items, buy/exit buttons and the in-app purchase window)
// and of the two camps, SoldierCamp and MonsterCamp (a stand for each unit, the return button and
// the info window).
using UnityEngine;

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
		s.m_ShopButtons = new[] { Button("Button Buy", 1, 4, 160, 50), Button("Button Exit", 4, 4, 80, 80) };
		foreach (GameObject b in s.m_ShopButtons) b.GetComponent<GUIButton>().m_CenterAlign = false;
		s.m_InAppWindowObj = HelpWindow<Purchase>("InAppWindow", 430, false);
		s.m_InAppWindowObj.GetComponent<HelpWindow>().m_HelpDataPrefab.GetComponent<Purchase>().m_Waitings = new Texture[12];
		s.m_FadeImage = Fade("FadeImage");
	}

	// The units of each camp with the unlock level that opens its stand (the level whose reward it is).
	static readonly object[] s_Soldiers =
	{
		ActorInfoWindow.ActorID.Melee, 0, ActorInfoWindow.ActorID.LongRange, 0, ActorInfoWindow.ActorID.BeastMaster, 1,
		ActorInfoWindow.ActorID.Wolf, 2, ActorInfoWindow.ActorID.Stone, 4, ActorInfoWindow.ActorID.Bomb, 6,
		ActorInfoWindow.ActorID.Spear, 9, ActorInfoWindow.ActorID.Box, 10, ActorInfoWindow.ActorID.Frog, 11,
		ActorInfoWindow.ActorID.Wizard, 16, ActorInfoWindow.ActorID.Fly, 17, ActorInfoWindow.ActorID.Trap_Land, 19,
		ActorInfoWindow.ActorID.Poision, 21, ActorInfoWindow.ActorID.Giant, 24, ActorInfoWindow.ActorID.TimeStop, 25,
		ActorInfoWindow.ActorID.CUP, 32, ActorInfoWindow.ActorID.DragonWarrior, 33, ActorInfoWindow.ActorID.Spark, 33,
		ActorInfoWindow.ActorID.Dark, 43,
	};

	static readonly object[] s_Monsters =
	{
		ActorInfoWindow.ActorID.Monster1_1, 0, ActorInfoWindow.ActorID.Monster1_2, 0, ActorInfoWindow.ActorID.Fly1, 1,
		ActorInfoWindow.ActorID.Monster1_3, 2, ActorInfoWindow.ActorID.Monster1_4, 4, ActorInfoWindow.ActorID.Monster1_5, 5,
		ActorInfoWindow.ActorID.Monster2_1, 6, ActorInfoWindow.ActorID.Fly2, 7, ActorInfoWindow.ActorID.Monster2_2, 8,
		ActorInfoWindow.ActorID.Monster2_3, 10, ActorInfoWindow.ActorID.Fly3, 11, ActorInfoWindow.ActorID.Monster2_4, 12,
		ActorInfoWindow.ActorID.Monster3_1, 14, ActorInfoWindow.ActorID.Monster2_5, 15, ActorInfoWindow.ActorID.Fly4, 17,
		ActorInfoWindow.ActorID.FrogKing, 18, ActorInfoWindow.ActorID.Monster3_2, 20, ActorInfoWindow.ActorID.Fly5, 22,
		ActorInfoWindow.ActorID.FlyDrgonKing, 24, ActorInfoWindow.ActorID.Monster3_3, 28, ActorInfoWindow.ActorID.Monster3_4, 33,
		ActorInfoWindow.ActorID.Monster_SmallDragon, 33, ActorInfoWindow.ActorID.ChineseDragon, 33,
	};

	static void SoldierCamp() { Camp("SoldierCamp", s_Soldiers); }
	static void MonsterCamp() { Camp("MonsterCamp", s_Monsters); }

	/// <summary>A camp: the camera looking down on rows of 8 stands on the ground (y = 0, z = 0, 2.5, 5).</summary>
	static void Camp(string scene, object[] units)
	{
		GameObject cam = Camera();
		cam.transform.position = new Vector3(0, 7, -9);
		cam.transform.rotation = Quaternion.Euler(30, 0, 0);
		CampManager m = Make.Obj("CampManager", typeof(AudioSource), typeof(CampManager)).GetComponent<CampManager>();
		m.m_Title = Make.Tex(scene + ".m_Title", 256, 96);
		m.m_FadeIn = Fade("FadeIn");
		m.m_RayLayer = 1 << StandLayer;
		m.m_InfoWindow = Window<ActorInfoWindow>("ActorInfoWindow", 450).gameObject;
		m.m_SmallButtons = new[] { Button("Button Return", 0, 4, 80, 80) };
		m.m_SmallButtons[0].GetComponent<GUIButton>().m_CenterAlign = false;
		GameObject box = Make.Prefab("Locked Box", typeof(Renderer));
		for (int i = 0; i < units.Length / 2; i++)
		{
			ActorInfoWindow.ActorID id = (ActorInfoWindow.ActorID)units[2 * i];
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
			d.m_KeyLevel = (int)units[2 * i + 1];
		}
	}
}
