// The host's scenes: builds the objects of each scene that a script's field or lookup needs, plus the buttons.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Scenes {
	/// <summary>
	/// The LocalizationUpdate of the scene being built; Common replaces it on every build, so Level
	/// and MainScene wire their loading and answer labels into their own scene's instance.
	/// </summary>
	static LocalizationUpdate localization;
	/// <summary>
	/// Index 0 is the pawn; the shop and the piece buttons use indexes 1 to 5 (i + 1), while the
	/// main scene's templates use all six.
	/// </summary>
	static string[] pieces = { "Pawn", "Knight", "Bishop", "Roke", "King", "Queen" };
	/// <summary>
	/// Forty names; the main scene makes one material and one button of each, both named after it.
	/// </summary>
	static string[] colors = {
		"Red", "Green", "Blue", "Yellow", "Orange", "Purple", "Pink", "Brown", "Black", "White",
		"Gray", "Cyan", "Magenta", "Lime", "Olive", "Navy", "Teal", "Maroon", "Silver", "Gold",
		"Beige", "Coral", "Crimson", "Indigo", "Ivory", "Khaki", "Lavender", "Mint", "Peach", "Plum",
		"Salmon", "Tan", "Turquoise", "Violet", "Aqua", "Amber", "Azure", "Bronze", "Cream", "Ruby"
	};

	/// <summary>
	/// The order sets the build indexes, menu 0, level 1 and main 2, which LoadScene (int) and
	/// Application.loadedLevel use.
	/// </summary>
	public static void Register () {
		SceneManager.AddScene ("menu", Menu);
		SceneManager.AddScene ("level", Level);
		SceneManager.AddScene ("main", MainScene);
	}

	/// <summary>
	/// Every scene gets a LocalizationUpdate, an EventSystem, which Program.Click reaches through
	/// EventSystem.current, and a root Canvas, which is returned for the scene's other parts.
	/// </summary>
	static GameObject Common () {
		localization = Make ("LocalizationUpdate", null).AddComponent<LocalizationUpdate> ();
		Make ("EventSystem", null).AddComponent<EventSystem> ();
		return Make ("Canvas", null);
	}

	/// <summary>
	/// Builds the menu: Play, Statistics and Help buttons on the canvas, plus statistics and help
	/// panels that start hidden because Panel deactivates them.
	/// </summary>
	static void Menu () {
		GameObject canvas = Common ();
		PanelController panelController = Make ("PanelController", null).AddComponent<PanelController> ();
		AddButton ("Play", canvas, panelController.playGame);

		IstatisticController istatistic = Make ("IstatisticController", null).AddComponent<IstatisticController> ();
		AddButton ("Statistics", canvas, istatistic.showIstatisticPanel);
		// Each score has a label and a slider; they sit under the hidden panel, so show lists them
		// only once it is active.
		GameObject panel = istatistic.istatisticPanel = Panel ("StatisticsPanel", canvas);
		istatistic.highScoreText = Label ("HighScoreLabel", panel);
		istatistic.firstText = Label ("FirstScore", panel);
		istatistic.firstSlider = Bar ("FirstSlider", panel);
		istatistic.secondText = Label ("SecondScore", panel);
		istatistic.secondSlider = Bar ("SecondSlider", panel);
		istatistic.thirdText = Label ("ThirdScore", panel);
		istatistic.thirdSlider = Bar ("ThirdSlider", panel);
		istatistic.totalIstatistics = Label ("StatisticsLabel", panel);
		istatistic.totalWinLabel = Label ("WinLabel", panel);
		istatistic.winText = Label ("Wins", panel);
		istatistic.winSlider = Bar ("WinSlider", panel);
		istatistic.totalLostLabel = Label ("LostLabel", panel);
		istatistic.lostText = Label ("Losses", panel);
		istatistic.lostSlider = Bar ("LostSlider", panel);
		istatistic.totalGameText = Label ("GameLabel", panel);
		istatistic.totalLabel = Label ("TotalLabel", panel);
		istatistic.totalText = Label ("Games", panel);
		istatistic.totalSlider = Bar ("TotalSlider", panel);
		// The close label is a Text on the button's own object, so show prints the text and
		// [button] on one line.
		istatistic.closeText = AddButton ("CloseStatistics", panel, istatistic.hideIstatisticPanel).AddComponent<Text> ();

		HelpController help = Make ("HelpController", null).AddComponent<HelpController> ();
		AddButton ("Help", canvas, help.showHelpPanel);
		help.helpPanel = Panel ("HelpPanel", canvas);
		AddButton ("CloseHelp", help.helpPanel, help.hideHelpPanel);
	}

	/// <summary>
	/// Builds the level screen: 45 level slots, the level info panel, a loading panel, the shop and
	/// the piece help, with some labels shared by more than one controller.
	/// </summary>
	static void Level () {
		GameObject canvas = Common ();
		LevelPanelController levels = Make ("LevelPanelController", null).AddComponent<LevelPanelController> ();
		levels.levelText = Label ("ReachedLevel", canvas);
		levels.totalCoinText = Label ("Coins", canvas);
		levels.levelsPanel = Make ("Levels", canvas);
		levels.levelsPanel.AddComponent<AudioSource> ();
		levels.levelsPanel.AddComponent<Image> ();
		for (int n = 1; n <= 45; n++) {
			// A copy per iteration: a lambda capturing n itself would share one variable and see
			// 46 after the loop.
			int level = n;
			GameObject slot = Make ("Slot" + n, levels.levelsPanel);
			GameObject unlocked = AddButton ("Level" + n, slot, () => levels.showLevelInfo (level));
			// The LevelN button starts inactive while LockedN stays active, so click LevelN fails
			// until something activates it.
			unlocked.SetActive (false);
			GameObject stars = Make ("Stars", unlocked);
			for (int i = 0; i < 3; i++) {
				Panel ("Star", stars);
			}
			Make ("Locked" + n, slot).AddComponent<Image> ();
		}
		// The info labels live in a hidden panel; its Play button carries its label as a Text on
		// the button object.
		GameObject info = levels.levelInfoPanel = Panel ("LevelInfo", canvas);
		levels.levelInfoText = Label ("LevelInfoText", info);
		levels.colorsText = Label ("ColorsLabel", info);
		levels.sourceColorText = Label ("Colors", info);
		levels.goalText = Label ("GoalLabel", info);
		levels.targetColorText = Label ("Goal", info);
		levels.totalSourceText = Label ("TotalLabel", info);
		levels.lifeFeatureText = Label ("Lives", info);
		levels.featuresText = Label ("FeaturesLabel", info);
		levels.timerFeatureText = Label ("Countdown", info);
		levels.timeFeatureText = Label ("Period", info);
		levels.charactersText = Label ("CharactersLabel", info);
		levels.playText = AddButton ("Play", info, levels.startGame).AddComponent<Text> ();
		AddButton ("CloseInfo", info, levels.hideLevelInfo);
		levels.loadingImage = Panel ("Loading", canvas);
		// The loading label belongs to LocalizationUpdate, not to the level controller, whose
		// loadingImage is only the panel around it.
		localization.loadingText = Label ("LoadingText", levels.loadingImage);

		ShopController shop = Make ("ShopController", null).AddComponent<ShopController> ();
		// The shop writes to the same coin label as the level controller.
		shop.totalCoinText = levels.totalCoinText;
		// Prices by piece index: buy button i shows cheeseValues[i] and calls buyCheese (i), so
		// BuyKnight shows 20 and passes 0, BuyQueen shows 100 and passes 4.
		shop.cheeseValues = new int[] { 20, 40, 60, 80, 100 };
		AddButton ("Shop", canvas, shop.ShowShopPanel);
		shop.optionsTint = Panel ("ShopTint", canvas);
		shop.shopPanel = Panel ("ShopPanel", canvas);
		shop.showPanels = new GameObject[5];
		shop.buyPanels = new GameObject[5];
		shop.buyButtons = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Copied for the lambda, as with level above.
			int piece = i;
			shop.showPanels [i] = Panel ("Owned" + pieces [i + 1], shop.shopPanel);
			shop.buyPanels [i] = Panel ("ForSale" + pieces [i + 1], shop.shopPanel);
			shop.buyButtons [i] = AddButton ("Buy" + pieces [i + 1], shop.buyPanels [i], () => shop.buyCheese (piece));
			shop.buyButtons [i].AddComponent<Text> ().text = shop.cheeseValues [i].ToString ();
		}
		AddButton ("CloseShop", shop.shopPanel, shop.HideShopPanel);
		shop.infoPanel = Panel ("ShopInfo", canvas);
		shop.infoText = Label ("ShopInfoText", shop.infoPanel);

		BuyHelpController buyHelp = Make ("BuyHelpController", null).AddComponent<BuyHelpController> ();
		// The piece help reuses the shop's panel and tint objects rather than making its own.
		buyHelp.shopPanel = shop.shopPanel;
		buyHelp.optionsTint = shop.optionsTint;
		ChessPanelController chess = Make ("ChessPanelController", null).AddComponent<ChessPanelController> ();
		GameObject owned = Make ("Pieces", canvas);
		owned.AddComponent<Image> ();
		chess.activePanels = new GameObject[5];
		chess.passivePanels = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Each piece gets two buttons, the plain-named one opening the help with 1 and the
			// Locked one with 0; both start active, since AddButton hides nothing.
			chess.activePanels [i] = AddButton (pieces [i + 1], owned, () => buyHelp.showHelpPanel (1));
			chess.passivePanels [i] = AddButton (pieces [i + 1] + "Locked", owned, () => buyHelp.showHelpPanel (0));
		}
		buyHelp.backTint = Panel ("BuyHelpTint", canvas);
		buyHelp.helpBuyPanel = Panel ("BuyHelp", canvas);
		buyHelp.activePanel = Panel ("Available", buyHelp.helpBuyPanel);
		buyHelp.availableText = Label ("AvailableText", buyHelp.activePanel);
		buyHelp.passivePanel = Panel ("NotAvailable", buyHelp.helpBuyPanel);
		buyHelp.notAvailableText = Label ("NotAvailableText", buyHelp.passivePanel);
		buyHelp.storeText = AddButton ("GoToStore", buyHelp.helpBuyPanel, buyHelp.goToStore).AddComponent<Text> ();
		AddButton ("CloseBuyHelp", buyHelp.helpBuyPanel, buyHelp.closeHelpPanel);
	}

	/// <summary>
	/// Builds the game screen: labels, the colour buttons, hidden piece templates, tip, completed,
	/// failed, video and error panels, the ad managers and the help.
	/// </summary>
	static void MainScene () {
		GameObject canvas = Common ();
		canvas.AddComponent<AudioSource> ();
		GameController game = Make ("GameController", null).AddComponent<GameController> ();
		game.canvas = canvas;
		game.startWait = 1f;
		game.gameSource = Make ("Music", null).AddComponent<AudioSource> ();
		game.mainMixer = new AudioMixer ();
		game.okSprite = new Sprite { name = "OK" };
		game.wrongSprite = new Sprite { name = "Wrong" };
		game.deleteSprite = new Sprite { name = "Delete" };
		game.timeText = Label ("Time", canvas);
		game.targetText = Label ("Found", canvas);
		game.lifeText = Label ("Lives", canvas);
		game.mainPointText = Label ("Points", canvas);
		game.buttonPanel = Make ("Colors", canvas);
		game.buttonPanel.AddComponent<AudioSource> ();
		game.buttonPanel.AddComponent<Image> ();
		// Parallel to colors: colorList[i] and button i share a name, so click Red calls
		// checkColorInVisible ("Red").
		game.colorList = new Material[colors.Length];
		for (int i = 0; i < colors.Length; i++) {
			// Copied so each lambda keeps its own colour name.
			string color = colors [i];
			game.colorList [i] = new Material { name = color };
			AddButton (color, game.buttonPanel, () => game.checkColorInVisible (color));
		}
		// the piece templates are active in a hidden holder, so that their clones show on the canvas
		GameObject templates = Make ("Templates", null);
		templates.SetActive (false);
		game.chessTemplates = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Template i is pieces[i] with a sprite of the same name, so chessTemplates[0] is the
			// pawn.
			game.chessTemplates [i] = Make (pieces [i], templates);
			game.chessTemplates [i].AddComponent<Image> ().sprite = new Sprite { name = pieces [i] };
		}
		game.timerPanel = Panel ("Timer", canvas);
		// timerText and the failed-panel fields take the label's GameObject, not its Text.
		game.timerText = Label ("TimerText", game.timerPanel).gameObject;
		game.wallPanel = Panel ("Wall", canvas);
		game.answerPanel = Panel ("Answer", canvas);
		// The answer label is wired into LocalizationUpdate, whose SetRightText and SetWrongText
		// fill it.
		localization.answerText = Label ("AnswerText", game.answerPanel);
		game.rightPoint = Label ("RightPoint", game.answerPanel).gameObject;
		game.wrongPoint = Label ("WrongPoint", game.answerPanel).gameObject;

		game.firstCommentPanel = Panel ("FirstTip", canvas);
		game.firstAnimator = game.firstCommentPanel.AddComponent<Animator> ();
		game.firstCommentText = Label ("FirstTipText", game.firstCommentPanel);
		game.firstOkText = AddButton ("FirstOk", game.firstCommentPanel, game.closeFirstCommentPanel).AddComponent<Text> ();
		game.secondCommentPanel = Panel ("SecondTip", canvas);
		game.secondAnimator = game.secondCommentPanel.AddComponent<Animator> ();
		game.secondCommentText = Label ("SecondTipText", game.secondCommentPanel);
		game.secondOkText = AddButton ("SecondOk", game.secondCommentPanel, game.closeSecondCommentPanel).AddComponent<Text> ();

		LevelController levelController = Make ("LevelController", null).AddComponent<LevelController> ();
		GameObject done = game.completedPanel = Panel ("Completed", canvas);
		game.completedLevelText = Label ("CompletedLevel", done);
		game.completedText = Label ("CompletedText", done);
		game.firstStar = Panel ("Star1", done);
		game.secondStar = Panel ("Star2", done);
		game.thirdStar = Panel ("Star3", done);
		game.rewardsText = Label ("RewardsLabel", done);
		game.pointLabel = Label ("PointLabel", done);
		game.completedPointText = Label ("CompletedPoints", done);
		game.completedLifeLabel = Label ("LifeLabel", done);
		game.completedLifeText = Label ("CompletedLife", done);
		game.completedTotalLabel = Label ("TotalLabel", done);
		game.completedTotalText = Label ("CompletedTotal", done);
		game.completedNextLabel = AddButton ("Next", done, game.ReturnLevel).AddComponent<Text> ();
		AddButton ("Restart", done, game.RestartGame);
		AddButton ("Home", done, game.ReturnHome);
		// The reward panel sits in the hidden completed panel, so it shows only when both are
		// active.
		levelController.rewardPanel = Panel ("Reward", done);
		AddButton ("WatchReward", levelController.rewardPanel, levelController.watchRewardedVideo);

		GameObject failed = game.failedPanel = Panel ("Failed", canvas);
		game.failedLevelText = Label ("FailedLevel", failed).gameObject;
		game.failedText = Label ("FailedText", failed).gameObject;
		// Completed and Failed reuse names such as RewardsLabel, Home and Reward; show tells them
		// apart by parent, and click takes the active one.
		game.failedRewardText = Label ("RewardsLabel", failed).gameObject;
		game.failedPointLabel = Label ("PointLabel", failed).gameObject;
		game.failedPointText = Label ("FailedPoints", failed).gameObject;
		game.failedTotalLabel = Label ("TotalLabel", failed).gameObject;
		game.failedTotalText = Label ("FailedTotal", failed).gameObject;
		game.failedResultPanel = Make ("FailedPieces", failed);
		game.trueFalsePanel = Make ("Marks", failed);
		// Eleven piece slots and eleven marks, each mark holding a Found image with the OK sprite
		// and a Missed image with the Wrong sprite, all hidden.
		for (int i = 1; i <= 11; i++) {
			Panel ("Piece" + i, game.failedResultPanel);
			GameObject mark = Make ("Mark" + i, game.trueFalsePanel);
			Panel ("Found" + i, mark).GetComponent<Image> ().sprite = game.okSprite;
			Panel ("Missed" + i, mark).GetComponent<Image> ().sprite = game.wrongSprite;
		}
		game.failedRetryText = AddButton ("Retry", failed, game.RestartGame).AddComponent<Text> ().gameObject;
		AddButton ("Levels", failed, game.ReturnLevel);
		AddButton ("Home", failed, game.ReturnHome);
		levelController.rewardPanel1 = Panel ("Reward", failed);
		AddButton ("WatchPlus", levelController.rewardPanel1, levelController.watchPlusVideo);

		game.videoPanel = Panel ("Video", canvas);
		game.videoSlider = Bar ("VideoSlider", game.videoPanel);
		AddButton ("PlusLife", game.videoPanel, game.addPlusLife);
		UnityAdManager ads = Make ("UnityAdManager", null).AddComponent<UnityAdManager> ();
		Make ("AdMobManager", null).AddComponent<AdMobManager> ();
		// The ad manager's coin field is the completed panel's total label object.
		ads.totalCoinText = game.completedTotalText.gameObject;
		// The error panel, text and OK label are shared by the ad manager and the game controller
		// through chained assignments.
		ads.errorPanel = game.errorPanel = Panel ("Error", canvas);
		ads.errorText = game.errorText = Label ("ErrorText", game.errorPanel);
		ads.okText = game.okText = AddButton ("ErrorOk", game.errorPanel, game.closeErrorPanel).AddComponent<Text> ();

		// This scene's own HelpController, wired to the main-scene show and hide methods.
		HelpController help = Make ("HelpController", null).AddComponent<HelpController> ();
		AddButton ("Help", canvas, help.showHelpPanelInMain);
		help.helpPanel = Panel ("HelpPanel", canvas);
		AddButton ("CloseHelp", help.helpPanel, help.hideHelpPanelInMain);
	}

	/// <summary>
	/// The GameObject constructor adds each object to SceneManager.objects, so everything built
	/// here belongs to the scene being loaded and is cleared at the next load; a null parent makes
	/// a root.
	/// </summary>
	static GameObject Make (string name, GameObject parent) {
		GameObject o = new GameObject (name);
		if (parent != null) {
			o.transform.parent = parent.transform;
		}
		return o;
	}

	static Text Label (string name, GameObject parent) {
		return Make (name, parent).AddComponent<Text> ();
	}

	/// <summary>
	/// An Image object that starts inactive, so it and its whole subtree are skipped by show and by
	/// click until activated.
	/// </summary>
	static GameObject Panel (string name, GameObject parent) {
		GameObject o = Make (name, parent);
		o.AddComponent<Image> ();
		o.SetActive (false);
		return o;
	}

	static GameObject Bar (string name, GameObject parent) {
		GameObject o = Make (name, parent);
		o.AddComponent<Slider> ();
		return o;
	}

	/// <summary>
	/// An Image plus a Button whose onClick is the given action; it has no Text, so callers add one
	/// where a script wants the label.
	/// </summary>
	static GameObject AddButton (string name, GameObject parent, Action onClick) {
		GameObject o = Make (name, parent);
		o.AddComponent<Image> ();
		o.AddComponent<Button> ().onClick = onClick;
		return o;
	}
}
