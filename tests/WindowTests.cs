using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using I = GameData.ItemMapID;
using K = GameData.KeyID;
using Object = UnityEngine.Object;
using static Play;

/// <summary>Jobs 10-16 through the player's battle scenes (1024x768, the map of BattleTests; taps in
/// top-left pixels): the pause, game-over, finish and bonus windows, Continue, the tutorial of SP_1,
/// the roulette of SP_7 and the night of SP_17, for a saved user.</summary>
public class WindowTests : IDisposable
{
	// No script threw; the statics the next tests read are as a fresh start leaves them.
	public void Dispose()
	{
		NoException();
		GameData.IniAllData();
		GameData.IsInitialized = false;
		GameData.IsContinue = 0;
		GameData.EnableMusic = true;
	}

	// Levels 1..n cleared with three stars and their keys owned (a replay of n gets no bonus).
	static Action Cleared(int n, params K[] keys)
	{
		return () =>
		{
			GameData.SetUnlockLevel(n);
			for (int i = 0; i < n; i++) GameData.SetStar(i, 3);
			foreach (K k in keys) GameData.UnlockNewKey(k);
		};
	}

	static bool InMain() { return GameManager.IsState(GameManager.MAIN.Instance); }
	static bool Paused() { return GameManager.IsState(GameManager.PAUSE.Instance); }
	static bool Finished() { return GameManager.IsState(GameManager.FINISH.Instance); }

	static ActionBase[] Guards() { return Actors("Guards"); }

	// An enabled toolbar button shows skin 0; a disabled one skin 3.
	static bool Enabled(GUIButton b) { return b.guiTexture.texture.name.EndsWith("m_ButtonSkin[0]"); }

	// Two archers by the road: the waves of SP_2 and SP_3 are beaten with full life.
	static void Defend()
	{
		Assert.True(Until(InMain, 2));
		Place(I.LongRange, 4, 3);
		Assert.True(Until(() => !Item(I.LongRange).IsFreeze(), 6));
		Place(I.LongRange, 7, 0);
	}

	// The pause button, then the window's buttons (the window rests at [212,159,600,450]).
	static void Pause() { Host.Tap(20, 750); Host.Wait(0.5f); }
	const int Return = 310, Map = 458, Replay = 585, Close = 714, Buttons = 519;

	// The end windows' outer buttons: return, and replay (game over) or next (finish).
	const int Left = 352, Right = 672;

