/*
 * Drives the level-selection scene with click, key and wait commands, then checks what its
 * controllers show and what they store in PlayerPrefs. Each test starts from the empty prefs left
 * by the constructor. It sets the prefs its case needs before calling Game.Load, because the
 * scene's controllers read them while it loads. Results are read from controller fields found with
 * Game.Find, from child objects taken by index, and from PlayerPrefs written by the clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests {

	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts with cleared PlayerPrefs, a
	/// time scale of 1 and ads available.
	/// </summary>
	public LevelTests () {
		Game.NewUser ();
	}

	[Fact]
	public void LevelListShowsReachedLevelsWithTheirStarsAndCoins () {
		// Level 3 is reached, and levels 1 to 3 hold results of one, two and three stars.
		PlayerPrefs.SetInt ("level", 3);
		PlayerPrefs.SetInt ("levelResult1", 1);
		PlayerPrefs.SetInt ("levelResult2", 2);
		PlayerPrefs.SetInt ("levelResult3", 3);
		PlayerPrefs.SetInt ("totalCoin", 7);
		Game.Load ("level");
		LevelPanelController levels = Game.Find<LevelPanelController> ();
		Assert.Equal ("3", levels.levelText.text);
		Assert.Equal ("7", levels.totalCoinText.text);
		// A one-star result lights only the middle star of the three. Two stars light the first
		// two, and three stars light all of them.
		bool[][] lit = { new[] { false, true, false }, new[] { true, true, false }, new[] { true, true, true } };
		for (int n = 0; n < 3; n++) {
			// The star row of level n+1 is the first grandchild of the panel's child n.
			Transform stars = levels.levelsPanel.transform.GetChild (n).GetChild (0).GetChild (0);
			for (int i = 0; i < 3; i++) {
				Assert.Equal (lit [n] [i], stars.GetChild (i).gameObject.activeInHierarchy);
			}
		}
		// The fourth button is past the reached level, so its star group is hidden and its second
		// child is shown. Clicking that button opens no info panel.
		Transform locked = levels.levelsPanel.transform.GetChild (3);
		Assert.False (locked.GetChild (0).gameObject.activeInHierarchy);
		Assert.True (locked.GetChild (1).gameObject.activeInHierarchy);
		Program.Run ("click Level4");
		Assert.False (levels.levelInfoPanel.activeInHierarchy);
	}

	/// <summary>
	/// The columns are: level, owned pieces 3 to 5, then expected colours, goal, lives, countdown,
	/// period, wall and mix. In the last two rows, owning all three pieces raises the lives at
	/// level 45 from 3 to 5 and turns on both wall and mix.
	/// </summary>
	[Theory]
	[InlineData (1, 0, 0, 0, 3, 1, 2, 3, 30, 1, 1)]
	[InlineData (5, 0, 0, 0, 7, 1, 2, 3, 30, 0, 1)]
	[InlineData (9, 0, 0, 0, 4, 2, 2, 5, 30, 0, 0)]
	[InlineData (16, 0, 0, 0, 5, 3, 3, 7, 30, 0, 0)]
	[InlineData (22, 0, 0, 0, 6, 4, 3, 7, 60, 0, 0)]
	[InlineData (27, 0, 0, 0, 7, 5, 3, 7, 60, 0, 0)]
	[InlineData (31, 0, 0, 0, 8, 6, 3, 7, 60, 0, 0)]
	[InlineData (34, 0, 0, 0, 9, 7, 3, 7, 90, 0, 0)]
	[InlineData (36, 0, 0, 0, 10, 8, 3, 7, 90, 0, 0)]
	[InlineData (45, 0, 0, 0, 11, 11, 3, 7, 90, 0, 0)]
	[InlineData (45, 1, 1, 1, 11, 11, 5, 7, 90, 1, 1)]
	public void LevelInfoFollowsTheLevelRangesAndBoughtPieces (int level, int buy3, int buy4, int buy5, int colors, int goal, int lives, int countdown, int period, int wall, int mix) {
		PlayerPrefs.SetInt ("level", level);
		PlayerPrefs.SetInt ("buyCheese3", buy3);
		PlayerPrefs.SetInt ("buyCheese4", buy4);
		PlayerPrefs.SetInt ("buyCheese5", buy5);
		Game.Load ("level");
		LevelPanelController levels = Game.Find<LevelPanelController> ();
		Program.Run ("click Level" + level);
		Assert.True (levels.levelInfoPanel.activeInHierarchy);
		Assert.Equal ("Level " + level, levels.levelInfoText.text);
		// The info texts are parsed with int.Parse, so each must hold a bare number.
		Assert.Equal (new[] { colors, goal, lives, countdown, period }, new[] { levels.sourceColorText, levels.targetColorText, levels.lifeFeatureText, levels.timerFeatureText, levels.timeFeatureText }.Select (t => int.Parse (t.text)));
		// Opening the info also stores the round's settings. The goal is stored under hazardCount.
		Assert.Equal (new[] { level, colors, goal, lives, wall, mix }, new[] { "selectedLevel", "colorCount", "hazardCount", "lifeCount", "isWallActive", "isMixActive" }.Select (PlayerPrefs.GetInt));
		// The period is stored twice, as gamePeriod and as defaultGamePeriod.
		Assert.Equal (new float[] { countdown, period, period }, new[] { "timeLeft", "gamePeriod", "defaultGamePeriod" }.Select (PlayerPrefs.GetFloat));
		Program.Run ("click CloseInfo");
		Assert.False (levels.levelInfoPanel.activeInHierarchy);
	}

	[Fact]
	public void PlayShowsLoadingThenLoadsMainAfterASecond () {
		Game.Load ("level");
		LevelPanelController levels = Game.Find<LevelPanelController> ();
		Program.Run ("click Level1");
		Program.Run ("click Play");
		// Loading the next scene waits about a second. At 0.9 s the level scene is still loaded,
		// and by 1.1 s scene 2 has replaced it.
		Assert.True (levels.loadingImage.activeInHierarchy);
		Assert.Equal ("Loading...", Game.Find<LocalizationUpdate> ().loadingText.text);
		Program.Run ("wait 0.9");
		Assert.Equal (1, Application.loadedLevel);
		Program.Run ("wait 0.2");
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void EscapeLoadsTheMenu () {
		Game.Load ("level");
		// Escape reaches scene 0 within the single 0.02 s step.
		Program.Run ("key escape");
		Program.Run ("wait 0.02");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void ShopShowsOwnedPiecesAndEnablesOnlyAffordableOnes () {
		// There are 40 coins, and piece 1 is owned, so its show panel appears in place of its buy
		// panel. Of buy buttons 1 to 4, only button 1 can be pressed.
		PlayerPrefs.SetInt ("totalCoin", 40);
		PlayerPrefs.SetInt ("buyCheese1", 1);
		Game.Load ("level");
		ShopController shop = Game.Find<ShopController> ();
		Program.Run ("click Shop");
		Assert.True (shop.showPanels [0].activeInHierarchy);
		Assert.False (shop.buyPanels [0].activeInHierarchy);
		Assert.Equal (new[] { true, false, false, false }, new[] { 1, 2, 3, 4 }.Select (i => shop.buyButtons [i].GetComponent<Button> ().interactable));
		// BuyRoke is not interactable, so clicking it leaves the 40 coins untouched.
		Program.Run ("click BuyRoke");
		Assert.Equal (40, PlayerPrefs.GetInt ("totalCoin"));
		Program.Run ("click CloseShop");
		Assert.False (shop.shopPanel.activeInHierarchy);
	}

	[Fact]
	public void BuyingAPieceTakesItsCoinsAndOwnsIt () {
		PlayerPrefs.SetInt ("totalCoin", 50);
		Game.Load ("level");
		ShopController shop = Game.Find<ShopController> ();
		Program.Run ("click Shop");
		// The Knight costs 20 coins, taking the total from 50 to 30.
		Program.Run ("click BuyKnight");
		Assert.Equal (30, PlayerPrefs.GetInt ("totalCoin"));
		Assert.Equal (1, PlayerPrefs.GetInt ("buyCheese1"));
		Assert.Equal ("30", shop.totalCoinText.text);
		Assert.True (shop.showPanels [0].activeInHierarchy);
		Assert.True (shop.infoPanel.activeInHierarchy);
		Assert.Equal ("Purchase is made", shop.infoText.text);
		// The purchase notice hides itself within 2.1 s.
		Program.Run ("wait 2.1");
		Assert.False (shop.infoPanel.activeInHierarchy);
		// With only 30 coins left, clicking BuyBishop spends nothing.
		Program.Run ("click BuyBishop");
		Assert.Equal (30, PlayerPrefs.GetInt ("totalCoin"));
	}

	[Fact]
	public void PiecesPanelOpensBuyHelpThatPausesAndLeadsToTheStore () {
		PlayerPrefs.SetInt ("buyCheese1", 1);
		Game.Load ("level");
		BuyHelpController help = Game.Find<BuyHelpController> ();
		Program.Run ("click KnightLocked");
		// Once the Knight is owned, its panel shows as Available and pauses the game by setting
		// Time.timeScale to 0. Closing the panel sets the scale back to 1.
		Program.Run ("click Knight");
		Assert.True (help.activePanel.activeInHierarchy);
		Assert.Equal ("Available", help.availableText.text);
		Assert.Equal (0f, Time.timeScale);
		Program.Run ("click CloseBuyHelp");
		Assert.False (help.helpBuyPanel.activeInHierarchy);
		Assert.Equal (1f, Time.timeScale);
		Program.Run ("click BishopLocked");
		Assert.True (help.passivePanel.activeInHierarchy);
		Assert.Equal ("Not available", help.notAvailableText.text);
		// The Bishop is not owned, so GoToStore closes the help, opens the shop and restores the
		// time scale.
		Program.Run ("click GoToStore");
		Assert.False (help.helpBuyPanel.activeInHierarchy);
		Assert.True (help.shopPanel.activeInHierarchy);
		Assert.Equal (1f, Time.timeScale);
	}
}
