/*
 * Boots the game and checks the logo scene's title image, then the main menu.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void SplashShowsTheTitleThenLoadsTheMainMenu()
	{
		Play.Boot();
		Assert.Equal("StartLogo", Application.loadedLevelName);
		// Appending a newline lets the final screen line match too.
		Assert.Contains("texture [256,256,512,256] StartLogo.m_TitleImage\n", Host.ScreenText() + "\n");
		Host.Wait(3.7f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
