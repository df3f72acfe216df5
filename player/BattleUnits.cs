// The battle's units and items: the PlayerController's toolbar buttons with their unit and item
// prefabs, the loadout when no save was read, the flash buttons, the arrows on free tiles, the
// "+N" hint, the placing light and range, and the meat pickup.
using System;
using UnityEngine;
using ID = GameData.ItemMapID;
using CT = PlayerController.CreationTYPEID;

static partial class Scenes
{
	/// <summary>Layer of item triggers and effects: off every ray mask, so they never catch a tap.</summary>
	const int NoRayLayer = 2;
	const string HandBone = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand";

	/// <summary>The toolbar when no saved loadout was read, by (level + 1) % 3.</summary>
	static readonly ID[][] s_Loadouts =
	{
		new[] { ID.Melee, ID.LongRange, ID.BeastMaster, ID.Wolf, ID.Stone, ID.Bomb, ID.Trap_Land, ID.TimeStop },
		new[] { ID.Spear, ID.Wizard, ID.Giant, ID.BeastMaster, ID.Frog, ID.Fly, ID.Box, ID.Trap_Poision },
		new[] { ID.DragonWarrior, ID.Dark, ID.LongRange, ID.Sparkle, ID.Stone, ID.Bomb, ID.Box, ID.TimeStop },
	};

