/*
 * Runs the level selection screen. Start reads the stored level and coin total, shows them, and
 * marks one button per stored level with its saved result. showLevelInfo stores a chosen level and
 * derives its colour, hazard, life, timer and period values. Each of those helpers also writes its
 * result to PlayerPrefs, which is how the settings reach the "main" scene that startGame loads one
 * second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelPanelController : MonoBehaviour {
	public GameObject levelsPanel;
	public Text levelText;
	public Text totalCoinText;

	public GameObject levelInfoPanel;
	public Text levelInfoText;
	public Text targetColorText;
	public Text sourceColorText;
	public Text lifeFeatureText;
	public Text timeFeatureText;
	public Text timerFeatureText;

	public Text colorsText;
	public Text goalText;
	public Text totalSourceText;
	public Text featuresText;
	public Text charactersText;
	public Text playText;
	public GameObject loadingImage;

	LocalizationUpdate localizationUpdate;

	int level = 1;
	int totalCoin = 0;

    /// <summary>
    /// This caps the level used by setLevels, so a stored level above 45 marks only 45 buttons.
    /// </summary>
    int maxLevel = 45;

	GameObject[] buttonList;

    


    // Use this for initialization
    void Start () {
		localizationUpdate = FindObjectOfType (typeof(LocalizationUpdate)) as LocalizationUpdate;

		level = PlayerPrefs.GetInt ("level");
		if (level == 0) {
			level = 1;
		}

		totalCoin = PlayerPrefs.GetInt ("totalCoin");
		if (totalCoin == 0) {
			totalCoin = 0;
		}


		setFields ();

		setLevels ();

        
        
		Debug.Log ("Deneme : " + PlayerPrefs.GetInt ("levelResult1"));
	}

	private void setLevels () {
		// The buttons are the direct children of levelsPanel in hierarchy order, so child i stands
		// for level i + 1.
		buttonList = new GameObject[levelsPanel.transform.childCount];

		for (int i = 0; i < levelsPanel.transform.childCount; i++) {
			buttonList[i] = levelsPanel.transform.GetChild (i).gameObject;
		}


		if (level > maxLevel) {
			level = maxLevel;
		}

		// For each stored level, the button's child 0 is shown and its child 1 hidden.
		for (int i = 0; i < level; i++) {
			buttonList [i].transform.GetChild (0).gameObject.SetActive (true);
			buttonList [i].transform.GetChild (1).gameObject.SetActive (false);

			string key = "levelResult" + (i + 1);
			GameObject iss = buttonList [i].transform.GetChild (0).gameObject;
			// levelResultN is used as a count. Each step j activates one child of the first child
			// of child 0, with the first two swapped: a count of 3 activates children 1, 0 and 2.
			for (int j = 0; j < PlayerPrefs.GetInt (key); j++) {
				
				if (j == 0) {
					iss.transform.GetChild (0).gameObject.transform.GetChild(1).gameObject.SetActive (true);
				} else if (j == 1) {
					iss.transform.GetChild (0).gameObject.transform.GetChild(0).gameObject.SetActive (true);
				} else {
					iss.transform.GetChild (0).gameObject.transform.GetChild(j).gameObject.SetActive (true);
				}
			}

		}

	}

	public void startBeep() {
		levelsPanel.GetComponent<AudioSource> ().Play ();
	}

	private void setFields() {
		levelText.GetComponent<Text>().text = level.ToString("0");
		totalCoinText.GetComponent<Text> ().text = totalCoin.ToString ("0");
	}

	public void startGame () {
		levelInfoPanel.SetActive (false);
		loadingImage.SetActive (true);
		// The loading image and its text are set before the delay, so they stay visible while
		// TimerWaves waits to load the scene.
		localizationUpdate.SetLoadingText ();
		startBeep ();
		StartCoroutine (TimerWaves ());
	}

	IEnumerator TimerWaves () {
		yield return new WaitForSeconds (1f);
		SceneManager.LoadScene ("main");
	}

	public void showLevelInfo (int l) {
		startBeep ();
		// The chosen level is stored under selectedLevel.
		PlayerPrefs.SetInt ("selectedLevel", l);

        levelInfoText.GetComponent<Text>().text = localizationUpdate.GetText("level") + " " + l.ToString("0");
        colorsText.GetComponent<Text>().text = localizationUpdate.GetText("colors");
        goalText.GetComponent<Text>().text = localizationUpdate.GetText("goal");
        totalSourceText.GetComponent<Text>().text = localizationUpdate.GetText("total");
        featuresText.GetComponent<Text>().text = localizationUpdate.GetText("features");
        charactersText.GetComponent<Text>().text = localizationUpdate.GetText("characters");
        playText.GetComponent<Text>().text = localizationUpdate.GetText("play");

        // These calls do more than fill the panel: each writes the level's value to PlayerPrefs.
        // So opening the info panel overwrites the keys that LevelController's getters read.
        sourceColorText.GetComponent<Text>().text = getColorCount(l).ToString("0");
        targetColorText.GetComponent<Text>().text = getHazardCount(l).ToString("0");
        lifeFeatureText.GetComponent<Text>().text = getLifeCount(l).ToString("0");

        timerFeatureText.GetComponent<Text>().text = getTimeLeft(l).ToString("0");
        timeFeatureText.GetComponent<Text>().text = getGamePeriod(l).ToString("0");

        // This stores the score threshold, and calculateWall stores the wall and mix flags.
        int thresholdScore = getThresholdScore(l);
        calculateWall(l);
        levelInfoPanel.SetActive(true);


    }

	public void hideLevelInfo () {
		startBeep ();
		levelInfoPanel.SetActive (false);
	}



	private void calculateWall(int l) {

        // Levels 1 to 3 enable both wall and mix, 4 to 6 only mix, and all others neither. A
        // positive buyCheese5 then forces mix on and buyCheese4 forces wall on, whatever the
        // level.
        if (l == 1 || l == 2 || l == 3) {
			PlayerPrefs.SetInt ("isWallActive", 1);
			PlayerPrefs.SetInt ("isMixActive", 1);
		} else if (l == 4 || l == 5 || l == 6){
			PlayerPrefs.SetInt ("isWallActive", 0);
			PlayerPrefs.SetInt ("isMixActive", 1);
		} else {
			PlayerPrefs.SetInt ("isWallActive", 0);
			PlayerPrefs.SetInt ("isMixActive", 0);
		}

		if (PlayerPrefs.GetInt ("buyCheese5") > 0) {
			PlayerPrefs.SetInt ("isMixActive", 1);
		}  

		if (PlayerPrefs.GetInt ("buyCheese4") > 0) {
			PlayerPrefs.SetInt ("isWallActive", 1);
		}
	}
    



    private int getThresholdScore(int l) {

		int thresholdScore;

		// The threshold is 1 up to level 10, 10 for 11 to 20, 20 for 21 to 30 and 30 above.
		if (l > 30) {
			thresholdScore = 30;
		} else if (l > 20) {
			thresholdScore = 20;
		} else if (l > 10) {
			thresholdScore = 10;
		} else {
			thresholdScore = 1;
		}
		
		PlayerPrefs.SetInt ("thresholdScore", thresholdScore);

		return thresholdScore;
	}


	private float getGamePeriod(int l) {
		float gamePeriod;

		// These are the same bands as LevelController.updateGamePeriod, written to both gamePeriod
		// and defaultGamePeriod.
		if (l > 32) {
			gamePeriod = 90f;
		} else if (l > 16) {
			gamePeriod = 60f;
		} else {
			gamePeriod = 30f;
		}

		PlayerPrefs.SetFloat ("gamePeriod", gamePeriod);
		PlayerPrefs.SetFloat ("defaultGamePeriod", gamePeriod);

		return gamePeriod;
	}

	private int getTimeLeft(int l) {
		int timeLeft = 0;

		// The timer is 3 up to level 8, 5 for 9 to 15 and 7 from 16. It is stored as a float
		// because LevelController.getTimeLeft reads it with GetFloat.
		if (l > 15) {
			timeLeft = 7;
		} else if (l > 8) {
			timeLeft = 5;
		} else {
			timeLeft = 3;
		}

		PlayerPrefs.SetFloat ("timeLeft", timeLeft);

		return timeLeft;
	}

	/// <summary>
	/// Up to level 36 the bands match LevelController.updateColorCount, e.g. level 20 gives 9.
	/// </summary>
	private int getColorCount(int l) {
		int count = 0;

		if (l > 36) {

            count = l - 36 + 2;
		}
		else if (l == 36)
        {
            count = l - 36 + 10;
        }
        else if(l >= 34)
        {
            count = l - 34 + 9;
        }
		else if (l >= 31) {
			count = l - 31 + 8;
		}

		else if (l >= 27) {
			count = l - 27 + 7;
		}else if (l >= 22) {
			count = l - 22 + 6;
		}else if (l >= 16) {
			count = l - 16 + 5;
		}else if (l >= 9) {
			count = l - 9 + 4;
		}
		else {
			count = l + 2;
		}

		PlayerPrefs.SetInt ("colorCount", count);

		return count;
		
	}

	/// <summary>
	/// Up to level 36 the values match LevelController.updateHazardCount.
	/// </summary>
	private int getHazardCount(int l) {
		int count = 0;

        if (l > 36)
        {

            count = l - 36 + 2;
        }
        else if (l == 36)
        {
            count = 8;
        }
        else if (l >= 34)
        {
            count = 7;
        }
        else if (l >= 31)
        {
            count = 6;
        }
        else if (l >= 27)
        {
            count = 5;
        }
        else if (l >= 22)
        {
            count = 4;
        }
        else if (l >= 16)
        {
            count = 3;
        }
        else if (l >= 9)
        {
            count = 2;
        }
        else
        {
            count = 1;
        }

        PlayerPrefs.SetInt ("hazardCount", count);

		return count;
	}

	private int getLifeCount(int l) {
		int lifeCount = 0;

		// The base is 2 lives, or 3 above level 10, plus one each when buyCheese5 and buyCheese3
		// are above 0. Level 12 with both gives 5.
		if (l > 10) {
			lifeCount = 3; 
		} else {
			lifeCount = 2;
		}

		if (PlayerPrefs.GetInt ("buyCheese5") > 0) {
			lifeCount ++;
		}

		if (PlayerPrefs.GetInt ("buyCheese3") > 0) {
			lifeCount += 1;
		}

		PlayerPrefs.SetInt ("lifeCount", lifeCount);

		return lifeCount;
	}

    void Update() {



        // Escape loads the menu scene. runInBackground is switched on whenever it is found off, so
        // the app keeps running without focus.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("menu");
        }
        if (!Application.runInBackground)
        {
            Application.runInBackground = true;
        }



    }

}
