using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ID = GameData.ItemMapID;
using Object = UnityEngine.Object;
using static Play;

/// <summary>Job 8 through the player's battle scene (1024x768, the map of BattleTests: guard positions
/// on rows 0 and 3, road on rows 1 and 2, water at x 5, spawner at (0,1), home at (9,1)). With no save
/// read, SP_2 has Melee, LongRange, BeastMaster, Wolf, Stone, Bomb, Trap_Land, TimeStop; SP_3 Spear,
/// Wizard, Giant, BeastMaster, Frog, Fly, Box, Trap_Poision; SP_4 DragonWarrior, Dark, LongRange,
/// Sparkle, Stone, Bomb, Box, TimeStop. Meat starts at 200.</summary>
public class UnitTests : IDisposable
{
	public UnitTests() { GameData.IsInitialized = false; }

	public void Dispose()
	{
		GameData.IniAllData();
		GameData.IsInitialized = false;
		NoException();
	}

	// READY lasts 1.5 s, then MAIN; the first wave comes 2 s later.
	static void Battle(int level) { Play.Boot(scene: "SP_" + level); Host.Wait(1.6f); }

	static ActionBase Guard(ID id) { return Actors("Guards").FirstOrDefault(a => a.m_SoldierType == id); }

	[Fact]
	public void AnArcherPlacedOnAGuardPositionShootsTheWave()
	{
		Battle(2);
		Place(ID.LongRange, 1, 3);
		ActionBase archer = Guard(ID.LongRange);
		Assert.Equal(new Vector3(1.5f, 0, 3.5f), archer.transform.position);
		Assert.Equal(150, Pc.m_Meat);
		Assert.True(Item(ID.LongRange).IsFreeze());
		Assert.Contains("guitexture Item LongRange(Clone) timer", Host.ScreenText());
		// It faces the spawner at (0.5, 1.5).
		Vector3 f = archer.transform.forward;
		Assert.True(f.x < 0 && f.z < 0);
		Assert.True(Until(() => Count("Arrow1(Clone)") > 0, 10));
		Assert.True(Until(() => Pc.m_Meat > 150, 15));
		Host.Frame();
		Assert.Contains("\"+10\"", Host.ScreenText());
	}

	[Fact]
	public void RefusedPlacementsCostNothing()
	{
		Battle(2);
		Place(ID.LongRange, 1, 1);		// a road cell
		Assert.Null(Guard(ID.LongRange));
		Assert.False(Item(ID.LongRange).IsFreeze());
		Place(ID.LongRange, 1, 3);
		Place(ID.Melee, 1, 3);			// taken
		Assert.Null(Guard(ID.Melee));
		Assert.Equal(150, Pc.m_Meat);
		Place(ID.Wolf, 5, 3);			// no tamer next to it
		Assert.Null(Guard(ID.Wolf));
		Assert.Equal(150, Pc.m_Meat);
		Pc.SetMeat(30);
		Host.Frame();
		Assert.Contains("guitexture Item Melee(Clone) [936,34,80,81] tex=Item Melee.m_ButtonSkin[3]", Host.ScreenText());
		Place(ID.Melee, 2, 3);
		Assert.Null(Guard(ID.Melee));
		Assert.Equal(30, Pc.m_Meat);
	}

	[Fact]
	public void AnAnimalGoesOnlyWithinTheBlockAroundATamer()
	{
		Battle(2);
		Place(ID.BeastMaster, 4, 3);
		Place(ID.Wolf, 7, 3);
		Assert.Null(Guard(ID.Wolf));
		Place(ID.Wolf, 5, 3);
		Assert.Equal(new Vector3(5.5f, 0, 3.5f), Guard(ID.Wolf).transform.position);
		Assert.Equal(200 - 70 - 30, Pc.m_Meat);
	}

