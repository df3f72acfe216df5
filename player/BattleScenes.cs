// Builder of the battle scenes SP_n (all but the comics 33 and 42): one small map for every level,
// its camera, the game and player objects with their HUD and window prefabs, the waves, the enemy
// prefabs and the home with its towers. Levels differ by their reward keys (s_LevelBonus), the size
// of their waves (level + 1 enemies), from 43 on (the Tower of Devil) random waves, and the modes the
// game's texts name: the tutorial on 1, the roulette on 7, 15 and 23, the night on 17.
using System;
using UnityEngine;
using K = GameData.KeyID;
using I = GameData.ItemMapID;

static partial class Scenes
{
	/// <summary>Layers of the ground collider, the player's units and the enemies.</summary>
	const int GroundLayer = 8, GuardLayer = 9, EnemyLayer = 10;

	/// <summary>
	/// The map, one character a cell, row 0 at z = 0: '#' rock (blocked), '.' road where nothing
	/// stands, '~' water, 'G' guard position, 'S' the spawner, 'H' the home.
	/// </summary>
	static readonly string[] BattleMap =
	{
		"#GG#GG#GG#",
		"S...#~...H",
		".....~....",
		"#GG#GG#GG#",
	};

	/// <summary>
	/// The reward keys of adventure level n at [n-1]: level n shows the bonus window's page n-1, whose
	/// first key decides it. Pages 2, 4 and 6 give the store and the two camps while their key is
	/// locked, and pages 7, 11 and 13 show the Tower pass or 30 shells once it is owned. The
	/// achievements and the upgrade badges are owned from the start (GameData.IniKeyList); the shell
	/// pages' keys add their shells (GameData.UnlockNewKey); the "new products" pages open shop items.
	/// </summary>
	static readonly GameData.KeyID[][] s_LevelBonus =
	{
		new[] { K.BeastMaster }, new[] { K.Wolf }, new[] { K.Shop, K.MeleeWeaponV2, K.ArrowWeaponV2, K.BeastMasterWeaponV2 },
		new[] { K.Stone }, new[] { K.SoldierCamp }, new[] { K.Bomb }, new[] { K.MonsterCamp }, new[] { K.Shop },
		new[] { K.Spear }, new[] { K.Box }, new[] { K.Frog }, new[] { K.SoldierCamp }, new[] { K.ItemBox1, K.ItemBox2, K.ItemBox3 },
		new[] { K.MonsterCamp }, new[] { K.WolfSkill, K.WaterSkill }, new[] { K.Wizard }, new[] { K.Fly }, new[] { K.ArcadeMode1 },
		new[] { K.Trap_Land }, new[] { K.WizardWeaponV2 }, new[] { K.Trap_Poision }, new[] { K.ArcadeMode2 },
		new[] { K.MeleeWeaponV3, K.ArrowWeaponV3, K.BeastMasterWeaponV3, K.SpearWeaponV2, K.SpearWeaponV3, K.GaintWeaponV2, K.GaintWeaponV3, K.FlySkill },
		new[] { K.Giant }, new[] { K.TimeStop }, new[] { K.ArcadeMode3 }, new[] { K.ArcadeMode4 }, new[] { K.ArcadeMode5 },
		new[] { K.GoldLv1 }, new[] { K.GoldLv2 }, new[] { K.GoldLv3 }, new[] { K.Gallery },
	};

	/// <summary>The toolbar of the luck levels 7, 15 and 23 (by level / 8): units, the NULL and the MEAT slots.</summary>
	static readonly GameData.ItemMapID[][] s_LuckLoadouts =
	{
		new[] { I.Melee, I.LongRange, I.NULL, I.BeastMaster, I.Stone, I.MEAT, I.Bomb, I.NULL },
		new[] { I.Melee, I.LongRange, I.NULL, I.BeastMaster, I.Spear, I.MEAT, I.Box, I.Frog },
		new[] { I.LongRange, I.BeastMaster, I.NULL, I.Spear, I.Wizard, I.MEAT, I.Fly, I.Trap_Poision },
	};

	/// <summary>
	/// The enemies the waves cycle through. Every level has three waves of level + 1 enemies (at
	/// most 15); tower levels, 43 and up, build random waves instead.
	/// </summary>
	static readonly EnemySpawner.SPAWN_ENEMY[] s_WaveEnemies =
		{ EnemySpawner.SPAWN_ENEMY.BASIC1, EnemySpawner.SPAWN_ENEMY.Fly1, EnemySpawner.SPAWN_ENEMY.BASIC2, EnemySpawner.SPAWN_ENEMY.Middle1 };

