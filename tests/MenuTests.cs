using System.IO;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 1-4 and 24 through the MainMenu scene (1024x768; taps in top-left pixels).</summary>
public class MenuTests
{
	// The splash, then the main menu.
	static string Menu(string data = null)
	{
		data = Play.Boot(data);
		Host.Wait(4);
		return data;
	}

	// In the login window's INPUT state: name in the text field, then OK.
	static void Create(string name)
	{
		Host.Tap(500, 360); Host.Type(name); Host.Frame(); Host.Tap(440, 510);
	}

	// A fresh folder with the account ann, on the main menu.
	static string Ann()
	{
		string data = Menu();
		Create("ann");
		Host.Wait(1);
		return data;
	}

	[Fact]
	public void LoginCreatesSelectsAndDeletesAccounts()
	{
		string data = Menu();
		Assert.True(Shows("button [416,487,64,64] style=but_ok \"\" (disabled)"));
		Create("ann");
		Host.Wait(1);
		Assert.Equal("ann", GameData.UserName);
		Assert.True(Shows("style=Login \"ann\""));
		Host.Tap(512, 735); Host.Wait(1);	// the login button
		Host.Tap(509, 300);					// (Click to create a new account)
		Create("bob");
		Assert.Equal("bob", GameData.UserName);
		Host.Tap(400, 328);					// ann
		Host.Tap(650, 356);					// (Delete) of bob
		Host.Frame();
		Assert.True(Shows("Delete this account ( bob ) permanently?"));
		Host.Tap(440, 510);					// confirm
		Host.Tap(714, 519);					// close
		Host.Wait(1);
		Assert.Equal(1, GameData.UserCount);
		Assert.Equal("ann", GameData.UserNames[0]);
		Assert.True(Shows("style=Login \"ann\""));
		Host.Tap(512, 735); Host.Wait(1);
		Host.Tap(650, 328); Host.Frame();	// (Delete) of ann, the current account
		Host.Tap(440, 510);
		Menu(data);							// the removed account is gone from the saved list
		Assert.Equal(0, GameData.UserCount);
		Assert.True(Shows("Please enter a user name to create an account"));
	}

	[Fact]
	public void StartShowsTheSubmenuBackReturnsWorldMapLoads()
	{
		Ann();
		Host.Tap(512, 292); Host.Wait(1);	// Start
		Assert.False(Shows("Button Start(Clone)"));
		Assert.True(Shows("Button World Map(Clone) [412,262"));
		Assert.True(Shows("Button Continue(Clone) [412,322,200,60] tex=Button Continue.m_ButtonSkin[3]"));	// disabled
		Assert.True(Shows("Button Setup(Clone) [412,382"));
		Host.Tap(512, 472); Host.Wait(1);	// Back
		Assert.True(Shows("Button Start(Clone) [412,262"));
		Assert.False(Shows("Button Back(Clone)"));
		Host.Tap(512, 292); Host.Wait(1);
		Host.Tap(512, 292); Host.Wait(1);	// World Map
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void ExitCallsOnApplicationQuitAndEnds()
	{
		Ann();
		Host.Tap(512, 472);
		Assert.True(Host.Quitting);
		Assert.Contains("gamecenter: ReleaseGameCenterManager", Host.LogLines);
	}

	[Fact]
	public void HelpTurnsPagesAndAboutShowsTheCredits()
	{
		Ann();
		Host.Tap(512, 352); Host.Wait(1);	// Help
		Assert.True(Shows("\"1/3\""));
		Host.Tap(570, 500); Host.Tap(570, 500); Host.Frame();
		Assert.True(Shows("\"3/3\""));
		Assert.True(Shows("style=butnext \"\" (disabled)"));
		Host.Tap(440, 500); Host.Frame();
		Assert.True(Shows("HelpData.m_HelpImages[1]"));
		Host.Tap(714, 519); Host.Wait(1);	// close
		Host.Tap(512, 412); Host.Wait(1);	// About
		Assert.True(Shows("Producer/Programmer - Ben Carter"));
		Host.Tap(714, 519); Host.Wait(1);
		Assert.True(Shows("style=Login \"ann\""));
	}

	[Fact]
	public void SetupTurnsTheMusicOff()
	{
		Ann();
		Host.Tap(512, 292); Host.Wait(1);	// Start
		Host.Tap(512, 412); Host.Wait(1);	// Setup
		Host.Tap(540, 415); Host.Frame();	// the Music toggle
		Assert.False(GameData.EnableMusic);
		int stop = Host.LogLines.IndexOf("audio: MainMenu stop MainMenu.m_Music");
		Assert.True(stop >= 0);
		Host.Tap(714, 519); Host.Wait(1);	// close: the music stays off
		Assert.True(Shows("Button Setup(Clone)"));
		Assert.DoesNotContain("audio: MainMenu play MainMenu.m_Music", Host.LogLines.GetRange(stop, Host.LogLines.Count - stop));
		GameData.EnableMusic = true;		// a static: back on for the tests that follow
	}

	[Fact]
	public void RestartReadsTheSavesAndABadUserFileResetsThem()
	{
		string data = Ann();
		GameData.Gold = 123;
		GameData.SaveGameData();
		Menu(data);
		Assert.False(Shows("id=300"));		// no login window
		Assert.Equal("ann", GameData.UserName);
		Assert.Equal(123, GameData.Gold);
		string user = Path.Combine(data, GameData.USERFILE);
		byte[] b = File.ReadAllBytes(user);
		b[4] ^= 1;
		File.WriteAllBytes(user, b);
		Menu(data);
		Assert.Equal(0, GameData.UserCount);
		Assert.Equal(0, GameData.Gold);
		Assert.True(Shows("Please enter a user name to create an account"));
	}
}
