using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

/// <summary>Jobs 17, 18 and 22 through the Shop, SoldierCamp, MonsterCamp and WorldMap scenes
/// (1024x768; taps in top-left pixels) for a saved user ann with the Shop and camp keys.</summary>
public class ShopTests : IDisposable
{
	public void Dispose()
	{
		AndroidJavaObject.TestAnswerPaidOnce = false;
		NoException();
	}

	// A new account ann with the keys, shells and cleared levels set by the game's own calls (Play.User).
	static string Open(string scene, int gold, int levels = 0, params GameData.KeyID[] keys)
	{
		string data = User(scene, () =>
		{
			foreach (GameData.KeyID k in new[] { GameData.KeyID.Shop, GameData.KeyID.SoldierCamp, GameData.KeyID.MonsterCamp }.Concat(keys)) GameData.UnlockNewKey(k);
			GameData.SetUnlockLevel(levels);
			GameData.Gold = gold;
		});
		Host.Wait(1);
		return data;
	}

	// The saved game as the game reads it back.
	static void Reload() { GameData.Gold = -1; GameData.PurchasedShopItems = new byte[21]; Assert.True(GameData.ReadGameData()); }

	[Fact]
	public void BuyingTakesTheCostMarksItSoldOutSavesAndReportsToGameCenter()
	{
		Open("Shop", 1000, 0, GameData.KeyID.ArrowWeaponV2);
		Assert.True(Shows("guitexture ShopItem ArrowWeaponV2(Clone)"));
		Assert.False(Shows("ShopItem MeleeWeaponV2"));				// its key is locked
		TapOn("ShopItem ArrowWeaponV2(Clone)");
		Assert.True(Shows("\"[Red Bow] 2nd level for Archer."));
		TapOn("Button Buy(Clone)");
		Assert.True(Shows("guitext Cost(Clone) [313,234] \"sold out\""));
		Assert.True(Shows("style=NumberText \"200\""));
		Assert.Contains("gamecenter: ReportAchievement com.Jalrerix.Weapon2 10", Host.LogLines);
		TapOn("ShopItem ArrowWeaponV2(Clone)");
		Assert.True(Shows("tex=Button Buy.m_ButtonSkin[3]"));		// disabled for a sold-out item
		TapOn("Button Buy(Clone)");
		Assert.Equal(200, GameData.Gold);
		Reload();
		Assert.Equal(200, GameData.Gold);
		Assert.True(GameData.IsPurchaseShopItem(GameData.ShopItemID.ArrowWeaponV2));
		TapOn("Button Exit(Clone)");
		Host.Wait(1);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void ABoughtBowArmsTheArcherAtLevel2InALaterBattle()
	{
		string data = Open("Shop", 1000, 0, GameData.KeyID.ArrowWeaponV2);
		TapOn("ShopItem ArrowWeaponV2(Clone)");
		TapOn("Button Buy(Clone)");
		// The saved loadout (Melee, LongRange) in SP_2: an archer placed at cell (1,3) holds Bow1; upgraded
		// to level 2 it takes Bow2 only when the shop's ArrowWeaponV2 is bought (BasicGuard.UpgradLevel).
		Player.Boot(1024, 768, data, "SP_2");
		Host.Wait(1.6f);
		Place(GameData.ItemMapID.LongRange, 1, 3);
		Host.Wait(0.2f);
		Assert.Equal(1, Count("Bow1(Clone)"));
		TapAt(new Vector3(1.5f, 0.5f, 3.5f));
		Host.Wait(0.5f);
		TapOn("Button Upgrade(Clone)");
		Host.Wait(0.2f);
		Assert.Equal(1, Count("Bow2(Clone)"));
	}

	[Fact]
	public void TooFewShellsOpenTheInAppWindowSayingSo()
	{
		Open("Shop", 500, 0, GameData.KeyID.MeleeWeaponV2);
		TapOn("ShopItem MeleeWeaponV2(Clone)");
		TapOn("Button Buy(Clone)");
		Host.Wait(0.5f);
		Assert.True(Shows("\"You don't have enough shells!\\nYou can use shells"));
		Assert.True(Shows("style=InAppButton \"\" (disabled)"));
		Assert.Equal(500, GameData.Gold);
		Assert.False(GameData.IsPurchaseShopItem(GameData.ShopItemID.MeleeWeaponV2));
	}

	[Fact]
	public void ACampStandOpensItsDescriptionOrLockedAndReturnGoesToTheMap()
	{
		Open("SoldierCamp", 0, 12);
		Assert.True(GameObject.Find("Melee model(Clone)") != null);
		Assert.True(GameObject.Find("Giant model(Clone)") == null);			// level 24: a box
		Assert.Equal(10, Host.ObjectsText().Split('\n').Count(l => l.StartsWith("Locked Box(Clone)")));
		TapAt(GameObject.Find("Stand LongRange").transform.position + new Vector3(0, 0.5f, 0));
		Host.Wait(0.5f);
		Assert.True(Shows("\"Archer\\nAttack power: weak"));
		TapOn("style=butbonus");
		Host.Frame();
		Assert.False(Shows("Archer"));
		TapAt(GameObject.Find("Stand Giant").transform.position + new Vector3(0, 0.4f, 0));
		Host.Wait(0.5f);
		Assert.True(Shows("\"It's locked.\\nYou need to complete more levels"));
		TapOn("style=butbonus");
		TapOn("Button Return(Clone)");
		Host.Wait(1);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void APurchaseAnsweredUnpaidShowsPleaseWaitThenTheOfferAndAddsNothing()
	{
		string data = Open("Shop", 100);
		TapOn("style=InAppButton");
		Host.Wait(0.5f);
		TapOn("style=but_ok");
		Host.Frame();
		Assert.True(Shows("\"Please wait...\""));
		Host.Wait(1);
		Assert.True(Shows("\"You can use shells to purchase"));
		Assert.Equal(100, GameData.Gold);
		TapOn("style=CloseBut");
		Host.Frame();
		Assert.False(Shows("style=but_ok"));
		Assert.False(Shows("(disabled)"));					// the shop takes input again
		Reload();
		Assert.Equal(100, GameData.Gold);
	}

	// Opens the purchase window by its button; the store answers paid and the game thanks.
	static void BuyPaid(string button)
	{
		TapOn(button);
		Host.Wait(0.5f);
		AndroidJavaObject.TestAnswerPaidOnce = true;
		TapOn("style=but_ok");
		Host.Wait(1.1f);
		Assert.True(Shows("\"Thank You! You purchase was successful.\""));
	}

	[Fact]
	public void PaidShellsAreAddedAndSaved()
	{
		Open("Shop", 100);
		BuyPaid("style=InAppButton");
		Assert.True(Shows("style=NumberText \"3100\""));
		Reload();
		Assert.Equal(3100, GameData.Gold);
	}

	[Fact]
	public void APaidPassUnlocksTheLevelsAndReloadsTheMap()
	{
		Open("WorldMap", 100, 3);
		WorldMap map = WorldMap.Inst;
		BuyPaid("Button Buy Pass(Clone)");
		Assert.Equal(32, GameData.GetUnlockLevel());
		Assert.True(GameData.IsUnlockKey(GameData.KeyID.Giant));
		Assert.Equal(600, GameData.Gold);
		TapOn("style=CloseBut");
		Host.Wait(1);
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.NotSame(map, WorldMap.Inst);
		Reload();
		Assert.Equal(600, GameData.Gold);
		Assert.Equal(32, GameData.GetUnlockLevel());
	}
}
