/*
 * Checks the menu scene: Play loads the level scene, Statistics shows the stored scores and game
 * counts, and Help opens and closes its panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

	public MenuTests () {
		Game.NewUser ();
	}

	[Fact]
	public void PlayLoadsTheLevelScene () {
		Game.Load ("menu");
		Program.Run ("click Play");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void StatisticsPanelShowsScoresAndGamesAndHides () {
		PlayerPrefs.SetInt ("firstScore", 30);
		PlayerPrefs.SetInt ("secondScore", 20);
		PlayerPrefs.SetInt ("thirdScore", 10);
		PlayerPrefs.SetInt ("totalWinCount", 3);
		PlayerPrefs.SetInt ("totalLostCount", 1);
		PlayerPrefs.SetInt ("totalGameCount", 4);
		Game.Load ("menu");
		IstatisticController istatistic = Game.Find<IstatisticController> ();
		Program.Run ("click Statistics");
		Assert.True (istatistic.istatisticPanel.activeInHierarchy);
		Assert.Equal ("30", istatistic.firstText.text);
		// The first score of 30 is half of the three scores' sum of 60, so its slider shows 50.
		Assert.Equal (50f, istatistic.firstSlider.GetComponent<Slider> ().value);
		Assert.Equal ("3", istatistic.winText.text);
		// 3 wins in 4 games puts the win slider at 75.
		Assert.Equal (75f, istatistic.winSlider.GetComponent<Slider> ().value);
		Assert.Equal ("High Score", istatistic.highScoreText.text);
		Program.Run ("click CloseStatistics");
		Assert.False (istatistic.istatisticPanel.activeInHierarchy);
	}

	[Fact]
	public void HelpPanelIsShownAndHidden () {
		Game.Load ("menu");
		HelpController help = Game.Find<HelpController> ();
		Program.Run ("click Help");
		Assert.True (help.helpPanel.activeInHierarchy);
		Program.Run ("click CloseHelp");
		Assert.False (help.helpPanel.activeInHierarchy);
	}
}
