using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 5-7, 19-21 and 23 through the WorldMap scene (1024x768; taps in top-left pixels).</summary>
public class MapTests : IDisposable
{
	// No script of the map's scenes threw on the way (a battle started last is another's scene).
	public void Dispose() { if (!Battle()) NoException(); }
	/// <summary>
	/// Scenes named SP_ count as battles, except SP_33 and SP_42, which Dispose still checks for
	/// exceptions.
	/// </summary>
	static bool Battle() { string s = Application.loadedLevelName; return s.StartsWith("SP_") && s != "SP_33" && s != "SP_42"; }

	// A new account ann with this progress, on the world map (Play.User).
	static string Map(Action progress = null)
	{
		string data = User("WorldMap", progress);
		Host.Wait(1);
		return data;
	}

	/// <summary>
	/// Unlocks the first `levels` levels with 3 stars each; for example, Cleared(2) gives 2 * 3 = 6
	/// stars on the map.
	/// </summary>
	static void Cleared(int levels)
	{
		GameData.SetUnlockLevel(levels);
		for (int i = 0; i < levels; i++) GameData.SetStar(i, 3);
	}

	// Play.TapOn, then a second's wait.
	static void TapOn(string text) { Play.TapOn(text); Host.Wait(1); }

	static void TapMark(int id)
	{
		// Taps every mark carrying the id; with no such mark, it only waits.
		foreach (GUILevelMark3D m in WorldMap.Inst.m_LevelMarkList) if (m.m_ID == id) TapAt(m.transform.position);
		Host.Wait(1);
	}

	/// <summary>
	/// Checks for exceptions before tapping, because a battle scene loaded by the tap turns off the
	/// check in Dispose.
	/// </summary>
	static void Start() { NoException(); TapOn("Button Start(Clone)"); }

	[Fact]
	public void MarksPastTheUnlockedLevelAreRefusedADragMovesTheViewClearedLevelsShowStars()
	{
		Map(() => { Cleared(2); GameData.SetHighscore(0, 120); GameData.SetGold(75); });
		Assert.True(Shows("label [499,725,150,50] style=NumberText \"120\""));	// total score
		Assert.True(Shows("label [120,725,150,50] style=NumberText \"75\""));	// shells
		// 2 cleared levels at 3 stars each make 6 stars.
		Assert.Equal(6, Host.ObjectsText().Split('\n').Count(l => l.StartsWith("Star(Clone)")));
		TapMark(4);
		Assert.False(Shows("LevelDesc"));
		Assert.True(WorldMap.Inst.m_state.IsState(WorldMap.MainMenuMain.Inst));
		Vector3 before = CameraPoint.Instance.transform.position;
		// A 300-pixel drag to the left must move the camera by more than 5 units.
		Host.Drag(600, 450, 300, 450);
		Assert.True((CameraPoint.Instance.transform.position - before).magnitude > 5);
	}

	[Fact]
	public void Level1TellsTheIntroStoryThenOpensItsLoadout()
	{
		Map();
		TapMark(1);
		Assert.True(Shows("tex=Intro.m_Pages[0]"));
		Host.Wait(2.5f);
		Assert.True(Shows("\"Hi, I am the village elder."));
		Host.Tap(500, 300); Host.Wait(2.5f);
		Assert.True(Shows("\"She asked us"));
		Host.Tap(500, 300); Host.Wait(1.5f);
		Host.Tap(500, 300); Host.Wait(1);
		Assert.True(Shows("texture [256,128,512,512] Intro.m_letter"));
		Host.Tap(500, 300); Host.Wait(1);
		Assert.True(Shows("Intro.m_letter"));		// the letter waits 3 s
		Host.Wait(2);
		Host.Tap(500, 300); Host.Wait(3);
		Assert.True(Shows("\"Well, now you know"));
		Host.Tap(500, 300); Host.Wait(1);
		Host.Tap(500, 300); Host.Wait(1);
		Assert.True(Shows("guitext LevelDesc(Clone) [218,52] \" 1. Prelude (5 waves)"));
		Assert.True(Shows("guitexture Button Start(Clone)"));
	}

