// The host's scenes: builds the objects of each scene that a script's field or lookup needs, plus the buttons.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Scenes {

	public static void Register () {
		SceneManager.AddScene ("menu", Menu);
		SceneManager.AddScene ("level", () => Common ());
		SceneManager.AddScene ("main", () => Common ());
	}

	static GameObject Common () {
		Make ("LocalizationUpdate", null).AddComponent<LocalizationUpdate> ();
		Make ("EventSystem", null).AddComponent<EventSystem> ();
		return Make ("Canvas", null);
	}

	static void Menu () {
		GameObject canvas = Common ();
		PanelController panelController = Make ("PanelController", null).AddComponent<PanelController> ();
		AddButton ("Play", canvas, panelController.playGame);

		IstatisticController istatistic = Make ("IstatisticController", null).AddComponent<IstatisticController> ();
		AddButton ("Statistics", canvas, istatistic.showIstatisticPanel);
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
		istatistic.closeText = AddButton ("CloseStatistics", panel, istatistic.hideIstatisticPanel).AddComponent<Text> ();

		HelpController help = Make ("HelpController", null).AddComponent<HelpController> ();
		AddButton ("Help", canvas, help.showHelpPanel);
		help.helpPanel = Panel ("HelpPanel", canvas);
		AddButton ("CloseHelp", help.helpPanel, help.hideHelpPanel);
	}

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

	static GameObject AddButton (string name, GameObject parent, Action onClick) {
		GameObject o = Make (name, parent);
		o.AddComponent<Image> ();
		o.AddComponent<Button> ().onClick = onClick;
		return o;
	}
}