	/// <summary>The builder of a battle scene name, or null for other names and the comics.</summary>
	static Action BattleBuilder(string name)
	{
		int n;
		if (!name.StartsWith("SP_") || !int.TryParse(name.Substring(3), out n) || n == 33 || n == 42) return null;
		return () => Battle(n);
	}

	static Vector3 MapCell(char c)
	{
		for (int z = 0; z < BattleMap.Length; z++)
		{
			int x = BattleMap[z].IndexOf(c);
			if (x >= 0) return new Vector3(x + 0.5f, 0, z + 0.5f);
		}
		return Vector3.zero;
	}

	static void Battle(int level)
	{
		int sx = BattleMap[0].Length, sz = BattleMap.Length;
		GameManager.LevelNum = level;	// as the world map sets it before loading the level
		Vector3 home = MapCell('H');
		Camera().AddComponent<GameCamera>();
		Make.Obj("CameraPoint", typeof(CameraPoint)).transform.position = new Vector3(sx * 0.5f, 0, sz * 0.5f);
		Make.Obj("CameraPoint1", typeof(CameraPoint1)).transform.position = new Vector3(sx * 0.5f, 0, sz * 0.5f);

		GameManager gm = Make.Obj("GameManager", typeof(AudioSource), typeof(GameManager)).GetComponent<GameManager>();
		gm.m_ReadyGoPrefab = Make.Prefab("ReadyGo");
		gm.m_GameOverText = ScreenText("GameOverText");
		gm.m_LevelFinishText = ScreenText("LevelFinishText");
		gm.m_MainMusic = new AudioClip[1];
		GameObject fade = Fade("FadeIn");
		GamePauseWindow pause = Window<GamePauseWindow>("GamePauseWindow", 400);
		pause.m_FadeInObj = fade;
		gm.m_GamePauseWnd = pause.gameObject;
		GameOverWindow over = Window<GameOverWindow>("GameOverWindow", 402);
		over.m_Icons = Make.Texs("GameOverWindow.m_Icons", 2);
		over.m_FadeInObj = fade;
		gm.m_GameOverWindow = over.gameObject;
		LevelFinishWindow fin = Window<LevelFinishWindow>("LevelFinishWindow", 404);
		fin.m_Icons = Make.Texs("LevelFinishWindow.m_Icons", 3);
		fin.m_FadeInObj = fade;
		gm.m_LevelFinishWindow = fin.gameObject;
		BonusWindow bonus = Make.Prefab("BonusWindow", typeof(BonusWindow)).GetComponent<BonusWindow>();
		bonus.m_TreasureButton = Button("Button Treasure", 0, 1, 128, 128, false);
		bonus.m_LevelFinishWindow = fin.gameObject;
		bonus.m_WindowImage = Make.Tex("BonusWindow.m_WindowImage", 600, 450);
		bonus.m_ItemIcons = Make.Texs("BonusWindow.m_ItemIcons", 35, 128, 128);
		bonus.m_FadeWhite = Fade("FadeWhite");
		gm.m_BonusWindow = bonus.gameObject;

		GWUtility gw = Make.Obj("GWUtility", typeof(GWUtility)).GetComponent<GWUtility>();
		gw.MapSizeX = sx;
		gw.MapSizeZ = sz;
		for (int z = 0; z < sz; z++)
			for (int x = 0; x < sx; x++)
			{
				GridNode node = Make.Child(gw.gameObject, "GridNode", typeof(GridNode)).GetComponent<GridNode>();
				node.gameObject.tag = "GridNode";
				node.transform.position = new Vector3(x + 0.5f, 0, z + 0.5f);
				char c = BattleMap[z][x];
				node.m_IsBlocked = c == '#' || c == 'G';
				node.m_MapData.fieldtype = c == '#' ? GWUtility.MapData.FieldTypeID.NULL : c == 'G' ? GWUtility.MapData.FieldTypeID.GuardPosition
					: c == '~' ? GWUtility.MapData.FieldTypeID.CanNotStandWater : GWUtility.MapData.FieldTypeID.CanNotStand;
			}
		GameObject ground = Make.Obj("Ground", typeof(BoxCollider));
		ground.tag = "Plane";
		ground.layer = GroundLayer;
		ground.transform.position = new Vector3(sx * 0.5f, -0.5f, sz * 0.5f);
		ground.GetComponent<BoxCollider>().size = new Vector3(sx, 1, sz);

		PlayerController pc = Make.Obj("PlayerController", typeof(PlayerController)).GetComponent<PlayerController>();
		pc.m_Meat = 200;
		pc.m_Life = pc.m_LifeMax = 20;
		pc.m_Bonus = level <= s_LevelBonus.Length ? s_LevelBonus[level - 1] : new GameData.KeyID[0];
		pc.m_NightPlayMode = level == 17;
		pc.m_RayLayer_Ground = 1 << GroundLayer;
		pc.m_RayLayer_Character = 1 << GuardLayer;
		pc.m_RayLayer_Enemy = 1 << EnemyLayer;
		pc.m_CharacterInfo = Make.Texs("PlayerController.m_CharacterInfo", 26, 256, 128);
		Toolbar(pc, 20, 28);
		pc.m_ScreenButtonObjs = new[] { Button("Button Pause", 0, 4, 64, 64), Button("Button x2", 1, 4, 64, 64), Button("Button Camera", 2, 4, 64, 64), Button("Button Freeze", 4, 4, 64, 64) };
		Units(pc);
		// The soldiers (not the pets, the dancer or the heroes) fall asleep at night.
		Transform zzz = Fx("SleepEffect");
		foreach (I id in new[] { I.Melee, I.LongRange, I.BeastMaster, I.Spear, I.Giant })
		{
			ActionBase g = pc.m_ButtonPrefabs[(int)id].GetComponent<GUIButtonItem>().m_GuardPrefab.GetComponent<ActionBase>();
			g.m_sleepEffects.m_canSleep = true;
			g.m_SleepEffectPrefab = zzz;
		}
		if (level == 7 || level == 15 || level == 23)
		{
			pc.m_ForcePlayMode = true;
			pc.m_ActivGuardItem = s_LuckLoadouts[level / 8];
			pc.m_SmallGameButtonPrefabs = new[] { Button("Button Roulette", 0, 1, 40, 700, false) };
			pc.m_SmallGameTexturePrefab = Make.Tex("Roulette marker", 40, 40);
		}
		if (level == 1)
		{
			Tutorial t = Make.Obj("Tutorial", typeof(Tutorial)).GetComponent<Tutorial>();
			t.m_Pages = Make.Texs("Tutorial.m_Pages", 1, 512, 256);
			t.m_Icons = Make.Texs("Tutorial.m_Icons", 3);
			t.m_Man = Make.Tex("Tutorial.m_Man", 256, 384);
		}

		BattleManager bm = Make.Obj("BattleManager", typeof(BattleManager)).GetComponent<BattleManager>();
		bm.m_WaveTimer = new float[] { 2, 3, 3 };
		bm.m_FinalWave = Make.Prefab("FinalWave");
		EnemySpawner sp = Make.Obj("EnemySpawner", typeof(EnemySpawner)).GetComponent<EnemySpawner>();
		sp.transform.position = MapCell('S');
		bm.m_Spawners = new[] { sp };
		sp.Enemies = new GameObject[25];
		GameObject meat = MeatPickup();
		for (int i = 0; i < 25; i++) sp.Enemies[i] = Enemy((EnemySpawner.SPAWN_ENEMY)i, meat);
		sp.m_TargetPosition = new[] { MapCell('~'), home };
		sp.m_Random = level >= 43;
		sp.m_SpawnEnemies = new EnemySpawner.EnemyWave[bm.m_WaveTimer.Length];
		for (int w = 0; w < bm.m_WaveTimer.Length; w++)
		{
			EnemySpawner.EnemyWave wave = sp.m_SpawnEnemies[w] = new EnemySpawner.EnemyWave();
			wave.m_TimePeriod = 1.5f;
			for (int i = 0; !sp.m_Random && i < Math.Min(level + 1, EnemySpawner.EnemyWave.MAX_ENEMY); i++)
				typeof(EnemySpawner.EnemyWave).GetField("enemy" + (i + 1)).SetValue(wave, s_WaveEnemies[(w + i) % s_WaveEnemies.Length]);
		}

		BuildingHome h = Make.Obj("BuildingHome", typeof(AudioSource), typeof(BuildingHome)).GetComponent<BuildingHome>();
		h.transform.position = home;
		h.m_PlayerGroupID = pc.m_MyGroupID;
		h.m_CharacterType = ActionBase.CharacterTypeID.Building;
		h.m_DefenseType = ActionBase.DefenseTypeID.Building;
		h.m_HasAnimation = false;
		h.m_Affects.m_power = h.m_Affects.m_attackSpeed = 0;
		h.m_MeshPrefab = Body("Home model");
		GameObject arrow = Projectile("TowerArrow");
		h.m_tower1 = Tower("Tower1", home + new Vector3(0, 2, -1), arrow);
		h.m_tower2 = Tower("Tower2", home + new Vector3(0, 2, 1), arrow);
	}