	[Fact]
	public void TheLoadoutMovesUnitsBetweenLibraryAndSlotsAndStartsTheLevelWithIt()
	{
		Map(() => Cleared(1));
		TapMark(2);
		Assert.True(Shows("\" 2. Waves of animals (15 waves)"));
		Assert.True(Shows("guitexture Item LongRange(Clone) [237,396,80,81] tex=Item LongRange.m_ButtonSkin[3]"));	// in the bar
		Host.Tap(976, 74); Host.Wait(1);	// slot 1 back to the library
		Host.Tap(976, 74); Host.Wait(1);
		Assert.Equal(0, GameData.ActivGuardItemCount);
		Assert.True(Shows("Button Start(Clone) [325,685,80,80] tex=Button Start.m_ButtonSkin[3]"));
		// With an empty loadout, Start keeps the world map loaded.
		Start();
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Host.Tap(277, 436); Host.Wait(1);	// LongRange from the library
		Assert.True(Shows("guitexture Item LongRange(Clone) [936,34,80,81]"));
		Start();
		Assert.Equal("SP_2", Application.loadedLevelName);
		Assert.Equal(1, GameData.ActivGuardItemCount);
		Assert.Equal(GameData.ItemMapID.LongRange, GameData.ActivGuardItems[0]);
	}

	[Fact]
	public void HomeSavesAndTheShopArmyAndAnimalButtonsNeedTheirKeys()
	{
		Map(() => Cleared(3));
		Assert.True(Shows("tex=Button Shop.m_ButtonSkin[3]"));
		TapMark(2);
		Host.Tap(976, 74); Host.Wait(1);	// a unit out of the loadout
		TapOn("Button Back(Clone)");
		TapOn("Button Home(Clone)");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Zeroing the count in memory means only the file saved by Home can bring it back to 1.
		GameData.ActivGuardItemCount = 0;
		Assert.True(GameData.ReadGameData());
		Assert.Equal(1, GameData.ActivGuardItemCount);
		Assert.Equal(3, GameData.GetUnlockLevel());
		string[] keys = { "Shop", "SoldierCamp", "MonsterCamp" }, buttons = { "Shop", "Army", "Animals" };
		for (int i = 0; i < 3; i++)
		{
			Map(() => GameData.UnlockNewKey((GameData.KeyID)Enum.Parse(typeof(GameData.KeyID), keys[i])));
			Assert.True(Shows("tex=Button " + buttons[i] + ".m_ButtonSkin[0]"));
			TapOn("Button " + buttons[i] + "(Clone)");
			Assert.Equal(keys[i], Application.loadedLevelName);
			Assert.True(SoundPlayer.Instance != null);	// the map music goes on
		}
	}

	[Fact]
	public void AchievementsListTheSavedCountersAsPercentages()
	{
		Map(() => { GameData.CupState[5] = 1000; GameData.CupState[21] = 4; });
		TapOn("Button Achievements(Clone)");
		Assert.True(Shows("\"Super Swordsman: Killed 2000 enemies\""));
		// 1000 of the 2000 kills make 50%.
		Assert.True(Shows("label [651,442,125,28] \"50%\""));
		Host.Drag(500, 450, 500, 50);	// scroll to the end of the 22 rows
		Assert.True(Shows("\"25%\""));
		TapOn("style=CloseBut");
		Assert.False(Shows("AchievementWindow"));
	}