	[Fact]
	public void AGuardIsUpgradedThenSold()
	{
		Battle(2);
		Place(ID.LongRange, 1, 3);
		ActionBase archer = Guard(ID.LongRange);
		TapAt(archer.transform.position + Vector3.up);
		Host.Wait(0.3f);
		string screen = Host.ScreenText();
		Assert.Contains("guitexture Button Upgrade(Clone)", screen);
		Assert.Contains("guitexture Button Sale(Clone)", screen);
		Assert.Contains("guitexture Number(Clone)[6]", screen);	// the cost, 60
		TapButton(GameObject.Find("Button Upgrade(Clone)").GetComponent<GUIButton>());
		Host.Tap(10, 400);
		Assert.Equal(2, archer.m_Lv);
		Assert.Equal(90, Pc.m_Meat);
		Pc.SetMeat(10);
		Flash(archer, "Upgrade");		// 90 more is needed
		Assert.Equal(2, archer.m_Lv);
		Assert.Equal(10, Pc.m_Meat);
		Flash(archer, "Sale");
		Host.Frame();
		Assert.Null(Guard(ID.LongRange));
		Assert.True(Pc.m_Meat > 10);
		Pc.SetMeat(100);
		Place(ID.BeastMaster, 4, 3);
		Place(ID.Wolf, 5, 3);			// an animal is selected and sold the same way
		Flash(Guard(ID.Wolf), "Sale");
		Host.Frame();
		Assert.Null(Guard(ID.Wolf));
		Assert.True(Pc.m_Meat > 0);
	}

	[Fact]
	public void ABatShootsTheNearestFlierEvenOverItsCellAndLeavesTheGroundFree()
	{
		Battle(3);
		Place(ID.BeastMaster, 4, 3);
		Place(ID.Fly, 5, 3);
		ActionBase flier = null;
		Assert.True(Until(() => (flier = Enemies().FirstOrDefault(e => e.m_fly)) != null, 6));
		// Held next to the bat, the flier is shot before the walker farther off in its range.
		Assert.True(Until(() => { flier.transform.position = new Vector3(5.5f, 1.5f, 2.5f); return flier.m_Life < flier.m_MaxLife; }, 3));
		float life = flier.m_Life;
		// Held over the bat's own cell, it is shot again.
		Assert.True(Until(() => { flier.transform.position = new Vector3(5.3f, 1.5f, 3.7f); return flier.m_Life < life; }, 3));
		Place(ID.Spear, 5, 3);			// the bat holds its cell in the air, not on the ground
		Assert.Equal(new Vector3(5.5f, 0, 3.5f), Guard(ID.Spear).transform.position);
	}

	[Fact]
	public void TheSaleRefundShrinksWithTheWavesGone()
	{
		Battle(2);
		Place(ID.LongRange, 1, 3);
		Flash(Guard(ID.LongRange), "Sale");	// before the first wave: all of it
		Assert.Equal(200, Pc.m_Meat);
		Place(ID.Melee, 2, 3);
		Assert.True(Until(() => Actors("Enemy").Length > 0, 3));
		Flash(Guard(ID.Melee), "Sale");		// wave 1 of 3 gone: two thirds of 40
		Assert.Equal(160 + 26, Pc.m_Meat);
	}

	[Theory]
	[InlineData(0, 1, 1)]
	[InlineData(1, 0, 2)]
	[InlineData(1, 1, 3)]
	public void TheBattleKeysCapTheUpgradeLevel(byte lv2, byte lv3, int cap)
	{
		GameData.IniAllData();			// as if a saved game was read: the loadout is Melee, LongRange
		GameData.IsInitialized = true;
		GameData.KeyLists[(int)GameData.KeyID.BattleLv2] = lv2;
		GameData.KeyLists[(int)GameData.KeyID.BattleLv3] = lv3;
		Battle(2);
		Pc.SetMeat(1000);
		Place(ID.LongRange, 1, 3);
		ActionBase archer = Guard(ID.LongRange);
		Flash(archer, "Upgrade");
		Flash(archer, "Upgrade");
		Assert.Equal(cap, archer.m_Lv);
	}

