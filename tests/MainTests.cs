/*
 * Plays rounds of the main scene by passing through the level scene, as a player does, and checks
 * answers, points, stars, lives, video offers, ads and scene changes. Game.Round skips the
 * first-play tips and waits out the countdown until the pieces are hidden. A colour is identified
 * by its material name, which is also the name of its colour button, so a "click" command with a
 * colour name answers with that colour. The "ads off" command makes video loading fail. Results
 * are read from GameController fields, from children taken by index and from PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainTests {

	public MainTests () {
		// Each test gets cleared PlayerPrefs, so commentValue is unset and the first-play tips
		// appear unless a test sets it.
		Game.NewUser ();
	}

	[Fact]
	public void FirstPlayShowsTwoTipsThenTheRoundAndNotAgain () {
		// This test skips Game.Round on purpose, so that the two tips are shown.
		Game.Load ("level");
		Program.Run ("click Level1");
		Program.Run ("click Play");
		Program.Run ("wait 1.1");
		GameController game = Game.Find<GameController> ();
		Program.Run ("wait 1");
		Assert.Equal ("Be careful! Remember the colours of the pieces.", game.firstCommentText.text);
		Program.Run ("click FirstOk");
		Assert.True (game.secondCommentPanel.activeInHierarchy);
		Program.Run ("wait 1");
		Program.Run ("click SecondOk");
		Assert.False (game.secondCommentPanel.activeInHierarchy);
		Assert.Equal ("0/1", game.targetText.text);
		Assert.Equal (3, Game.Pieces ().Count);
		// Loading main directly after the first round shows no tips, because the tips were already
		// answered.
		Game.Load ("main");
		Program.Run ("wait 1.1");
		Assert.False (Game.Find<GameController> ().firstCommentPanel.activeInHierarchy);
		Assert.Equal (3, Game.Pieces ().Count);
	}

	[Fact]
	public void RoundShowsOwnedPiecesCountsDownBehindTheWallAndHidesAfterMixing () {
		// commentValue 1 skips the tips. Owning piece 2 allows Bishops among the Pawns, as the
		// piece-name assertion checks.
		PlayerPrefs.SetInt ("commentValue", 1);
		PlayerPrefs.SetInt ("level", 7);
		PlayerPrefs.SetInt ("buyCheese2", 1);
		Game.Load ("level");
		Program.Run ("click Level7");
		Program.Run ("click Play");
		Program.Run ("wait 1.1");
		GameController game = Game.Find<GameController> ();
		// The button panel holds 40 buttons in two halves of 20. For each index i, exactly one of
		// buttons i and i+20 is active.
		List<GameObject> buttons = Enumerable.Range (0, 40).Select (i => game.buttonPanel.transform.GetChild (i).gameObject).ToList ();
		Assert.Equal (20, buttons.Count (b => b.activeInHierarchy));
		Assert.All (Enumerable.Range (0, 20), i => Assert.NotEqual (buttons [i].activeInHierarchy, buttons [i + 20].activeInHierarchy));
		List<GameObject> pieces = Game.Pieces ();
		// Nine distinct piece colours each have an active button of the same name.
		Assert.Equal (9, pieces.Select (p => p.GetComponent<Image> ().material.name).Distinct ().Count (name => buttons.Any (b => b.name == name && b.activeInHierarchy)));
		Assert.All (pieces, p => Assert.True (p.name.StartsWith ("Pawn") || p.name.StartsWith ("Bishop")));
		// One second after the round appears, the timer shows 3. By 3.8 s it shows Start with the
		// wall up, and 0.4 s later the timer and the wall are both gone, leaving one piece hidden.
		Program.Run ("wait 1");
		Assert.Equal ("3", game.timerText.GetComponent<Text> ().text);
		Program.Run ("wait 2.8");
		Assert.Equal ("Start", game.timerText.GetComponent<Text> ().text);
		Assert.True (game.wallPanel.activeInHierarchy);
		Program.Run ("wait 0.4");
		Assert.False (game.timerPanel.activeInHierarchy);
		Assert.False (game.wallPanel.activeInHierarchy);
		Assert.Single (Game.HiddenColors ());
		// No object is a clone of a clone, which a piece cloned a second time would be.
		Assert.DoesNotContain (UnityEngine.SceneManagement.SceneManager.objects, o => o.name.EndsWith ("(Clone)(Clone)"));
	}

	[Fact]
	public void RightColorShowsThePieceScoresAndMarksTheButton () {
		// Level 9 hides two pieces, so a single right answer shows 1/2.
		GameController game = Game.Round (9);
		string color = Game.HiddenColors () [0];
		Program.Run ("click " + color);
		Assert.DoesNotContain (color, Game.HiddenColors ());
		// The buttons sit in colorList order, so the index of the colour in colorList finds its
		// button.
		GameObject button = game.buttonPanel.transform.GetChild (game.colorList.ToList ().FindIndex (m => m.name == color)).gameObject;
		Assert.Equal ("OK", button.GetComponent<Image> ().sprite.name);
		Assert.False (button.GetComponent<Button> ().interactable);
		Assert.Equal ("1/2", game.targetText.text);
		Assert.Equal ("1", game.mainPointText.text);
		Assert.Equal ("Right!", Game.Find<LocalizationUpdate> ().answerText.text);
		Assert.Equal ("+1p", game.rightPoint.GetComponent<Text> ().text);
		// The answer panel closes within 2.1 s.
		Program.Run ("wait 2.1");
		Assert.False (game.answerPanel.activeInHierarchy);
	}

	[Fact]
	public void WrongColorCostsALifeAndMarksTheButton () {
		// Level 9 starts with 2 lives, so one wrong answer leaves +1. Both pieces remain hidden.
		GameController game = Game.Round (9);
		string color = Game.WrongColor ();
		Program.Run ("click " + color);
		Assert.Equal ("+1", game.lifeText.text);
		GameObject button = game.buttonPanel.transform.GetChild (game.colorList.ToList ().FindIndex (m => m.name == color)).gameObject;
		Assert.Equal ("Wrong", button.GetComponent<Image> ().sprite.name);
		Assert.False (button.GetComponent<Button> ().interactable);
		Assert.Equal ("Wrong!", Game.Find<LocalizationUpdate> ().answerText.text);
		Assert.Equal (2, Game.HiddenColors ().Count);
	}

	[Fact]
	public void AllFoundCompletesTheLevelAndUnlocksTheNext () {
		// Level 1 has a goal of one piece. Winning with no wrong answer and no delay gives three
		// stars and 2 points.
		GameController game = Game.Round (1);
		Game.Win ();
		Assert.True (game.completedPanel.activeInHierarchy);
		Assert.True (game.thirdStar.activeInHierarchy);
		Assert.Equal ("+2p", game.completedPointText.text);
		Assert.Equal ("2", game.completedTotalText.text);
		// This is the first game played, so no reward video is offered.
		Assert.False (Game.Find<LevelController> ().rewardPanel.activeInHierarchy);
		Assert.Equal (new[] { 2, 3, 2, 1, 1, 2 }, new[] { "level", "levelResult1", "totalCoin", "totalWinCount", "totalGameCount", "firstScore" }.Select (PlayerPrefs.GetInt));
		// Next returns to the level scene, where level 2 is now open.
		Program.Run ("click Next");
		Program.Run ("click Level2");
		Assert.True (Game.Find<LevelPanelController> ().levelInfoPanel.activeInHierarchy);
	}

	[Fact]
	public void LivesOutOffersAVideoThatGivesOneLife () {
		// Level 1 has 2 lives, so two wrong answers use them up and the video offer appears.
		GameController game = Game.Round (1);
		Program.Run ("click " + Game.WrongColor ());
		Program.Run ("click " + Game.WrongColor ());
		Assert.True (game.videoPanel.activeInHierarchy);
		Program.Run ("wait 1");
		// After 1 s the offer's slider stands at about 50.
		Assert.InRange (game.videoSlider.GetComponent<Slider> ().value, 45f, 55f);
		// Watching the video gives back one life, so the round can still be won.
		Program.Run ("click PlusLife");
		Program.Run ("wait 0.1");
		Assert.False (game.videoPanel.activeInHierarchy);
		Assert.Equal ("+1", game.lifeText.text);
		Game.Win ();
		Assert.True (game.completedPanel.activeInHierarchy);
	}

	[Fact]
	public void TimeOverFailsWithEachHiddenPieceMarked () {
		GameController game = Game.Round (9);
		List<string> hidden = Game.HiddenColors ();
		// The colours are taken in Pieces order, and the failed panel's result and mark rows
		// follow the same order.
		List<string> colors = Game.Pieces ().ConvertAll (p => p.GetComponent<Image> ().material.name);
		Program.Run ("click " + hidden [0]);
		// Level 9 has a 30-second period, so the round fails with one piece found and one still
		// hidden.
		Program.Run ("wait 30");
		Assert.True (game.failedPanel.activeInHierarchy);
		Assert.Equal ("Failed", game.failedText.GetComponent<Text> ().text);
		Assert.Equal (1, PlayerPrefs.GetInt ("totalLostCount"));
		for (int i = 0; i < colors.Count; i++) {
			Transform mark = game.trueFalsePanel.transform.GetChild (i);
			Assert.Equal (colors [i], game.failedResultPanel.transform.GetChild (i).GetComponent<Image> ().material.name);
			// Mark child 0 is lit only for the found colour, and child 1 only for the colour that
			// was never found.
			Assert.Equal (colors [i] == hidden [0], mark.GetChild (0).gameObject.activeInHierarchy);
			Assert.Equal (colors [i] == hidden [1], mark.GetChild (1).gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void RestartLevelsHomeAndEscapeLoadTheirScenes () {
		GameController game = Game.Round (1);
		Program.Run ("wait 30");
		Program.Run ("click Retry");
		Assert.Equal (2, Application.loadedLevel);
		// Retry reloads scene 2 with a new controller rather than reusing the old round.
		Assert.NotSame (game, Game.Find<GameController> ());
		// The 35 s wait covers the retried round's start, its countdown and its 30-second period
		// before Home is clicked.
		Program.Run ("wait 35");
		Program.Run ("click Home");
		Assert.Equal (0, Application.loadedLevel);
		Game.Round (1);
		Program.Run ("wait 30");
		Program.Run ("click Levels");
		Assert.Equal (1, Application.loadedLevel);
		Game.Round (1);
		// Escape during a round goes back to the level scene, scene 1.
		Program.Run ("key escape");
		Program.Run ("wait 0.02");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void RewardedVideoGivesThreeCoinsOrTheLoadError () {
		// One game already played makes the finished game the second, so the win offers a reward
		// video.
		PlayerPrefs.SetInt ("totalGameCount", 1);
		GameController game = Game.Round (1);
		Game.Win ();
		Program.Run ("click WatchReward");
		Program.Run ("wait 0.1");
		// The reward adds 3 coins to the 2 from the win, making 5.
		Assert.Equal (5, PlayerPrefs.GetInt ("totalCoin"));
		Assert.Equal ("5", game.completedTotalText.text);
		Assert.Equal ("Earn point +3p", game.errorText.text);
		Assert.False (Game.Find<LevelController> ().rewardPanel.activeInHierarchy);
		Program.Run ("click ErrorOk");
		Assert.False (game.errorPanel.activeInHierarchy);

		PlayerPrefs.SetInt ("totalGameCount", 1);
		// With ads off, the video fails to load after about 3 s. The total becomes 7, from 5 plus
		// the 2 won, and no failed panel follows the error.
		Program.Run ("ads off");
		game = Game.Round (1);
		Game.Win ();
		Program.Run ("click WatchReward");
		Program.Run ("wait 3.1");
		Assert.Equal ("The video could not be loaded.", game.errorText.text);
		Assert.Equal (7, PlayerPrefs.GetInt ("totalCoin"));
		Program.Run ("click ErrorOk");
		Assert.False (game.errorPanel.activeInHierarchy);
		Assert.False (game.failedPanel.activeInHierarchy);
	}

	[Fact]
	public void HelpPausesAndResumesTheRound () {
		GameController game = Game.Round (1);
		Program.Run ("click Help");
		// While Help is open the clock text does not change. After it closes, the clock moves
		// again.
		string time = game.timeText.text;
		Program.Run ("wait 1");
		Assert.Equal (time, game.timeText.text);
		Program.Run ("click CloseHelp");
		Program.Run ("wait 1");
		Assert.NotEqual (time, game.timeText.text);
	}

	// rules

	[Fact]
	public void PointsArePieceValueTimesCatches () {
		// These are the points each piece is worth when caught.
		Dictionary<string, int> values = new Dictionary<string, int> { { "Pawn", 1 }, { "Knight", 3 }, { "Bishop", 4 }, { "Roke", 5 }, { "King", 9 }, { "Queen", 12 } };
		for (int i = 1; i <= 5; i++) {
			PlayerPrefs.SetInt ("buyCheese" + i, 1);
		}
		// Owning pieces 1 to 5 lets level 45 use every piece, and 11 of them are hidden.
		GameController game = Game.Round (45);
		List<GameObject> hidden = Game.Pieces ().FindAll (p => !p.activeInHierarchy);
		Assert.Equal (11, hidden.Count);
		int point = 0;
		for (int k = 0; k < hidden.Count; k++) {
			Program.Run ("click " + hidden [k].GetComponent<Image> ().material.name);
			// The k-th catch scores the piece's value times k. A Knight caught third adds 3 × 3 =
			// 9. The "(Clone)" suffix is removed from the instance name to look up its value.
			point += values [hidden [k].name.Replace ("(Clone)", "")] * (k + 1);
			Assert.Equal (point.ToString (), game.mainPointText.text);
		}
	}

	/// <summary>
	/// A wrong answer costs one star. Waiting 10 s more costs another and lowers the completion
	/// points from +2p to +1p.
	/// </summary>
	[Theory]
	[InlineData (false, false, 3)]
	[InlineData (true, false, 2)]
	[InlineData (true, true, 1)]
	public void StarsForTimeBonusAndNoLifeLost (bool lifeLost, bool slow, int stars) {
		GameController game = Game.Round (1);
		if (lifeLost) {
			Program.Run ("click " + Game.WrongColor ());
		}
		if (slow) {
			Program.Run ("wait 10");
		}
		Game.Win ();
		Assert.Equal (new[] { true, stars > 1, stars > 2 }, new[] { game.firstStar, game.secondStar, game.thirdStar }.Select (s => s.activeInHierarchy));
		Assert.Equal (stars, PlayerPrefs.GetInt ("levelResult1"));
		Assert.Equal (slow ? "+1p" : "+2p", game.completedPointText.text);
	}

	[Fact]
	public void ReachedLevelAndLevelResultOnlyRise () {
		// Here a two-star win of level 1 stores neither a lower reached level nor a lower result.
		PlayerPrefs.SetInt ("level", 5);
		PlayerPrefs.SetInt ("levelResult1", 3);
		Game.Round (1);
		Program.Run ("click " + Game.WrongColor ());
		Game.Win ();
		Assert.Equal (5, PlayerPrefs.GetInt ("level"));
		Assert.Equal (3, PlayerPrefs.GetInt ("levelResult1"));
	}

	/// <summary>
	/// A level 1 win scores 2. From 5, 1, 0 the new score takes second place and pushes 1 down to
	/// third, giving 5, 2, 1. From 5, 4, 3 it ranks below all three, so nothing changes.
	/// </summary>
	[Theory]
	[InlineData (1, 0, 0, 2, 1, 0)]
	[InlineData (5, 1, 0, 5, 2, 1)]
	[InlineData (5, 3, 1, 5, 3, 2)]
	[InlineData (5, 4, 3, 5, 4, 3)]
	public void HighScoresShiftDown (int first, int second, int third, int newFirst, int newSecond, int newThird) {
		PlayerPrefs.SetInt ("firstScore", first);
		PlayerPrefs.SetInt ("secondScore", second);
		PlayerPrefs.SetInt ("thirdScore", third);
		Game.Round (1);
		Game.Win ();
		Assert.Equal (new[] { newFirst, newSecond, newThird }, new[] { "firstScore", "secondScore", "thirdScore" }.Select (PlayerPrefs.GetInt));
	}

	/// <summary>
	/// videoNotWatched grows by one each game, and ads must be active for an interstitial. Going
	/// from 2 to 3 logs "Ad shown", while going from 4 to 5 logs the AdMob message. Going from 3 to
	/// 4, or having inactive ads, logs neither.
	/// </summary>
	[Theory]
	[InlineData (2, 1, "Ad shown")]
	[InlineData (4, 1, "AdMob: no interstitial")]
	[InlineData (2, 0, null)]
	[InlineData (3, 1, null)]
	public void InterstitialAfterTheThirdAndFifthGameWhenAdsAreActive (int gamesBefore, int adsIsActive, string shown) {
		PlayerPrefs.SetInt ("videoNotWatched", gamesBefore);
		PlayerPrefs.SetInt ("adsIsActive", adsIsActive);
		Game.Round (1);
		StringWriter log = new StringWriter ();
		TextWriter error = System.Console.Error;
		// Both ad paths log to Console.Error, so it is captured for the win and the 1.1 s after
		// it. It is then restored so that later tests write to the real stream.
		System.Console.SetError (log);
		Game.Win ();
		Program.Run ("wait 1.1");
		System.Console.SetError (error);
		Assert.Equal (gamesBefore + 1, PlayerPrefs.GetInt ("videoNotWatched"));
		Assert.Equal (shown != null, log.ToString ().Contains ("Ad shown") || log.ToString ().Contains ("AdMob"));
		if (shown != null) {
			Assert.Contains (shown, log.ToString ());
		}
	}

	[Fact]
	public void VideoOfferNotWatchedFailsAndIsOfferedOnlyOnceARound () {
		GameController game = Game.Round (1);
		Program.Run ("click " + Game.WrongColor ());
		Program.Run ("click " + Game.WrongColor ());
		// A life from a watched video is offered once per round. The third wrong answer fails the
		// round straight away.
		Program.Run ("click PlusLife");
		Program.Run ("wait 0.1");
		Program.Run ("click " + Game.WrongColor ());
		Program.Run ("wait 0.1");
		Assert.False (game.videoPanel.activeInHierarchy);
		Assert.True (game.failedPanel.activeInHierarchy);

		game = Game.Round (1);
		Program.Run ("click " + Game.WrongColor ());
		Program.Run ("click " + Game.WrongColor ());
		// If the offer is left alone, it closes within 2.1 s and the round fails.
		Program.Run ("wait 2.1");
		Assert.False (game.videoPanel.activeInHierarchy);
		Assert.True (game.failedPanel.activeInHierarchy);
	}

	[Fact]
	public void VideoNotLoadedShowsTheErrorThenTheFailedPanelOnce () {
		Program.Run ("ads off");
		GameController game = Game.Round (1);
		Program.Run ("click " + Game.WrongColor ());
		Program.Run ("click " + Game.WrongColor ());
		Program.Run ("click PlusLife");
		// With ads off, the error appears after about 3 s with errorID 4, and the video panel
		// stays open behind it.
		Program.Run ("wait 3.1");
		Assert.Equal ("The video could not be loaded.", game.errorText.text);
		Assert.Equal (4, PlayerPrefs.GetInt ("errorID"));
		Assert.True (game.videoPanel.activeInHierarchy);
		// Confirming the error closes both panels, shows the failed panel, sets errorID to 1 and
		// counts the game once.
		Program.Run ("click ErrorOk");
		Program.Run ("wait 0.1");
		Assert.False (game.errorPanel.activeInHierarchy);
		Assert.False (game.videoPanel.activeInHierarchy);
		Assert.True (game.failedPanel.activeInHierarchy);
		Assert.Equal (1, PlayerPrefs.GetInt ("errorID"));
		Assert.Equal (1, PlayerPrefs.GetInt ("totalGameCount"));
	}
}