	[Fact]
	public void PauseStopsTheBattleTheMusicSwitchAndCloseResumeReplayAndMapLeave()
	{
		User("SP_2");
		Assert.True(Until(() => Enemies().Length > 0, 6));
		Host.Tap(320, 750);				// x2
		Pause();
		Assert.True(Shows("texture [212,159,600,450] GamePauseWindow.m_WindowPic"));
		Assert.True(Shows("\"Saved up to wave(1)\""));
		Assert.True(Paused());
		Vector3 p = Enemies()[0].transform.position;
		Host.Wait(1);
		Assert.Equal(p, Enemies()[0].transform.position);
		Host.Tap(544, 416);				// Music
		Assert.False(GameData.EnableMusic);
		Host.Tap(Close, Buttons); Host.Wait(0.1f);
		Assert.Contains("audio: GameManager stop GameManager.m_MainMusic[0]", Host.LogLines);
		Assert.False(Shows("GamePauseWindow"));
		Assert.True(InMain());
		Assert.Equal(2f, Time.timeScale);
		Assert.NotEqual(p, Enemies()[0].transform.position);
		Pause();
		Host.Tap(Replay, Buttons); Host.Wait(1);
		Assert.Equal("SP_2", Application.loadedLevelName);
		Assert.True(GameManager.IsState(GameManager.READY.Instance));
		Assert.True(Until(InMain, 2));
		Pause();
		Host.Tap(Map, Buttons); Host.Wait(1);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	// A guard as the snapshot keeps it.
	static string Saved(ActionBase g) { return g.m_SoldierType + " Lv" + g.m_Lv + " " + g.transform.position; }

	[Fact]
	public void ContinueBringsBackABattleSavedAtWave2AfterARestart()
	{
		string data = User("SP_2");
		Assert.True(Until(InMain, 2));
		Place(I.LongRange, 4, 3);
		Flash(Guards()[0], "Upgrade");
		Assert.Equal(2, Guards()[0].m_Lv);
		// The swordsman goes down when wave 1 is beaten: its cooldown still runs when wave 2 starts.
		HashSet<ActionBase> seen = new HashSet<ActionBase>();
		Assert.True(Until(() => { seen.UnionWith(Enemies()); return seen.Count == 3 && Enemies().Length == 0; }, 20));
		Place(I.Melee, 7, 0);
		Assert.True(Until(() => GameData.WaveNumber == 1, 5));
		Pause();
		Assert.True(Shows("\"Saved up to wave(2)\""));
		int meat = GameData.Meat, score = GameData.Score, life = GameData.LevelLife;
		Assert.True(Item(I.Melee).IsFreeze());
		string[] guards = Guards().Select(Saved).OrderBy(g => g).ToArray();
		Host.Quit();

		Play.Boot(data);
		Host.Wait(4);
		Host.Tap(512, 292); Host.Wait(1);	// Start
		Host.Tap(512, 352); Host.Wait(1);	// Continue
		Assert.Equal("SP_2", Application.loadedLevelName);
		Assert.True(Until(InMain, 2));
		Assert.Equal(new[] { score + "", "2/3", life + "", meat + "" }, new[] { Hud(52), Hud(303), Hud(559), Hud(754) });
		Assert.Equal(new[] { "LongRange Lv2 (4.50, 0.00, 3.50)", "Melee Lv1 (7.50, 0.00, 0.50)" }, guards);
		Assert.Equal(guards, Guards().Select(Saved).OrderBy(g => g).ToArray());
		Assert.True(Item(I.Melee).IsFreeze());
		Assert.False(Item(I.LongRange).IsFreeze());
		Pause();
		Host.Tap(Return, Buttons); Host.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverShowsTheTipScoreAndShellsThenReturnsToTheMenu()
	{
		User("SP_2", () => GameData.SetGold(7));
		Pc.m_Life = 1;
		Assert.True(Until(() => GameManager.IsState(GameManager.GAMEOVER.Instance), 20));
		Host.Frame();
		Assert.True(Shows("guitexture GameOverText(Clone)"));
		Assert.False(Shows("GameOverWindow"));
		Host.Wait(3.5f);
		Assert.True(Shows("style=SimpleText \"Tamer can weaken the enemies which makes them easier to be killed.\""));
		Assert.True(Shows("label [391,406,200,30] \"Score\"\nlabel [462,406,200,30] \"-5\""));
		Assert.True(Shows("label [391,452,200,30] \"Shell\"\nlabel [462,452,200,30] \"7\""));
		Assert.True(Shows("button [480,487,64,64] style=ButHelp"));
		Assert.True(Shows("button [640,487,64,64] style=replay"));
		Assert.Equal(0, GameData.IsContinue);
		Host.Tap(Left, Buttons); Host.Wait(1);	// return
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static int Stars() { return Host.ScreenText().Split('\n').Count(l => l.EndsWith("LevelFinishWindow.m_Star")); }

	// The finish window's value at row y (272 health, 316 score, 362 shells, 452 award).
	static string Value(int y)
	{
		string l = Host.ScreenText().Split('\n').First(t => t.StartsWith("label [462," + y + ","));
		return l.Substring(l.IndexOf('"') + 1).TrimEnd('"');
	}

	[Fact]
	public void AReplayedLevelFinishedWithFullLifeGetsThreeStarsAndItsShellsAreSaved()
	{
		string data = User("SP_2", Cleared(2, K.Wolf));
		Defend();
		Assert.True(Until(Finished, 90));
		Assert.Equal(20f, Pc.m_Life);
		Assert.True(Until(() => Shows("LevelFinishWindow"), 6));	// the meat drained into the score, then no bonus
		Host.Wait(0.5f);
		int score = int.Parse(Value(316));
		Assert.True(score > 0);
		Assert.Equal("Perfect Shape", Value(272));
		Assert.Equal(score / 50, GameData.Gold);
		Host.Wait(3);
		Assert.Equal(3, Stars());
		Assert.Equal(new[] { "0", score / 50 + "" }, new[] { Value(316), Value(362) });	// the score counted into shells
		Host.Tap(Right, Buttons); Host.Wait(1);	// next
		Assert.Equal("WorldMap", Application.loadedLevelName);
		GameData.Gold = 0;
		Play.Boot(data);
		Assert.Equal(score / 50, GameData.Gold);
		Assert.Equal(score, GameData.HiScores[1]);
	}

	[Fact]
	public void TheBonusTreasureSlidesInShowsTheStorePassAndTheFinishWindowAwardsIt()
	{
		string data = User("SP_3", Cleared(2, K.BeastMaster, K.Wolf));
		Defend();
		Assert.True(Until(() => Object.FindObjectOfType(typeof(BonusWindow)) != null, 95));
		Assert.True(Shows("guitexture Button Treasure(Clone) [448,-128,128,128]"));		// above the screen
		Host.Wait(1);
		Assert.True(Shows("guitexture Button Treasure(Clone) [448,486,128,128]"));
		Host.Tap(512, 550); Host.Wait(0.5f);
		Assert.False(Shows("Treasure"));
		Assert.True(Shows("texture [448,204,128,128] BonusWindow.m_ItemIcons[7]"));
		Assert.True(Shows("\"Receive [Store Pass]\\nNow you can go to the store to buy more powerful weapons by using the shells you have earned.\""));
		Host.Tap(742, 526); Host.Wait(3);	// butbonus
		Assert.Equal("Store Pass", Value(452));
		Assert.Equal(3, Stars());
		Assert.True(GameData.IsUnlockKey(K.Shop));
		Assert.True(GameData.IsUnlockShopItem(GameData.ShopItemID.ArrowWeaponV2));
		Host.Tap(Right, Buttons); Host.Wait(1);	// next
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Equal(3, GameData.GetUnlockLevel());	// level 4 is open, 3 shows its stars
		Assert.Equal(9, Host.ObjectsText().Split('\n').Count(l => l.StartsWith("Star(Clone)")));
		Assert.True(Shows("tex=Button Shop.m_ButtonSkin[0]"));
	}

	// The tutorial's text on screen.
	static string Hint() { string l = Host.ScreenText().Split('\n').FirstOrDefault(t => t.StartsWith("label [471,525,")); return l == null ? null : l.Substring(l.IndexOf('"') + 1).TrimEnd('"'); }

	[Fact]
	public void TheTutorialPausesAtItsMomentsAndGoesOnAtATapOnceItsTextIsShown()
	{
		User("SP_1");
		Assert.True(Until(() => Shows("Tutorial.m_Man"), 10));
		Assert.True(Paused());
		Assert.False(Shows("GamePauseWindow"));
		Assert.True(Enemies().Length > 1);
		Vector3 p = Enemies()[0].transform.position;
		Host.Wait(0.5f);
		const string page0 = "The enemies are moving fast. Many of them are already approaching. We must learn how to defend against them effectively.";
		Assert.StartsWith(Hint(), page0);
		Assert.NotEqual(page0, Hint());
		Host.Tap(500, 400);					// too early: the text goes on typing
		Host.Wait(2);
		Assert.Equal(page0, Hint());
		Assert.True(Shows("Tutorial.m_arrow"));
		Assert.Equal(p, Enemies()[0].transform.position);
		Host.Tap(500, 400); Host.Wait(3);
		Assert.StartsWith("Pay attention! Do not let the enemies get to the village.", Hint());
		Assert.Equal(200, Pc.m_Meat);
		Host.Tap(500, 400); Host.Wait(3);
		Assert.StartsWith("Click on the soldier icon on the right", Hint());
		Assert.Equal(260, Pc.m_Meat);
		Host.Tap(500, 400); Host.Wait(0.1f);
		Assert.False(Shows("Tutorial"));
		Assert.True(InMain());
		Assert.NotEqual(p, Enemies()[0].transform.position);
		// The next page comes with wave 2, and 70 meat with it.
		int meat = 0;
		Assert.True(Until(() => { if (Shows("Tutorial.m_Man")) return true; meat = Pc.m_Meat; return false; }, 40));
		Assert.True(Paused());
		Assert.Equal(meat + 70, Pc.m_Meat);
		Assert.Equal("2/3", Hud(303));
		Host.Wait(3);
		Assert.Equal("Pay attention to the flying enemy. You need the archer to defeat them!", Hint());
	}

	static string Marker() { return Host.ScreenText().Split('\n').First(l => l.StartsWith("guitexture Roulette marker")); }

	[Fact]
	public void TheRouletteStopsOnASlotWhoseUnitIsPlacedOnceForFreeAndTheMeatSlotGives20()
	{
		User("SP_7");
		Pc.m_Life = Pc.m_LifeMax = 1000;	// the home holds while the rounds go on
		Assert.True(Until(InMain, 2));
		Assert.DoesNotContain(Items(), Enabled);
		Queue<Vector2> cells = new Queue<Vector2>(new[] { new Vector2(1, 0), new Vector2(2, 0), new Vector2(4, 0), new Vector2(1, 3), new Vector2(2, 3), new Vector2(4, 3) });
		bool unit = false, meat = false;
		for (int round = 0; round < 10 && !(unit && meat); round++)
		{
			Assert.True(Until(() => Items().Any(Enabled), 8));		// every few seconds
			GUIButtonItem b = Items().First(Enabled);
			Assert.Single(Items(), Enabled);
			string marker = Marker();
			Host.Wait(0.5f);
			Assert.Equal(marker, Marker());					// it stopped there
			int had = Pc.m_Meat, guards = Guards().Length;
			if (b.m_ItemID == I.MEAT)
			{
				TapButton(b);
				Assert.Equal(had + 20, Pc.m_Meat);
				meat = true;
			}
			else
			{
				Vector2 c = b.m_Creationtype == PlayerController.CreationTYPEID.Attack ? new Vector2(2, 2) : cells.Dequeue();
				Place(b.m_ItemID, (int)c.x, (int)c.y);
				Assert.True(Pc.m_Meat >= had);						// for free
				if (b.m_Creationtype == PlayerController.CreationTYPEID.Guard) Assert.Equal(guards + 1, Guards().Length);
				unit = true;
			}
			Host.Frame();
			Assert.False(Enabled(b));								// once
			Assert.NotEqual(marker, Marker());					// the marker moves on
		}
		Assert.True(unit && meat);
	}

	[Fact]
	public void AtNightTheSoldiersFallAsleepAndKillsGiveHalfTheMeat()
	{
		User("SP_17");
		Pc.m_Life = Pc.m_LifeMax = 1000;
		Assert.True(Until(InMain, 2));
		Place(I.LongRange, 4, 3);
		ActionBase archer = Guards()[0];
		int meat = Pc.m_Meat;
		Assert.True(Until(() => Pc.m_Meat > meat, 20));
		Assert.Equal(meat + 5, Pc.m_Meat);						// a kill gives 10 by day
		Assert.True(Until(() => Shows("\"+5\""), 0.2f));
		Assert.False(archer.m_sleepEffects.m_IsSleep);
		Assert.True(Until(() => archer.m_sleepEffects.m_IsSleep, 20));	// after 20 s awake
		Assert.True(Host.ObjectsText().Contains("SleepEffect(Clone)"));
		Host.Wait(5.1f);
		Assert.False(archer.m_sleepEffects.m_IsSleep);					// 5 s asleep
		Assert.InRange(archer.m_sleepEffects.m_sleepTimer, 19.8f, 20f);	// then 20 s awake again
	}

	// A replay of SP_2 (no stars yet) whose battle is made to end at once with this life and score:
	// the finish window.
	static void FinishWith(float life, int score)
	{
		User("SP_2", () => { GameData.SetUnlockLevel(2); GameData.UnlockNewKey(K.Wolf); });
		Assert.True(Until(InMain, 2));
		Pc.m_Life = life;
		Pc.UpdateScore(score);
		Pc.SetMeat(0);
		GameManager.SetState(GameManager.FINISH.Instance);
		Host.Wait(3.2f);
		Assert.True(Shows("LevelFinishWindow.m_WindowPic"));
	}

	[Theory]
	[InlineData(13, 2, "Slightly Damaged")]	// more than 60% left
	[InlineData(12, 1, "Severely Damaged")]
	[InlineData(5, 1, "Destroyed")]			// 25% or less
	public void TheStarsComeFromTheLifeLeft(float life, int stars, string health)
	{
		FinishWith(life, 0);
		Host.Wait(3);
		Assert.Equal(health, Value(272));
		Assert.Equal(stars, Stars());
		Assert.Equal(stars, GameData.Star[1]);
	}

	[Theory]
	[InlineData(470, 9)]
	[InlineData(300, 6)]
	[InlineData(49, 0)]
	public void EachFiftyPointsGiveAShell(int score, int shells)
	{
		FinishWith(20, score);
		Assert.Equal(shells, GameData.Gold);
		Host.Wait(5);
		Assert.Equal(new[] { "0", shells + "" }, new[] { Value(316), Value(362) });
	}

	[Fact]
	public void ATowerReplayCostsFifteenShellsAFloorAndIsRefusedWhenShort()
	{
		User("SP_45", () => GameData.SetGold(29));
		Assert.True(Until(InMain, 2));
		Pause();
		Assert.True(Shows("button [553,487,64,64] style=replay \"\" (disabled)"));
		Host.Tap(Replay, Buttons); Host.Wait(1);
		Assert.True(Paused());
		Assert.Equal(29, GameData.Gold);
		GameData.Gold = 30;					// (45 - 43) x 15
		Host.Frame();
		Assert.True(Shows("button [553,487,64,64] style=replay \"\"\n"));
		Host.Tap(Replay, Buttons); Host.Wait(1);
		Assert.Equal(0, GameData.Gold);
		Assert.Equal("SP_45", Application.loadedLevelName);
		Assert.True(GameManager.IsState(GameManager.READY.Instance));
	}

}