	[Fact]
	public void DragonValleyNeeds2999ShellsThenItsEntriesOpenOneByOne()
	{
		// 2998 is one shell short of the 2999 price, so entry is refused and no gold is taken.
		Map(() => GameData.SetGold(2998));
		TapMark(1001);
		TapOn("style=but_ok");
		Assert.True(Shows("You don't have enough shells."));
		Assert.Equal(2998, GameData.Gold);
		TapOn("style=CloseBut");
		// The added shell brings the total to 2999, which entry spends to 0.
		GameData.SetGold(1);
		TapOn("style=but_ok");
		Assert.True(Shows("Receive Dragon Warrior. Receive Firework"));
		Assert.Equal(0, GameData.Gold);
		// 0 opens only the first entry; the next one stays disabled.
		Assert.Equal(0, GameData.m_UnlockBonusLevel);
		TapOn("style=CloseBut");
		Assert.True(Shows("style=list \"New Year Eve (Comic)\"\n"));
		Assert.True(Shows("style=list \"Fire Dragon Appears\" (disabled)"));
		Assert.Equal(1, GameData.AllGuardItems[(int)GameData.ItemMapID.DragonWarrior]);
	}

	[Fact]
	public void TheComicTurnsByDragAndItsCloseUnlocksTheNextEntry()
	{
		Map(() => GameData.m_UnlockBonusLevel = 0);
		TapMark(1001);
		TapOn("\"New Year Eve (Comic)\"");
		Assert.Equal("SP_33", Application.loadedLevelName);
		Assert.True(Shows("texture [0,-256,1024,1024] SP_33.m_aTexture"));
		// A 600-pixel drag to the left turns the comic to its second page.
		Host.Drag(900, 400, 300, 400);
		Host.Wait(1);
		Assert.True(Shows("texture [0,-256,1024,1024] SP_33.m_bTexture"));
		TapOn("style=CloseBut");
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Equal(1, GameData.m_UnlockBonusLevel);
		// Star indices are the level number minus one, so SP_33 keeps its stars at 32.
		Assert.Equal(3, GameData.Star[32]);
		TapMark(1001);
		Assert.True(Shows("style=list \"Fire Dragon Appears\"\n"));
		Assert.True(Shows("style=list \"Long way ahead\" (disabled)"));
		TapOn("\"Fire Dragon Appears\"");
		Assert.True(Shows("\" 1. Fire Dragon Appears(20 waves)"));
	}

	[Fact]
	public void TheTowerNeeds8LevelsThenAFloorCostsItsShellsAndIsRefusedWhenShort()
	{
		Map(() => { Cleared(7); GameData.SetGold(20); });
		TapMark(1002);
		TapOn("style=but_ok");
		Assert.True(Shows("You can enter only after you have completed 8 levels."));
		TapOn("style=CloseBut");
		GameData.SetUnlockLevel(8);
		// A single frame instead of the usual one-second wait catches the reveal at alpha 0,
		// before it fades in.
		Play.TapOn("style=but_ok"); Host.Frame();
		Assert.Equal(0, GameData.m_UnlockTowerLevel);
		Assert.True(Shows("texture [432,352,64,64] TowerData.m_Icons[2] alpha=0.0"));	// the reveal fades in
		Host.Wait(1);
		Assert.True(Shows("texture [528,352,64,64] TowerData.m_Icons[3]\n"));
		TapOn("style=CloseBut");
		Assert.True(Shows("button [302,314,420,28] style=list \"Level 2\" (disabled)"));
		// Sets the floors as cleared directly; Host.Frame then redraws the list with Level 3 open.
		GameData.m_UnlockTowerLevel = 2;	// floors 1 and 2 cleared by play
		Host.Frame();
		Assert.True(Shows("button [302,342,420,28] style=list \"Level 3\"\nlabel [382,342,420,28] \"River\"\nlabel [512,342,420,28] \"30\"\nlabel [572,342,420,28] \"30\""));
		TapOn("\"Level 3\"");
		// With 20 shells, Level 3 is refused, while Level 2 at 15 shells opens next.
		Assert.True(Shows("You don't have enough shells."));
		TapOn("style=CloseBut");
		TapOn("\"Level 2\"");
		Assert.True(Shows("\"Level2 Forest(30 waves)\\n-Cost 15 shells for this battle."));
		Start();
		Assert.Equal("SP_44", Application.loadedLevelName);
		// 20 shells less the 15-shell cost of floor 2 leave 5.
		Assert.Equal(5, GameData.Gold);
	}
}