	static BuildingTower Tower(string name, Vector3 pos, GameObject arrow)
	{
		BuildingTower t = Make.Obj(name, typeof(AudioSource), typeof(BuildingTower)).GetComponent<BuildingTower>();
		t.transform.position = pos;
		t.m_ThrowObject = arrow;
		return t;
	}

	/// <summary>A text prefab shown mid-screen: a GUITexture of its placeholder picture.</summary>
	static GameObject ScreenText(string name)
	{
		GameObject p = Make.Prefab(name, typeof(GUITexture));
		GUITexture t = p.GetComponent<GUITexture>();
		t.texture = Make.Tex(name, 512, 128);
		t.pixelInset = new Rect(-256, -64, 512, 128);
		p.transform.position = new Vector3(0.5f, 0.5f, 10);
		p.transform.localScale = Vector3.zero;
		return p;
	}

	/// <summary>The enemy prefab of a SPAWN_ENEMY entry: BasicEnemy, FlyEnemy or a Dragon segment.</summary>
	static GameObject Enemy(EnemySpawner.SPAWN_ENEMY kind, GameObject meat)
	{
		string name = kind.ToString();
		bool dragon = name.StartsWith("Dragon"), fly = name.StartsWith("Fly") || kind == EnemySpawner.SPAWN_ENEMY.Boss3;
		GameObject p = Make.Prefab("Enemy " + name, typeof(AudioSource), dragon ? typeof(Dragon) : fly ? typeof(FlyEnemy) : typeof(BasicEnemy), typeof(BoxCollider));
		Solid(p, "Enemy", EnemyLayer, 1.5f);
		ActionBase a = p.GetComponent<ActionBase>();
		a.m_fly = fly;
		a.m_enemyID = dragon ? ActionBase.EnemyID.Dragon : (ActionBase.EnemyID)Enum.Parse(typeof(ActionBase.EnemyID), name, true);
		a.m_SoldierLevel = name.StartsWith("BASIC") ? ActionBase.SoldierLevelID.Basic : name.StartsWith("Middle") ? ActionBase.SoldierLevelID.Middle
			: fly ? ActionBase.SoldierLevelID.Fly : ActionBase.SoldierLevelID.Boss;
		a.m_DefenseType = fly ? ActionBase.DefenseTypeID.Airforces : ActionBase.DefenseTypeID.LightArmored;
		a.m_MoveSpeed = 2;
		a.m_AttackSpeed = 1;
		a.m_AttackDist = 1;
		a.m_Affects.m_power = a.m_Affects.m_attackSpeed = 0;
		foreach (ActionBase.AttackPossible ap in new[] { a.m_AttackPossible, a.m_SearchPossible })
			ap.Default = ap.LightArmored = ap.HarveyArmored = ap.Airforces = ap.Building = ap.Water = true;
		a.m_MeshPrefab = Body(name + " model");
		a.m_BonusItem = meat;
		a.m_LifeBarObj = Fx("LifeBar", typeof(LifeBar)).gameObject;
		a.m_PoisionEffectPrefab = Fx("PoisionEffect");
		a.m_WeakObject = Fx("WeakIcon", typeof(Icon));
		if (dragon)
		{
			Dragon d = (Dragon)a;
			d.m_IsHead = kind == EnemySpawner.SPAWN_ENEMY.DragonHead;
			d.m_SecondBody = Body(name + " second body");
			d.m_ShadowObj = Fx("Shadow");
		}
		return p;
	}
}
