/*
 * Fills and shows a statistics panel from values kept in PlayerPrefs. The three best scores and
 * the win, loss and game totals are written as text, and the labels come from the
 * LocalizationUpdate in the scene. Each count also drives a slider as a percentage. Hiding only
 * deactivates the panel, so the next show call recomputes everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class IstatisticController : MonoBehaviour {

	public Text firstText;
	public Text secondText;
	public Text thirdText;

	public Text winText;
	public Text lostText;
	public Text totalText;

	public Text highScoreText;
	public Text totalIstatistics;
	public Text totalGameText;
	public Text totalWinLabel;
	public Text totalLostLabel;
	public Text totalLabel;
	public Text closeText;


	public GameObject firstSlider;
	public GameObject secondSlider;
	public GameObject thirdSlider;

	public GameObject winSlider;
	public GameObject lostSlider;
	public GameObject totalSlider;

	public GameObject istatisticPanel;

	private LocalizationUpdate localizationUpdate;

	// Use this for initialization
	void Start () {
		// Cached here; showIstatisticPanel looks it up again while it is still null, so the panel
		// also works if shown before Start has run.
		localizationUpdate = FindObjectOfType (typeof(LocalizationUpdate)) as LocalizationUpdate;
	}

	public void showIstatisticPanel() {
		// Keys that were never written read as 0, so a fresh install shows zeros and empty
		// sliders.
		int firstScore = PlayerPrefs.GetInt("firstScore");
		int secondScore = PlayerPrefs.GetInt("secondScore");
		int thirdScore = PlayerPrefs.GetInt("thirdScore");
		int totalWinCount = PlayerPrefs.GetInt("totalWinCount");
		int totalLostCount = PlayerPrefs.GetInt("totalLostCount");
		int totalGameCount = PlayerPrefs.GetInt("totalGameCount");


		firstText.GetComponent<Text>().text = firstScore.ToString("0");
		secondText.GetComponent<Text>().text = secondScore.ToString("0");
		thirdText.GetComponent<Text>().text = thirdScore.ToString("0");
		winText.GetComponent<Text>().text = totalWinCount.ToString("0");
		lostText.GetComponent<Text>().text = totalLostCount.ToString("0");
		totalText.GetComponent<Text>().text = totalGameCount.ToString("0");

		if (localizationUpdate == null) {
			localizationUpdate = FindObjectOfType (typeof(LocalizationUpdate)) as LocalizationUpdate;
		}

		highScoreText.GetComponent<Text> ().text = localizationUpdate.GetText ("highScore");
		totalIstatistics.GetComponent<Text>().text = localizationUpdate.GetText ("totalIstatistics");
		totalGameText.GetComponent<Text> ().text = localizationUpdate.GetText ("totalGame");
		totalWinLabel.GetComponent<Text>().text = localizationUpdate.GetText ("totalWin");
		totalLostLabel.GetComponent<Text> ().text = localizationUpdate.GetText ("totalLost");
		totalLabel.GetComponent<Text> ().text = localizationUpdate.GetText ("total");
		closeText.GetComponent<Text> ().text = localizationUpdate.GetText ("close");

		// Each top score becomes its percentage share of the three together; with 50, 30 and 20
		// the sliders get 50, 30 and 20. Mathf.Max(1, ...) keeps the divisor at least 1, so with
		// no scores all three become 0 instead of dividing by zero.
		firstSlider.GetComponent<Slider>().value =  (firstScore * 100f) / Mathf.Max(1, firstScore + secondScore + thirdScore);
		secondSlider.GetComponent<Slider>().value = (secondScore * 100f) / Mathf.Max(1, firstScore + secondScore + thirdScore);
		thirdSlider.GetComponent<Slider>().value = (thirdScore * 100f) / Mathf.Max(1, firstScore + secondScore + thirdScore);

		// Wins and losses are percentages of all games, e.g. 7 wins in 10 games gives 70; the same
		// guard covers a game count of 0.
		winSlider.GetComponent<Slider>().value = (totalWinCount * 100f) / Mathf.Max(1, totalGameCount);
		lostSlider.GetComponent<Slider>().value = (totalLostCount * 100f) / Mathf.Max(1, totalGameCount);
		// This is 100 once any game is counted and 0 before the first one.
		totalSlider.GetComponent<Slider>().value =  (totalGameCount * 100f) / Mathf.Max(1, totalGameCount);

		// Making the panel the last sibling renders it above the other children of the same
		// parent.
		RectTransform rectTransform = istatisticPanel.transform as RectTransform; // only a RectTransform, if
		// it's a UI element
		rectTransform.SetAsLastSibling();

		istatisticPanel.SetActive (true);
	}

	public void hideIstatisticPanel () {
		istatisticPanel.SetActive (false);
	}


}
