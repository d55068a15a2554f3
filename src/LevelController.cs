/*
 * Keeps the player's progress in PlayerPrefs. Start loads the level, win streak, per-level
 * settings and statistics into fields, using defaults where a key reads 0, which is also what a
 * missing key returns. updateLevel runs when a game ends: it updates the streak and counters,
 * writes them back, refreshes the top three scores, may schedule an ad and toggles the reward
 * panels. The public getters read PlayerPrefs on every call, so they return whatever was stored
 * last rather than the cached fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelController : MonoBehaviour {

	private int level =1;
	private float gamePeriod = 30f;
	private float defaultGamePeriod = 30f;
	private int colorCount = 1;
	private int lifeCount = 2;
	private int hazardCount = 1;
	private int max_level = 36;
	private float timeLeft = 3f;

	/// <summary>
	/// These are set by updateLifeCount and updateGamePeriod when a recalculation changes the
	/// value; nothing in this class clears them.
	/// </summary>
	private bool isLifeCountChange;
	private bool isTimeChange;

    public GameObject rewardPanel;
    public GameObject rewardPanel1;


    private LocalizationUpdate localizationUpdate;

    private int repeatedWin;
	private int totalGameCount;
	private int totalWinCount;
	private int totalLostCount;

	/// <summary>
	/// This is a cached copy of the three best scores, highest first. updateHighScores compares
	/// against these fields, so they must match PlayerPrefs; Start loads them and updateHighScores
	/// reloads them after writing.
	/// </summary>
	private int firstScore;
	private int secondScore;
	private int thirdScore;

    private UnityAdManager unityAdManager;



    // Use this for initialization
    void Start () {
        localizationUpdate = FindObjectOfType(typeof(LocalizationUpdate)) as LocalizationUpdate;
        unityAdManager = FindObjectOfType(typeof(UnityAdManager)) as UnityAdManager;
        // A stored 0 means no level was saved yet, so play starts at level 1.
        level = PlayerPrefs.GetInt("level");
        if (level == 0)
        {
            level = 1;
        }

        repeatedWin = PlayerPrefs.GetInt("repeatedWin");

        // When nothing is stored, the defaults are a 30 second period, 3 seconds timeLeft, 3
        // colours, 1 hazard and 2 lives.
        gamePeriod = PlayerPrefs.GetFloat("gamePeriod");
        if (gamePeriod == 0)
        {
            gamePeriod = 30;
        }

        timeLeft = PlayerPrefs.GetFloat("timeLeft");
        if (timeLeft == 0)
        {
            timeLeft = 3;
        }

        colorCount = PlayerPrefs.GetInt("colorCount");
        if (colorCount == 0)
        {
            colorCount = 3;
        }

        hazardCount = PlayerPrefs.GetInt("hazardCount");
        if (hazardCount == 0)
        {
            hazardCount = 1;
        }

        lifeCount = PlayerPrefs.GetInt("lifeCount");
        if (lifeCount == 0)
        {
            lifeCount = 2;
        }

        //Istatistics

        totalGameCount = PlayerPrefs.GetInt("totalGameCount");
        if (totalGameCount == 0)
        {
            totalGameCount = 0;
        }

        totalWinCount = PlayerPrefs.GetInt("totalWinCount");
        if (totalWinCount == 0)
        {
            totalWinCount = 0;
        }

        totalLostCount = PlayerPrefs.GetInt("totalLostCount");
        if (totalLostCount == 0)
        {
            totalLostCount = 0;
        }

        firstScore = PlayerPrefs.GetInt("firstScore");
        if (firstScore == 0)
        {
            firstScore = 0;
        }

        secondScore = PlayerPrefs.GetInt("secondScore");
        if (secondScore == 0)
        {
            secondScore = 0;
        }

        thirdScore = PlayerPrefs.GetInt("thirdScore");
        if (thirdScore == 0)
        {
            thirdScore = 0;
        }

    }

    // Update is called once per frame
    void Update () {
	    
	}

    //this functions will be called from gamecontroller at game over
    public void updateLevel(bool isWin, int point)
    {
        // A win extends the streak and is counted; checkLevel runs with the streak already raised
        // and saved.
        if (isWin)
        {
            ++repeatedWin;

            totalWinCount++;

            PlayerPrefs.SetInt("totalWinCount", totalWinCount);
            PlayerPrefs.SetInt("repeatedWin", repeatedWin);
            checkLevel();
        }
        else
        {
            repeatedWin = 0;
            totalLostCount++;

            PlayerPrefs.SetInt("totalLostCount", totalLostCount);
            PlayerPrefs.SetInt("repeatedWin", repeatedWin);
        }

        totalGameCount++;
        PlayerPrefs.SetInt("totalGameCount", totalGameCount);

        // This counter is incremented after every game, won or lost, and lives only in
        // PlayerPrefs, not in a field.
        PlayerPrefs.SetInt("videoNotWatched", PlayerPrefs.GetInt("videoNotWatched") +1);

        updateHighScores(point);

        // An ad is scheduled only when the counter is exactly 3 or 5 after this increment and
        // adsIsActive holds 1; ShowAds starts it one second later.
        if (PlayerPrefs.GetInt("videoNotWatched") == 3 || PlayerPrefs.GetInt("videoNotWatched") == 5)
        {
            if (PlayerPrefs.GetInt("adsIsActive") == 1)
            {
                StartCoroutine(ShowAds());
            }

        }

        // The reward panels appear after every second game: the 4th game shows them, the 5th hides
        // them again.
        if(totalGameCount % 2 == 0)
        {
            rewardPanel.SetActive(true);
            rewardPanel1.SetActive(true);
        }
        else
        {
            rewardPanel.SetActive(false); 
            rewardPanel1.SetActive(false);  
        }

    }

    /// <summary>
    /// Inserts the score into the top three by shifting lower entries down. With 50, 40, 30 stored,
    /// 45 gives 50, 45, 40. A score of 50 ties first place and lands second, giving 50, 50, 40. A
    /// score at or below the third changes nothing.
    /// </summary>
    private void updateHighScores(int point)
    {
        if(point > firstScore)
        {
            PlayerPrefs.SetInt("firstScore", point);
            PlayerPrefs.SetInt("secondScore", firstScore);
            PlayerPrefs.SetInt("thirdScore", secondScore);
        }
        else if (point > secondScore)
        {
            PlayerPrefs.SetInt("secondScore", point);
            PlayerPrefs.SetInt("thirdScore", secondScore);
        }
        else if (point > thirdScore)
        {
            PlayerPrefs.SetInt("thirdScore", point);
        }

        // Reloading the fields makes the next call compare against the new ranking.
        firstScore = PlayerPrefs.GetInt("firstScore");
        secondScore = PlayerPrefs.GetInt("secondScore");
        thirdScore = PlayerPrefs.GetInt("thirdScore");
    }


    /// <summary>
    /// Both reward panels are hidden right after requesting the rewarded ad; watchPlusVideo leaves
    /// them as they are.
    /// </summary>
    public void watchRewardedVideo()
    {
        unityAdManager.ShowRewardedAd();
        rewardPanel.SetActive(false);
        rewardPanel1.SetActive(false);
    }

    public void watchPlusVideo()
    {
        unityAdManager.ShowRewardedAd();
    }

    IEnumerator ShowAds()
    {
        yield return new WaitForSeconds(1);
        unityAdManager.ShowAd();
    }

    /// <summary>
    /// Below max_level, a positive streak is cleared in the field and in PlayerPrefs right after
    /// updateLevel raised it. At max_level and above the streak is kept and keeps growing.
    /// </summary>
    private void checkLevel()
    {

        if (level < max_level)
        {
            //clear repeated win count if the player is won. if the repeated win is changed according to player won and player need to won again to pass next level
            if (repeatedWin > 0)
            {
                repeatedWin = 0;

                PlayerPrefs.SetInt("repeatedWin", 0);
            }

        }
    }

    //func increase game period if winning continues
    private void updateGamePeriod()
    {
        float tempGamePeriod = gamePeriod;

        // Levels 1 to 16 get 30 seconds, 17 to 32 get 60, and 33 and up get 90; defaultGamePeriod
        // is stored with the same value. Going from level 16 to 17 changes 30 to 60 and sets
        // isTimeChange.
        if (level > 32)
        {
            gamePeriod = 90f;
            defaultGamePeriod = 90f;

            PlayerPrefs.SetFloat("gamePeriod", gamePeriod);
            PlayerPrefs.SetFloat("defaultGamePeriod", defaultGamePeriod);
        }
        else if (level > 16)
        {
            gamePeriod = 60f;
            defaultGamePeriod = 60f;

            PlayerPrefs.SetFloat("gamePeriod", gamePeriod);
            PlayerPrefs.SetFloat("defaultGamePeriod", defaultGamePeriod);
        }
        else
        {
            gamePeriod = 30f;
            defaultGamePeriod = 30f;

            PlayerPrefs.SetFloat("gamePeriod", gamePeriod);
            PlayerPrefs.SetFloat("defaultGamePeriod", defaultGamePeriod);
        }


        if (tempGamePeriod != gamePeriod)
        {
            isTimeChange = true;
        }
    }

    //func increases color count if winning continues
    private void updateColorCount()
    {

        // Inside each band the colour count rises by one per level from a fixed base: level 5
        // gives 7, level 9 gives 4, level 12 gives 7, level 24 gives 8, level 35 gives 10 and
        // level 37 gives 11.
        if (level >= 36)
        {
            colorCount = level - 36 + 10;
        }
        else if(level >= 34)
        {
            colorCount = level - 34 + 9;
        }
        else if (level >= 31)
        {
            colorCount = level - 31 + 8;
        }

        else if (level >= 27)
        {
            colorCount = level - 27 + 7;
        }
        else if (level >= 22)
        {
            colorCount = level - 22 + 6;
        }
        else if (level >= 16)
        {
            colorCount = level - 16 + 5;
        }
        else if (level >= 9)
        {
            colorCount = level - 9 + 4;
        }
        else
        {
            colorCount = level + 2;
        }

        PlayerPrefs.SetInt("colorCount", colorCount);

    }

    //func increases hazard count if winning continues
    private void updateHazardCount()
    {
        // Hazards use the same level bands as the colour count but one fixed value per band, from
        // 1 below level 9 up to 8 from level 36 on.
        if (level >= 36)
        {
            hazardCount = 8;
        }
        else if (level >= 34)
        {
            hazardCount = 7;
        }
        else if (level >= 31)
        {
            hazardCount = 6;
        }
        else if (level >= 27)
        {
            hazardCount = 5;
        }
        else if (level >= 22)
        {
            hazardCount = 4;
        }
        else if (level >= 16)
        {
            hazardCount = 3;
        }
        else if (level >= 9)
        {
            hazardCount = 2;
        }
        else
        {
            hazardCount = 1;
        }

        PlayerPrefs.SetInt("hazardCount", hazardCount);
    }


    //func increases life count if winning continues
    private void updateLifeCount()
    {
        // Lives are 2 up to level 10, 3 for 11 to 20, 4 for 21 to 30 and 5 above 30.
        // isLifeCountChange is set only when the result differs from the previous value.
        int tempLifeCount = lifeCount;

        if (level > 30)
        {
            lifeCount = 5;
        }
        else if(level > 20)
        {
            lifeCount = 4;
        }
        else if(level > 10)
        {
            lifeCount = 3;
        }
        else
        {
            lifeCount = 2;
        }


        if (tempLifeCount != lifeCount)
        {
            isLifeCountChange = true;
        }

        PlayerPrefs.SetInt("lifeCount", lifeCount);
    }


    //func increases pause time if winning continues
    private void updateTimeLeft()
    {
        // Levels above 10 get 5 seconds and the rest get 3.
        if (level > 10)
        {
            timeLeft = 5f;
        }
        else
        {
            timeLeft = 3f;
        }

        PlayerPrefs.SetFloat("timeLeft", timeLeft);
    }


	/// <summary>
	/// The getters share one pattern: read the key and, if it is 0, return the same default that
	/// Start uses. Here the local variable hides the field, so the field is left unchanged.
	/// </summary>
	public int getLevel() {
		int level = PlayerPrefs.GetInt ("level");
		if (level == 0) {
			level = 1;
		}
		return level;
	}

	public int getSourceCount() {
		int count = PlayerPrefs.GetInt ("colorCount");
		if (count == 0) {
			count = 3;
		}
		return count;
	}

	public int getHazardCount() {
		int count = PlayerPrefs.GetInt ("hazardCount");
		if (count == 0) {
			count = 1;
		}
		return count;
	}

	public float getGamePeriod() {
		float time = PlayerPrefs.GetFloat ("gamePeriod");
		if (time == 0) {
			time = 30;
		}
		return time;
	}

	public float getDefaultPeriod() {
		float time = PlayerPrefs.GetFloat ("defaultGamePeriod");
		if (time == 0) {
			time = 30;
		}
		return time;
	}

	public float getTimeLeft() {
		float time = PlayerPrefs.GetFloat ("timeLeft");
		if (time == 0) {
			time = 3;
		}
		return time;
	}

	public int getLifeCount() {
		int count = PlayerPrefs.GetInt ("lifeCount");
		if (count == 0) {
			count = 2;
		}
		return count;
	}

    /// <summary>
    /// Returns 0 until a first score has been stored.
    /// </summary>
    public int getHighScore()
    {
        int highScore = PlayerPrefs.GetInt("firstScore");
        return highScore;
    }
}