	/// <summary>What the battle's toolbar and the map's loadout share: the icons, the bar's picture, the
	/// number prefab with glyphs of the given size, the placing light and one button per item (ItemMapID order).</summary>
	static void Toolbar(PlayerController pc, int glyphWidth, int glyphHeight)
	{
		pc.m_Icons = Make.Texs("PlayerController.m_Icons", 5, 32, 32);
		pc.m_ToolbarImageObj = Make.Tex("PlayerController.m_ToolbarImageObj", 100, 768);
		GNumber number = Make.Prefab("Number", typeof(GNumber)).GetComponent<GNumber>();
		number.m_numTexs = Make.Texs("GNumber.m_numTexs", 12, glyphWidth, glyphHeight);
		pc.m_NumberObject = number.gameObject;
		pc.m_ShowLightPrefab = Make.Child(Make.Prefab("ShowLight"), "Light", typeof(Renderer)).transform.parent;
		pc.m_ButtonPrefabs = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			ID id = (ID)i;
			GUIButtonItem b = Make.Prefab("Item " + id, typeof(GUITexture), typeof(GUIButtonItem)).GetComponent<GUIButtonItem>();
			b.m_ItemID = id;
			b.m_ButtonSkin = Make.Texs("Item " + id + ".m_ButtonSkin", 4, 80, 81);
			pc.m_ButtonPrefabs[i] = b.gameObject;
		}
	}

	/// <summary>Sets the PlayerController's loadout, the item buttons' battle fields, its unit and item prefabs
	/// and the prefabs of placing.</summary>
	static void Units(PlayerController pc)
	{
		pc.m_ActivGuardItem = s_Loadouts[(GameManager.LevelNum + 1) % 3];
		pc.m_FlashButtonObjs = new[] { Button("Button Sale", 0, 4, 64, 64), Button("Button Upgrade", 1, 4, 64, 64) };
		pc.m_PlayerArrowObj = Fx("PlayerArrow", typeof(PlayerArrow)).gameObject;
		pc.m_AttackArrowObj = Fx("AttackArrow", typeof(PlayerArrow)).gameObject;
		pc.m_AttackArrowObj.GetComponent<PlayerArrow>().TYPEID = 1;
		pc.m_AddMeatObj = Make.Prefab("AddMeat", typeof(GHint));
		pc.m_ShowAreaPrefab = Fx("ShowArea");

		GNumber cost = Make.Prefab("CostNumber", typeof(GNumber)).GetComponent<GNumber>();
		cost.m_numTexs = Make.Texs("CostNumber.m_numTexs", 12, 12, 16);
		Transform area = Fx("AttackArea");
		for (int i = 0; i < 20; i++)
		{
			GUIButtonItem b = pc.m_ButtonPrefabs[i].GetComponent<GUIButtonItem>();
			b.m_NumberObj = cost.gameObject;
			b.m_CanFreeze = i != 15 && i != 16;
			b.m_Creationtype = i == 18 ? CT.Attack : i <= 5 || i >= 17 ? CT.Guard : i <= 8 ? CT.Animal : i <= 14 ? CT.Attack : CT.NULL;
		}

		// The guards: (button, class, cost, upgrade costs, attack type, range, power, attacks a second).
		BasicGuard archer = Guard<BasicGuard>(pc, ID.LongRange, 50, 60, 90, ActionBase.BattleTypeID.LongRange, 3.5f, 2.5f, 0.8f, true, false, HandBone);
		Shooter(archer, "Bow", "Arrow");
		GuardMelee melee = Guard<GuardMelee>(pc, ID.Melee, 40, 50, 80, ActionBase.BattleTypeID.Melee, 1.5f, 3, 1, false, false);
		melee.m_WeaponPrefabs = Weapons("Sword", 3);
		GuardBeastMaster tamer = Guard<GuardBeastMaster>(pc, ID.BeastMaster, 70, 70, 100, ActionBase.BattleTypeID.Melee, 1.5f, 2, 0.8f, false, false);
		tamer.m_WeaponPrefabs = Weapons("Whip", 3);
		GuardSpear spear = Guard<GuardSpear>(pc, ID.Spear, 60, 60, 90, ActionBase.BattleTypeID.Water, 3, 2, 0.7f, false, true, HandBone);
		Shooter(spear, "SpearHand", "Spear");
		spear.m_WeaponLv2 = GameData.ShopItemID.SpearWeaponV2;
		spear.m_WeaponLv3 = GameData.ShopItemID.SpearWeaponV3;
		Wizard dancer = Guard<Wizard>(pc, ID.Wizard, 80, 60, 90, ActionBase.BattleTypeID.Magic, 1.5f, 0, 0.5f, false, false);
		dancer.m_WeaponPrefabs = Weapons("Fan", 2);
		dancer.m_MusicFXPrefab = Fx("MusicFX");
		dancer.m_Affects.m_power = 0.3f;
		dancer.m_Affects.m_attackSpeed = 0.1f;
		BasicGuard giant = Guard<BasicGuard>(pc, ID.Giant, 100, 80, 120, ActionBase.BattleTypeID.Destroy, 2.5f, 8, 0.3f, false, false, HandBone);
		Shooter(giant, "Club", "Rock");
		giant.m_WeaponLv2 = GameData.ShopItemID.GaintWeaponV2;
		giant.m_WeaponLv3 = GameData.ShopItemID.GaintWeaponV3;
		GuardWolf wolf = Guard<GuardWolf>(pc, ID.Wolf, 30, 0, 0, ActionBase.BattleTypeID.Melee, 1.5f, 2, 1, false, false);
		wolf.m_SkillPower = 1;
		GuardWolf bat = Guard<GuardWolf>(pc, ID.Fly, 40, 0, 0, ActionBase.BattleTypeID.LongRange, 3, 1.5f, 0.8f, true, false, "joint15/joint16/joint17");
		bat.m_fly = true;
		bat.m_SkillPower = 1;
		bat.m_ThrowObject = new[] { Projectile("BatShot") };
		GuardWater frog = Guard<GuardWater>(pc, ID.Frog, 40, 0, 0, ActionBase.BattleTypeID.Water, 3, 1.5f, 0.7f, false, true, "joint1/joint2/joint3/joint4/joint5");
		frog.m_ThrowObject = Projectile("FrogSpit");
		DragonWarrior dragon = Guard<DragonWarrior>(pc, ID.DragonWarrior, 150, 100, 150, ActionBase.BattleTypeID.Magic, 3, 3, 0.6f, true, false);
		dragon.m_WeaponPrefabs = new Transform[3];
		for (int k = 0; k < 3; k++)
		{
			GameObject s = Make.Prefab("DragonSword" + (k + 1), typeof(DragonSwords), typeof(BoxCollider));
			s.layer = NoRayLayer;
			s.GetComponent<BoxCollider>().isTrigger = true;
			s.GetComponent<DragonSwords>().m_MeshPrefab = Body("DragonSword" + (k + 1) + " model");
			dragon.m_WeaponPrefabs[k] = s.transform;
		}
		dragon.m_Locator = Make.Child(dragon.gameObject, "Locator").transform;
		dragon.m_Locator.localPosition = new Vector3(0, 1.5f, 0);
		dragon.m_Dummies = new Transform[4];
		for (int k = 0; k < 4; k++) dragon.m_Dummies[k] = Make.Child(dragon.gameObject, "Dummy" + k).transform;
		DarkSoul dark = Guard<DarkSoul>(pc, ID.Dark, 100, 0, 0, ActionBase.BattleTypeID.Melee, 1.5f, 2, 1, false, false);
		dark.m_LvMax = 10;
		dark.m_UpgradeCost = new[] { 0 };
		dark.m_UpgradModelPrefabs = new Transform[0];
		foreach (ActionBase a in new ActionBase[] { archer, melee, tamer, spear, wolf, bat, frog, dancer, giant, dragon, dark }) a.m_AttackAreaPrefab = area;

		// The attack items: (button, class, cost, trigger size or 0 for none).
		FallObject stone = Item<FallObject>(pc, ID.Stone, 20, 0.8f);
		stone.m_Power = 15;
		stone.m_ExplosionEffects = Fx("StoneDust");
		BombObject bomb = Item<BombObject>(pc, ID.Bomb, 40, 0);
		bomb.m_LifeTime = 2;
		bomb.m_Power = 20;
		bomb.m_ExplosionEffects = Fx("BombFire");
		ExplosionObject blast = Make.Prefab("Explosion", typeof(AudioSource), typeof(ExplosionObject), typeof(BoxCollider)).GetComponent<ExplosionObject>();
		Trigger(blast.gameObject, 3);
		blast.m_AttackOnce = false;
		blast.m_LifeTime = 0.3f;
		bomb.m_ExplosionObject = blast.transform;
		Item<ManMadeLand>(pc, ID.Box, 30, 0);
		AttackObject cage = Item<AttackObject>(pc, ID.Trap_Land, 30, 0.9f);
		cage.m_Power = 100;
		cage.m_LifeTime = 20;
		PoisionObject poison = Item<PoisionObject>(pc, ID.Trap_Poision, 40, 1);
		poison.m_Power = 0.25f;	// of the max life, every 1.5 s for 6 s
		poison.m_LifeTime = 20;
		AttackObject ice = Item<AttackObject>(pc, ID.TimeStop, 100, 0);
		ice.m_LifeTime = 8;		// the time stop lasts as long as the ice
		pc.m_ButtonPrefabs[(int)ID.TimeStop].GetComponent<GUIButton>().m_FreezeTime = 20;
		AttackObject firework = Item<AttackObject>(pc, ID.Sparkle, 120, 0, false);
		// The Spark launches its burst at 0.7 s and hurts every enemy at 1 s, when the item frees its cell.
		Spark spark = firework.gameObject.AddComponent<Spark>();
		firework.m_LifeTime = spark.m_LifeTime;
		spark.m_SparkEffects = new[] { Fx("Firework").gameObject };
	}

	/// <summary>The meat a killed enemy drops: an "Item" the player's tap ray hits.</summary>
	static GameObject MeatPickup()
	{
		GameObject m = Make.Prefab("ItemMeat", typeof(ItemMeat), typeof(BoxCollider));
		m.tag = "Item";
		m.layer = GuardLayer;
		m.GetComponent<ItemMeat>().m_Point = 10;
		m.GetComponent<ItemMeat>().m_LiveTime = 5;
		Make.Child(m, "Meat", typeof(Renderer));
		return m;
	}

	/// <summary>A unit prefab: a Guards collider on the guard layer, its models by level, costs and targets.</summary>
	static T Guard<T>(PlayerController pc, ID id, int cost, int up2, int up3, ActionBase.BattleTypeID type, float range, float power, float speed,
		bool air, bool water, string bones = null) where T : ActionBase
	{
		GameObject g = Make.Prefab(id.ToString(), typeof(T), typeof(BoxCollider));
		Solid(g, "Guards", GuardLayer, 2);
		T a = g.GetComponent<T>();
		a.m_SoldierType = id;
		a.m_Cost = cost;
		a.m_UpgradeCost = new[] { 0, up2, up3 };
		a.m_BattleType = type;
		a.m_AttackDist = a.m_SearchDist = range;
		a.m_Power = power;
		a.m_Life = a.m_MaxLife = 30;
		a.m_AttackSpeed = speed;
		a.m_Affects.m_power = a.m_Affects.m_attackSpeed = 0;
		a.m_AttackPossible.Default = a.m_AttackPossible.LightArmored = a.m_AttackPossible.HarveyArmored = true;
		a.m_AttackPossible.Airforces = air;
		a.m_AttackPossible.Water = water;
		a.m_MeshPrefab = Body(id + " model", bones);
		a.m_UpgradModelPrefabs = new[] { a.m_MeshPrefab, Body(id + " model Lv2", bones), Body(id + " model Lv3", bones) };
		GUIButtonItem b = pc.m_ButtonPrefabs[(int)id].GetComponent<GUIButtonItem>();
		b.m_GuardPrefab = g;
		b.m_Cost = cost;
		return a;
	}

	/// <summary>A unit's tag and layer, and its collider, 0.8 wide, standing on the ground.</summary>
	static void Solid(GameObject g, string tag, int layer, float height)
	{
		g.tag = tag;
		g.layer = layer;
		BoxCollider box = g.GetComponent<BoxCollider>();
		box.size = new Vector3(0.8f, height, 0.8f);
		box.center = new Vector3(0, height / 2, 0);
	}

	/// <summary>An attack item prefab (AudioSource for its sound, a model) with a trigger of the given size.</summary>
	static T Item<T>(PlayerController pc, ID id, int cost, float trigger, bool model = true) where T : AttackObject
	{
		GameObject g = Make.Prefab(id.ToString(), typeof(AudioSource), typeof(T));
		T o = g.GetComponent<T>();
		o.TYPEID = id;
		if (model) o.m_MeshPrefab = Body(id + " model");
		if (trigger > 0) Trigger(g, trigger);
		GUIButtonItem b = pc.m_ButtonPrefabs[(int)id].GetComponent<GUIButtonItem>();
		b.m_GuardPrefab = g;
		b.m_Cost = cost;
		return o;
	}

	static void Trigger(GameObject g, float size)
	{
		g.layer = NoRayLayer;
		BoxCollider c = g.GetComponent<BoxCollider>() ?? g.AddComponent<BoxCollider>();
		c.isTrigger = true;
		c.size = new Vector3(size, 1, size);
		c.center = new Vector3(0, 0.5f, 0);
	}

	/// <summary>A model: a renderer and the actors' clips on its root, bones as nested children.</summary>
	static Transform Body(string name, string bones = null)
	{
		GameObject m = Make.Prefab(name, typeof(Renderer), typeof(Animation));
		foreach (string c in new[] { "idle1", "run", "sleep" }) m.animation.AddClip(c, 1, true);
		foreach (string c in new[] { "attack", "fail", "hurt" }) m.animation.AddClip(c, 0.5f, false);
		GameObject p = m;
		if (bones != null) foreach (string b in bones.Split('/')) p = Make.Child(p, b);
		return m.transform;
	}

	static Transform[] Weapons(string name, int n)
	{
		Transform[] w = new Transform[n];
		for (int i = 0; i < n; i++) w[i] = Body(name + (i + 1));
		return w;
	}

	/// <summary>A thrower's three weapons and the projectile each one throws.</summary>
	static void Shooter(BasicGuard g, string weapon, string shot)
	{
		g.m_WeaponPrefabs = Weapons(weapon, 3);
		g.m_ThrowObject = new[] { Projectile(shot + "1"), Projectile(shot + "2"), Projectile(shot + "3") };
	}

	static GameObject Projectile(string name)
	{
		GameObject p = Make.Prefab(name, typeof(ThrowObject));
		Make.Child(p, name + " Mesh", typeof(Renderer));
		return p;
	}

	/// <summary>An effect or marker prefab: a renderer (and the given components) off the ray masks.</summary>
	static Transform Fx(string name, params Type[] components)
	{
		GameObject e = Make.Prefab(name, components);
		e.AddComponent<Renderer>();
		e.layer = NoRayLayer;
		return e.transform;
	}
}
