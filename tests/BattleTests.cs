using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

/// <summary>Job 9 through the player's battle scene (1024x768): three waves of level+1 enemies walk
/// from the spawner at cell (0,1) to the home at (9,1); the home's two towers fire back.</summary>
public class BattleTests : IDisposable
{
	// No script of the scene threw on the way.
	public void Dispose() { NoException(); }

	[Fact]
	public void AWaveWalksToTheHomeAndHurtsIt()
	{
		Play.Boot(scene: "SP_2");
		Host.Wait(1.4f);
		Assert.True(GameManager.IsState(GameManager.READY.Instance));
		Host.Wait(0.2f);
		Assert.True(GameManager.IsState(GameManager.MAIN.Instance));
		Assert.Equal(new[] { "0", "1/3", "20", "200" }, new[] { Hud(52), Hud(303), Hud(559), Hud(754) });
		ActionBase first = null;
		Assert.True(Until(() => (first = Enemies().FirstOrDefault()) != null, 4));
		// It goes cell by cell round the rock at (4,1), through the water, to a cell next to the home.
		string[] map = { "#GG#GG#GG#", "S...#~...H", ".....~....", "#GG#GG#GG#" };
		string walked = "";
		Assert.True(Until(() =>
		{
			walked += map[(int)first.transform.position.z][(int)first.transform.position.x];
			return Pc.m_Life < 20;
		}, 10));
		Assert.Matches("^S+\\.+~+\\.+$", walked);
		Vector3 p = first.transform.position;
		Assert.True(Math.Abs((int)p.x - 9) <= 1 && Math.Abs((int)p.z - 1) <= 1);
		Assert.Equal(19f, Pc.m_Life);
		Assert.Equal(new[] { "-5", "19" }, new[] { Hud(52), Hud(559) });
	}

	[Fact]
	public void ATowerFloorsRandomWavesCome()
	{
		Play.Boot(scene: "SP_44");
		Assert.True(Until(() => Enemies().Length > 0, 6));
	}

	[Fact]
	public void TheTowersKillAnEnemyAndThePlayerGainsMeatAndScore()
	{
		Play.Boot(scene: "SP_1");
		Object.Destroy(Object.FindObjectOfType(typeof(Tutorial)));	// its hints pause the battle (WindowTests)
		Assert.True(Until(() => Object.FindObjectOfType(typeof(ThrowObject)) != null, 15));
		ActionBase hit = null;
		Assert.True(Until(() => (hit = Enemies().FirstOrDefault(e => e.m_Life < e.m_MaxLife)) != null, 1));
		Assert.InRange(hit.m_Life, 3f, 4f);
		Assert.True(Until(() => hit == null, 5));
		Assert.Equal(210, Pc.m_Meat);
		// Each life lost costs 5 points, the kill gives 10.
		Assert.Equal(new[] { (10 - 5 * (20 - (int)Pc.m_Life)).ToString(), "210" }, new[] { Hud(52), Hud(754) });
	}

	[Fact]
	public void GameOverWhenLifeRunsOut()
	{
		Play.Boot(scene: "SP_2");
		Pc.m_Life = 3;
		Assert.True(Until(() => GameManager.IsState(GameManager.GAMEOVER.Instance), 20));
		Assert.Equal(0f, Pc.m_Life);
		Host.Frame();
		Assert.Contains("guitexture GameOverText(Clone)", Host.ScreenText());
		Assert.Null(Object.FindObjectOfType(typeof(GameOverWindow)));
		Host.Wait(3.1f);
		Assert.NotNull(Object.FindObjectOfType(typeof(GameOverWindow)));
	}

	[Fact]
	public void FinishWhenEveryWaveIsBeaten()
	{
		Play.Boot(scene: "SP_1");
		Object.Destroy(Object.FindObjectOfType(typeof(Tutorial)));	// its hints pause the battle (WindowTests)
		Assert.True(Until(() => GameManager.IsState(GameManager.FINISH.Instance), 90));
		Assert.True(Pc.m_Life > 0);
		int meat = Pc.m_Meat, score = int.Parse(Hud(52));
		Assert.Equal(200 + 6 * 10, meat);
		Assert.True(Until(() => Pc.m_Meat == 0, 3));
		Host.Frame();
		Assert.Equal(new[] { "3/3", (score + 3 * meat).ToString(), "0" }, new[] { Hud(303), Hud(52), Hud(754) });
		Assert.Contains("guitexture LevelFinishText(Clone)", Host.ScreenText());
		Host.Wait(3.1f);
		Assert.NotNull(Object.FindObjectOfType(typeof(BonusWindow)));
	}
}