	[Fact]
	public void TheIceStopsEnemiesAndSpawningWhileTheStoneAndTheBombHurtThem()
	{
		Battle(2);
		Assert.True(Until(() => Actors("Enemy").Length == 2, 6));	// the third comes 1.5 s later
		Place(ID.TimeStop, 9, 2);
		ActionBase[] foes = Actors("Enemy");
		Vector3[] at = foes.Select(e => e.transform.position).ToArray();
		Host.Wait(2);
		Assert.Equal(at, Actors("Enemy").Select(e => e.transform.position).ToArray());
		ActionBase walker = foes.Single(e => !e.m_fly), flier = foes.Single(e => e.m_fly);
		TapButton(Item(ID.Stone));
		TapAt(flier.transform.position + Vector3.up);
		Assert.True(Until(() => flier == null, 2));
		Place(ID.Bomb, (int)walker.transform.position.x, (int)walker.transform.position.z);
		Assert.True(Until(() => walker == null, 3));
		Assert.Empty(Actors("Enemy"));
		Assert.True(Until(() => Actors("Enemy").Length > 0, 4));	// the ice has melted
	}

	[Theory]
	[InlineData(2, ID.Trap_Land)]
	[InlineData(3, ID.Trap_Poision)]
	public void TheTrapsCatchOrPoisonWhoWalksOverThem(int level, ID trap)
	{
		Battle(level);
		Place(trap, 4, 2);	// the rock at (4,1) sends every walker over (4,2)
		Assert.Equal(200 - Item(trap).m_Cost, Pc.m_Meat);
		if (trap == ID.Trap_Land)
		{
			// The cage kills its catch and is used up; the meat is 1.2 times the enemy's 10.
			Assert.True(Until(() => Pc.m_Meat > 170, 8));
			Assert.Equal(200 - 30 + 12, Pc.m_Meat);
			Assert.Equal(0, Count("Trap_Land(Clone)"));
		}
		else
		{
			// A unit with no poison effect is poisoned all the same.
			foreach (GameObject e in ((EnemySpawner)Object.FindObjectOfType(typeof(EnemySpawner))).Enemies) e.GetComponent<ActionBase>().m_PoisionEffectPrefab = null;
			Assert.True(Until(() => Actors("Enemy").Any(e => e.m_Poision.m_isPoision), 8));
		}
	}

	[Fact]
	public void TheBoxGoesOnWaterOnly()
	{
		Battle(3);
		Place(ID.Box, 2, 1);
		Assert.Equal(0, Count("Box(Clone)"));
		Place(ID.Box, 5, 1);
		Assert.Equal(1, Count("Box(Clone)"));
		Assert.Equal(170, Pc.m_Meat);
		Host.Frame();
		Assert.Equal(GWUtility.MapData.FieldTypeID.CanNotStand, GWUtility.Instance.GetData(5, 1).fieldtype);
	}

	[Fact]
	public void TheFireworkHurtsEveryEnemy()
	{
		Battle(4);
		Assert.True(Until(() => Actors("Enemy").Length == 2, 5));
		ActionBase[] foes = Actors("Enemy");
		Place(ID.Sparkle, 8, 2);
		Assert.True(Until(() => foes.All(e => e == null), 2.5f));
		Assert.Equal(1, Count("Firework(Clone)"));
	}

	[Fact]
	public void AKilledEnemysMeatIsPickedUpByATap()
	{
		Battle(2);
		Place(ID.Trap_Land, 4, 2);
		Transform meat = null;
		Assert.True(Until(() => (meat = Object.FindObjectsOfType(typeof(ItemMeat)).Cast<ItemMeat>().Select(m => m.transform).FirstOrDefault()) != null, 6));
		int before = Pc.m_Meat;
		TapAt(meat.position);
		Assert.Equal(before + 10, Pc.m_Meat);
		Assert.True(meat == null);
	}
}
