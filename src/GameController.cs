/*
 * Runs one round of a memory game: colored chess-piece images are shown in a row, some are hidden
 * after a countdown, and the player taps the color buttons matching the hidden pieces. Start
 * either shows two one-time hint panels, where closing the second calls Init, or calls Init
 * directly. Init reads saved settings and level parameters, builds the buttons, the color pool and
 * the pieces, then starts the countdown coroutine, which may shuffle the pieces, hides targetCount
 * of them and sets gameStart. After that, Update runs the round clock and checkColorInVisible
 * handles each tap. A round ends in the completed panel on a full catch, or in the failed panel,
 * possibly after one offer of a video ad for an extra life.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Number of pieces hidden each round; Init replaces it with the level's value, and a round is
	/// won when catchCount reaches it.
	/// </summary>
	int targetCount = 1;
	public Material[] colorList;
	public GameObject buttonPanel;
	public GameObject canvas;
	/// <summary>
	/// Children of buttonPanel in order; SetButtons indexes up to child 39, pairing child i with
	/// child i + 20, so the panel needs at least 40 children.
	/// </summary>
	GameObject[] buttonList;
	public GameObject timerPanel;
	public GameObject[] chessTemplates;
	bool gameOver = false;
	Material selectedMaterial;
	GameObject selectedClone;
	public float startWait;
	public GameObject timerText;
	float timeLeft;
	/// <summary>
	/// Materials already given to pieces, one per piece, never repeated.
	/// </summary>
	List<Material> selectedList;
	List<GameObject> selectedCloneList;
	/// <summary>
	/// Materials of the 20 buttons shown this round; piece colors are drawn only from this pool, so
	/// every hidden color has a visible button.
	/// </summary>
	List<Material> possibleList;
	/// <summary>
	/// Piece clones still on screen; DestroySphere moves the hidden ones out of it into
	/// destroyedList.
	/// </summary>
	List<GameObject> clonedList;
	/// <summary>
	/// Every piece clone in creation order and never shrunk; MixPawns uses it as the shuffle pool
	/// and showFailedPanel lays out the result row from it.
	/// </summary>
	List<GameObject> clonedRefList;
	/// <summary>
	/// Inactive copies made beside each clone, keeping the original material and sprite so MixPawns
	/// can read them while it overwrites the live clones.
	/// </summary>
	List<GameObject> mixList;
	/// <summary>
	/// Hidden pieces; reactivating one marks it as caught, which is what activeInHierarchy is
	/// tested for later.
	/// </summary>
	List<GameObject> destroyedList;
	/// <summary>
	/// chessTemplates[0] plus each template whose purchase flag is set.
	/// </summary>
	List<GameObject> availableChessTemplates;
	public Text timeText;
	public Text targetText;
	bool gameStart = false;
	int catchCount = 0;
	int missCount = 0;
	public Text lifeText;
	bool isWin = false;
	public GameObject answerPanel;
	public GameObject rightImage;
	public GameObject wrongImage;
	LevelController levelController;
	float gamePeriod;
	int lifeCount;
	int[] buyCheeseValues;
	GameObject pawnTemplate;
	int point;
	int totalCoin;
	AudioSource correctSource;
	public AudioSource gameSource;
	public AudioMixer mainMixer;
	float musicLevel;
	float soundLevel;
	LocalizationUpdate localizationUpdate;
	UnityAdManager unityAdManager;
	/// <summary>
	/// Number of answer popups still running; the popup panel closes only when the last one ends.
	/// </summary>
	int isRecursiveAttact;
	public Sprite deleteSprite;
	public Sprite wrongSprite;
	public Sprite okSprite;
	public GameObject videoPanel;
	public GameObject videoSlider;
	/// <summary>
	/// Seconds the extra-life offer stays open; the slider shows it times 50, so 2 seconds start
	/// the slider at 100.
	/// </summary>
	float videoPanelTime = 2.0f;
	bool isGamePaused = false;
	bool isVideoWillWatch = false;
	/// <summary>
	/// Allows the extra-life offer only once per round.
	/// </summary>
	bool isVideoPlusAvailable = true; 
	bool isTimePaused = false;
	public GameObject errorPanel;
	public Text errorText;
	public Text okText;
	int commentValue;
	public Animator firstAnimator;
	public GameObject firstCommentPanel;
	public Text firstOkText;
	public Text firstCommentText;
	public Animator secondAnimator;
	public GameObject secondCommentPanel;
	public Text secondOkText;
	public Text secondCommentText;
	public GameObject completedPanel;
	public Text completedLevelText;
	public Text completedText;
	public Text rewardsText;
	public Text pointLabel;
	public Text completedPointText;
	public Text completedLifeLabel;
	public Text completedLifeText;
	public Text completedTotalLabel;
	public Text completedTotalText;
	public Text completedNextLabel;
	public GameObject firstStar;
	public GameObject secondStar;
	public GameObject thirdStar;
	public GameObject failedResultPanel;
	public GameObject trueFalsePanel;
    public GameObject failedPanel;
    public GameObject failedLevelText;
	public GameObject failedText;
	public GameObject failedRewardText;
	public GameObject failedTotalLabel;
	public GameObject failedTotalText;
	public GameObject failedPointLabel;
	public GameObject failedPointText;
	public GameObject failedRetryText;
	public GameObject wallPanel;
	public Text mainPointText;
	public GameObject rightPoint;
	public GameObject wrongPoint;
	/// <summary>
	/// Points gained by the latest correct tap, shown in the answer popup.
	/// </summary>
	int hitPoint;

	public delegate void Action<T>(T value);

	/// <summary>
	/// Finds the scene's controllers, slows the hint animations, and picks the hint path or a
	/// direct start from the saved commentValue flag.
	/// </summary>
	void Start()
	{
		levelController = FindObjectOfType(typeof(LevelController)) as LevelController;
		localizationUpdate = FindObjectOfType(typeof(LocalizationUpdate)) as LocalizationUpdate;
		unityAdManager = FindObjectOfType(typeof(UnityAdManager)) as UnityAdManager;
		firstAnimator.speed = 0.4f;
		secondAnimator.speed = 0.4f;
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run commentValue is 0 and
		// the hints are shown.
		commentValue = PlayerPrefs.GetInt("commentValue");
		if (commentValue == 0) commentValue = 0;
		Application.runInBackground = true;
		if (commentValue < 1)
			ShowComments();
		else
			Init();
	}

	void Init()
	{
        gameOver = false;
		gameStart = false;
		isWin = false;
		totalCoin = PlayerPrefs.GetInt("totalCoin");
		if (totalCoin == 0) totalCoin = 0;
		point = 0;
		// buyCheeseValues must be filled here before SetAvailableChesses reads it further down.
		SetCheessValues();
		targetCount = levelController.getHazardCount();
		Debug.Log(targetCount);
		gamePeriod = levelController.getGamePeriod();
		timeLeft = levelController.getTimeLeft();
		selectedList = new List<Material>();
		selectedCloneList = new List<GameObject>();
		possibleList = new List<Material>();
		clonedList = new List<GameObject>();
		clonedRefList = new List<GameObject>();
		mixList = new List<GameObject>();
		destroyedList = new List<GameObject>();
		availableChessTemplates = new List<GameObject>();
		targetText.GetComponent<Text>().text = catchCount.ToString("0") + "/" + targetCount.ToString("0");
		lifeCount = levelController.getLifeCount();
		lifeText.GetComponent<Text>().text = "+" + lifeCount.ToString("0");
		// SetButtons fills possibleList and SetAvailableChesses fills the template list, and
		// RandomChooseColors needs both, so these calls must stay in this order.
		SetButtons();
		SetVolumes();
		SetAudioSources();
		SetAvailableChesses();
		RandomChooseColors();
		StartCoroutine(TimerWaves());
	}

	void ShowComments()
	{
		if (commentValue == 0)
		{
			StartCoroutine(CommentWaves());
		}
	}

	public void closeFirstCommentPanel()
	{
		startBeep();
		firstCommentPanel.SetActive(false);
		secondCommentPanel.SetActive(true);
		StartCoroutine(CommentWaves2());
	}

	public void closeSecondCommentPanel()
	{
		startBeep();
		secondCommentPanel.SetActive(false);
		Init();
	}

	IEnumerator CommentWaves()
	{
		yield return new WaitForSeconds(startWait);
		firstCommentText.GetComponent<Text>().text = localizationUpdate.GetText("beCareful");
		firstOkText.GetComponent<Text>().text = localizationUpdate.GetText("ok");
		firstCommentPanel.SetActive(true);
	}

	IEnumerator CommentWaves2()
	{
		secondCommentText.GetComponent<Text>().text = localizationUpdate.GetText("selectLostColor");
		secondOkText.GetComponent<Text>().text = localizationUpdate.GetText("ok");
		yield return new WaitForSeconds(startWait);
		secondCommentPanel.SetActive(true);
		// The flag is saved once the second hint appears, so Start skips both hints on later
		// rounds.
		PlayerPrefs.SetInt("commentValue", 1); 
	}

	void SetAudioSources()
	{
		correctSource = buttonPanel.GetComponent<AudioSource>();
	}

	public void startBeep()
	{
		canvas.GetComponent<AudioSource>().Play();
	}

	void SetVolumes()
	{
		musicLevel = PlayerPrefs.GetFloat("musicLevel");
		if (musicLevel == 0) musicLevel = 0f;
		mainMixer.SetFloat("musicVol", musicLevel);
		soundLevel = PlayerPrefs.GetFloat("soundLevel");
		if (soundLevel == 0) soundLevel = 0f;
		mainMixer.SetFloat("sfxVol", soundLevel);
	}

	/// <summary>
	/// For each of 20 pairs, a coin flip shows either child i or child i + 20 and hides the other,
	/// and the shown button's color joins possibleList.
	/// </summary>
	void SetButtons()
	{
		buttonList = new GameObject[buttonPanel.transform.childCount];	
		for(int i=0; i<buttonPanel.transform.childCount; i++)
		{
			buttonList[i] = buttonPanel.transform.GetChild(i).gameObject;
		}
		for (int i = 0; i < 20; i++)
		{
			int cc = UnityEngine.Random.Range(0, 2);
			if(cc == 0)
			{
				buttonList[i].SetActive(true);
				buttonList[i + 20].SetActive(false);
				addItemToPossibleList(buttonList[i].name);
			}
			else
			{
				buttonList[i].SetActive(false);
				buttonList[i + 20].SetActive(true);
				addItemToPossibleList(buttonList[i + 20].name);
			}
		}
	}

	/// <summary>
	/// Matches the button name against the material names in colorList; a name with no matching
	/// material adds nothing and so shrinks the color pool.
	/// </summary>
	void addItemToPossibleList(string n)
	{
		for (int i = 0; i < colorList.Length; i++)
		{
			if (n.Equals(colorList[i].name))
			{
				possibleList.Add(colorList[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Waits startWait, then counts timeLeft down once per frame, since WaitForSeconds(0) resumes
	/// on the next frame. Below 0.3 it shows the start text and raises the wall panel unless
	/// isWallActive is set; below 0 it shuffles unless isMixActive is set, hides the targets,
	/// removes the wall and sets gameStart.
	/// </summary>
	IEnumerator TimerWaves()
	{
		yield return new WaitForSeconds(startWait);
		// SetAsLastSibling draws the panel above the other children of its parent.
		RectTransform theRectTransform = timerPanel.transform as RectTransform; 
		theRectTransform.SetAsLastSibling();
		timerPanel.SetActive(true);
		while (true)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0)
			{
				timerPanel.SetActive(false);
				if (PlayerPrefs.GetInt("isMixActive") < 1)
					MixPawns();
				DestroySphere();
				wallPanel.SetActive(false);
				gameStart = true;
				break;
			}
			else if (timeLeft < 0.3)
			{
				timerText.GetComponent<Text>().fontSize = 10;
				timerText.GetComponent<Text>().text = localizationUpdate.GetText("start");
				if (PlayerPrefs.GetInt("isWallActive") < 1)
				{
					theRectTransform = wallPanel.transform as RectTransform;
					theRectTransform.SetAsLastSibling();
					wallPanel.SetActive(true);
				}
			}
			else
			{
				timerText.GetComponent<Text>().fontSize = 20;
				// The "0" format rounds, so 2.6 seconds left shows as 3.
				timerText.GetComponent<Text>().text = timeLeft.ToString("0");
			}
			yield return new WaitForSeconds(0f);
		}
	}

	/// <summary>
	/// Picks targetCount distinct pieces at random by removing each chosen one from clonedList, so
	/// clonedList must hold at least targetCount entries.
	/// </summary>
	void DestroySphere()
	{
		for(int i=0; i< targetCount; i++)
		{
			int cc = UnityEngine.Random.Range(0, clonedList.Count);
			GameObject clonedObj = clonedList[cc];
			clonedList.RemoveAt(cc);
			clonedObj.SetActive(false);
			destroyedList.Add(clonedObj);
		}
	}

	/// <summary>
	/// Builds a random permutation: for each slot i it retries random indices until it finds one
	/// not yet used, then copies that index's material and sprite from mixList into clonedList[i].
	/// It runs before DestroySphere, so clonedList and clonedRefList hold the same objects in the
	/// same order, and clonedRefList ends up showing the shuffled look too.
	/// </summary>
	void MixPawns()
	{
		for (int i = 0; i < clonedRefList.Count; i++)
		{
			bool h = true;
			while (h)
			{
				int cc = UnityEngine.Random.Range(0, clonedRefList.Count);
				selectedClone = clonedRefList[cc];
				if (!selectedCloneList.Contains(selectedClone))
				{
					selectedCloneList.Add(selectedClone);
					clonedList[i].GetComponent<UnityEngine.UI.Image>().material = mixList[cc].GetComponent<UnityEngine.UI.Image>().material;
					clonedList[i].GetComponent<UnityEngine.UI.Image>().sprite = mixList[cc].GetComponent<UnityEngine.UI.Image>().sprite;
					h = false;
				}
			}
		}
		// The mix copies are needed only as a source during the shuffle, so they are destroyed
		// afterwards.
		for(int j=0; j<mixList.Count; j++)
		{
			Destroy(mixList[j]);
		}
	}

	/// <summary>
	/// For each of the level's source count, picks an unused material by retrying random draws, so
	/// the source count must not exceed the number of distinct colors in possibleList. It then
	/// clones a random available template in that color and places the clone with calculateX.
	/// </summary>
	void RandomChooseColors()
	{
		for(int i=0; i<levelController.getSourceCount(); i++)
		{
			bool flag = true;
			while (flag)
			{
				selectedMaterial = possibleList[UnityEngine.Random.Range(0, possibleList.Count)];
				if (!selectedList.Contains(selectedMaterial))
				{
					selectedList.Add(selectedMaterial);
					flag = false;
				}
			}
			int r = UnityEngine.Random.Range(0, availableChessTemplates.Count);
			pawnTemplate = availableChessTemplates[r];
			lock(pawnTemplate)
			{
				// The template itself receives the material before cloning, so the clone inherits
				// it.
				pawnTemplate.GetComponent<Image>().material = selectedMaterial;
				float cc = calculateX(selectedList.Count);
				Debug.Log("Gelen x: " + cc);
				Vector3 pos = new Vector3(cc, Screen.height / 2, 0);
				Quaternion rotation = Quaternion.identity;
				// Instantiate names the clone after the template, which is what ChangePoint's name
				// prefix test relies on.
				var clone = Instantiate(pawnTemplate);
				clone.transform.localPosition = pos;
				clone.transform.localRotation = rotation;
				// Screen.width / 480 is integer division, so a 960 by 640 screen gives a scale of
				// 2 by 2.
				clone.transform.localScale = new Vector3(Screen.width / 480, Screen.height / 320, 1);
				// With no parent yet, localPosition is a world position, and assigning parent
				// keeps the world position, so pos acts as screen pixels.
				clone.transform.parent = canvas.transform;
				clonedList.Add(clone);
				// Copied after the material is set, so the copy keeps this piece's unshuffled look
				// for MixPawns.
				GameObject mixClone = Instantiate(clone);
				mixClone.SetActive(false);
				mixList.Add(mixClone);
				clonedRefList.Add(clone);
			}
		}
	}

	/// <summary>
	/// Returns the x center of the listSize-th piece (counting from 1), alternating left and right
	/// of screen center in 40-unit steps scaled by Screen.width / 480. With width 480 and 3 pieces,
	/// pieces 1, 2 and 3 land at 240, 280 and 200; with 4 pieces they land at 220, 260, 180 and
	/// 300.
	/// </summary>
	float calculateX(int listSize)
	{
		if (levelController.getSourceCount() % 2 == 0)
		{
			if (listSize % 2 == 0)
			{
				return (Screen.width / 480) * ((listSize / 2f) * 40f - 20f) + (Screen.width / 2);
			}
			else
			{
				return (Screen.width / 480) * (-(listSize / 2f) * 40f) + (Screen.width / 2);
			}
		}
		else
		{
			if (listSize % 2 == 0)
			{
				return (Screen.width / 480) * ((listSize / 2) * 40f) + (Screen.width / 2);
			}
			else
			{
				return (Screen.width / 480) * (-((listSize - 1) / 2f) * 40f) + (Screen.width / 2);
			}
		}
	}

	/// <summary>
	/// Handles a tap on a color button, where col is the button's color name; it is ignored until
	/// the countdown has set gameStart.
	/// </summary>
	public void checkColorInVisible(string col)
	{
		if (gameStart)
		{
			// With no lives left, a tap only restarts the loss path.
			if (lifeCount < 1)
			{
				gameOver = true;
				isWin = false;
				StartCoroutine(showVideoPanel());
			}
			else
			{
				bool found = false;
				startBeep();
				// Colors are unique among pieces, so at most one hidden piece matches; its name is
				// compared with any " (Instance)" suffix removed so that it matches the plain
				// color name.
				for (int i = 0; i < destroyedList.Count; i++)
				{
					if (!destroyedList[i].activeInHierarchy && col.Equals(destroyedList[i].GetComponent<Image>().material.name.Replace(" (Instance)", string.Empty)))
					{
						catchCount = catchCount + 1;
						targetText.GetComponent<Text>().text = catchCount.ToString("0") + "/" + targetCount.ToString("0");
						found = true;
						destroyedList[i].SetActive(true); 
						// hitPoint takes the difference in point across ChangePoint, giving the
						// gain from this catch alone.
						hitPoint = point;
						ChangePoint(destroyedList[i].name);
						hitPoint = point - hitPoint;
						mainPointText.GetComponent<Text>().text = point.ToString("0");
						correctSource.Play();
					    StartCoroutine(showVolumes());
						Debug.Log(EventSystem.current.currentSelectedGameObject.name);
						// The tapped button is the EventSystem's selected object; it gets okSprite
						// and is disabled so it cannot count twice.
						EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite = okSprite;
						EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
					}
				}
				// The win check comes before the life check, so the catch that completes the set
				// always wins.
				if(catchCount == targetCount)
				{
					gameOver = true;
					isWin = true;
					StartCoroutine(ShowTrueDialogAndGameOver());
				}
				else
				{
					if (!found)
					{
						// A miss disables the button with wrongSprite and costs one life.
						EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite = wrongSprite;
						EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
						lifeCount = lifeCount - 1;
						lifeText.GetComponent<Text>().text = "+" + lifeCount.ToString("0");
						missCount = missCount + 1;
					}
					if (lifeCount < 1)
					{
						gameOver = true;
						isWin = false;
						StartCoroutine(showVideoPanel());
					}
					else
					{
						isRecursiveAttact++;
						StartCoroutine(ShowAnswerDialog(found));
					}
				}
			}
		}
	}

	/// <summary>
	/// Lowers gameSource to 0.1 for about one second while the correct sound plays.
	/// </summary>
	IEnumerator showVolumes()
	{
		yield return new WaitForSeconds(0f);
		gameSource.volume = 0.1f;
		yield return new WaitForSeconds(1f);
		gameSource.volume = 1.0f;
	}

	/// <summary>
	/// Reveals every still-hidden piece with wrongSprite.
	/// </summary>
	void showAllMissedValues()
	{
		for(int i=0; i< destroyedList.Count; i++)
		{
			if (!destroyedList[i].activeInHierarchy)
			{
				destroyedList[i].GetComponent<Image>().sprite = wrongSprite;
				destroyedList[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Plays the rewarded video. Setting isVideoWillWatch first ends showVideoPanel's countdown
	/// loop without showing the failed panel. On success the round resumes with exactly one life;
	/// on failure the error panel is shown while the saved errorID is below 5, otherwise the failed
	/// panel.
	/// </summary>
	public void addPlusLife()
	{
		isVideoWillWatch = true;
		unityAdManager.PlayUnityVideoAd(result =>
						  {
							  if (result)
							  {
								  lifeCount = 1;
								  lifeText.GetComponent<Text>().text = "+" + lifeCount.ToString("0");
								  gameOver = false;
								  isGamePaused = false;
								  videoPanel.SetActive(false);
							  }
                              else
                              {
                                    if (PlayerPrefs.GetInt("errorID") < 5)
									  {
                                            RectTransform theRectTransform = errorPanel.transform as RectTransform;
                                            theRectTransform.SetAsLastSibling();
											errorText.GetComponent<Text>().text = localizationUpdate.GetText("loadVideoError");
											okText.GetComponent<Text>().text = localizationUpdate.GetText("ok");
											errorPanel.SetActive(true);
                                  }
                                  else
                                  {
										isGamePaused = false;
										videoPanel.SetActive(false);
										showFailedPanel();
									}
                              }
						  });
	}

	/// <summary>
	/// When the saved errorID is above 1, closing the error ends the round with the failed panel
	/// and stores errorID as 1; otherwise it only hides the error panel.
	/// </summary>
	public void closeErrorPanel()
	{
		startBeep();
		if(PlayerPrefs.GetInt("errorID") > 1)
		{
			isGamePaused = false;
			videoPanel.SetActive(false);
			gameOver = false;
			PlayerPrefs.SetInt("errorID", 1);
			showFailedPanel();
		}
		errorPanel.SetActive(false);
	}

	/// <summary>
	/// The first call opens the extra-life offer, and its slider drains from 100 to 0 over
	/// videoPanelTime seconds. The loop ends when addPlusLife sets isVideoWillWatch, or when time
	/// runs out, which shows the failed panel. Later calls go straight to the failed panel.
	/// </summary>
	IEnumerator showVideoPanel()
	{
		yield return new WaitForSeconds(0f);
		if (isVideoPlusAvailable)
		{
			isVideoPlusAvailable = false;
			RectTransform theRectTransform = videoPanel.transform as RectTransform; 
			theRectTransform.SetAsLastSibling();
			videoPanel.SetActive(true);
			while (!isVideoWillWatch)
			{
				videoPanelTime -= Time.deltaTime;
				if (videoPanelTime < 0)
				{
					videoPanel.SetActive(false);
					showFailedPanel();
					break;
				}
				else
				{
					videoSlider.GetComponent<Slider>().value = videoPanelTime * 50;
				}
				yield return new WaitForSeconds(0f);
			}
		}
		else
		{
			showFailedPanel();
		}
	}

	public void pauseMissValues()
	{
		isTimePaused = true;
	}

	public void playMissValues()
	{
		isTimePaused = false;
	}

	/// <summary>
	/// Shows the final catch's points for one second, then the completed panel.
	/// </summary>
	IEnumerator ShowTrueDialogAndGameOver()
	{
		answerPanel.SetActive(true);
		rightPoint.SetActive(true);
		rightPoint.GetComponent<Text>().text = "+" + hitPoint.ToString("0") + "p";
		wrongPoint.SetActive(false);
		yield return new WaitForSeconds(1f);
		answerPanel.SetActive(false);
		showCompletedPanel();
	}

	/// <summary>
	/// Adds the piece's weight times catchCount, so later catches are worth more: a Knight caught
	/// second adds 3 * 2 = 6. A name matching no prefix adds nothing.
	/// </summary>
	void ChangePoint(string chess)
	{
		if (chess.StartsWith("Pawn"))
		{
			point = point + 1 * catchCount;	
		}
		else if(chess.StartsWith("Knight"))
		{
			point = point + 3 * catchCount;	
		}
		else if (chess.StartsWith("Bishop"))
		{
			point = point + 4 * catchCount;
		}
        else if (chess.StartsWith("Roke"))
		{
			point = point + 5 * catchCount;
		}
        else if (chess.StartsWith("King"))
		{
			point = point + 9 * catchCount;
		}
        else if (chess.StartsWith("Queen"))
		{
			point = point + 12 * catchCount;
		}
	}

	/// <summary>
	/// Shows the right or wrong popup for 2 seconds. With taps at 0 and 1 seconds the counter
	/// reaches 2; at 2 seconds it drops to 1 and the panel stays, and at 3 seconds it drops to 0
	/// and the panel hides.
	/// </summary>
	IEnumerator ShowAnswerDialog(bool t)
	{
		answerPanel.SetActive(true);
		if (t)
		{
			rightPoint.SetActive(true);
			rightPoint.GetComponent<Text>().text = "+" + hitPoint.ToString("0") + "p";
			wrongPoint.SetActive(false);
			localizationUpdate.SetRightText();
		}
		else
		{
			rightPoint.SetActive(false);
			wrongPoint.SetActive(true);
			localizationUpdate.SetWrongText();
		}
		yield return new WaitForSeconds(2f);
		isRecursiveAttact--;
		if(isRecursiveAttact == 0)
		{
			answerPanel.SetActive(false);
		}
	}

    /// <summary>
    /// While a round runs, it counts gamePeriod down and ends the round as a loss when it runs out.
    /// The life check sends the player to the extra-life offer, and its return skips the Escape
    /// check for that frame.
    /// </summary>
    void Update()
    {
		if (gameStart && !gameOver)
		{
			gamePeriod -= Time.deltaTime;
			if (gamePeriod > 0)
			{
				timeText.GetComponent<Text>().text = gamePeriod.ToString("0.0");
			}
			else
			{
				isWin = false;
				gameOver = true;
				showFailedPanel();
			}
			if (lifeCount < 1)
			{
				gameOver = true;
				isWin = false;
				StartCoroutine(showVideoPanel());
				return;
			}
		}
		if(!Application.runInBackground) Application.runInBackground = true;
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Time.timeScale is global and outlives scene loads, so it is reset before leaving.
			Time.timeScale = 1.0f;
			Application.LoadLevel("level");
		}
    }

    /// <summary>
    /// Awards stars: one always, one (plus 1 point) for finishing within 10 seconds, and one when
    /// lifeCount equals the saved "lifeCount", so f is 1 to 3. It unlocks the next level, keeps the
    /// best star count per level, and adds the points to totalCoin.
    /// </summary>
    void showCompletedPanel()
    {
        int f = 0;
        // Elapsed round time: the level's full period minus what is left.
        float t = levelController.getDefaultPeriod() - gamePeriod;
		if(t < 10)
        {
			point = point + 1;
            f = f + 1;
        }
		for(int i=0; i < clonedList.Count; i++)
		{
			Destroy(clonedList[i]);
		}
		for (int i = 0; i < destroyedList.Count; i++)
		{
			Destroy(destroyedList[i]);
		}
        if(lifeCount == PlayerPrefs.GetInt("lifeCount"))
        {
			f++;
        }
        f++;
        firstStar.SetActive(false);
        secondStar.SetActive(false);
        thirdStar.SetActive(false);
        for(int i=0; i<f; i++)
        {
            if(i == 0)
            {
                firstStar.SetActive(true);
            }
            else if(i == 1)
            {
                secondStar.SetActive(true);
            }
            else if(i == 2)
            {
                thirdStar.SetActive(true);
            }
        }
		// The next level is unlocked only when the selected level is the highest reached; for
		// example, saved level 4 with level 4 selected becomes 5.
		if (PlayerPrefs.GetInt("level") <= PlayerPrefs.GetInt("selectedLevel"))
		{
			PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("selectedLevel") + 1);
		}
		if (PlayerPrefs.GetInt("level") == 10)
            completedLifeText.GetComponent<Text>().text = "+" + "1";
		else
			completedLifeText.GetComponent<Text>().text = "-";
        // Stores the star count only if it beats the saved result for this level.
        if (PlayerPrefs.GetInt("levelResult" + PlayerPrefs.GetInt("selectedLevel").ToString("0")) < f)
        {
			PlayerPrefs.SetInt("levelResult" + PlayerPrefs.GetInt("selectedLevel").ToString("0"), f);
        }
		completedLevelText.GetComponent<Text>().text = localizationUpdate.GetText("level") + " " + PlayerPrefs.GetInt("selectedLevel").ToString("0");
		completedText.GetComponent<Text>().text = localizationUpdate.GetText("completed");
		rewardsText.GetComponent<Text>().text = localizationUpdate.GetText("rewards");
		pointLabel.GetComponent<Text>().text = localizationUpdate.GetText("point") + ":";
		completedPointText.GetComponent<Text>().text = "+" + point.ToString("0") + "p";
        completedLifeLabel.GetComponent<Text>().text = localizationUpdate.GetText("life") + ":";
        completedTotalLabel.GetComponent<Text>().text = localizationUpdate.GetText("totalPoint") + ":";
        totalCoin = totalCoin + point;
        completedTotalText.GetComponent<Text>().text = totalCoin.ToString("0");
        completedNextLabel.GetComponent<Text>().text = localizationUpdate.GetText("next");
        completedPanel.SetActive(true);
        levelController.updateLevel(isWin, point);
        PlayerPrefs.SetInt("totalCoin", totalCoin);
    }

    /// <summary>
    /// Fills the result row: child i of failedResultPanel copies piece i's look, and the i-th child
    /// of trueFalsePanel shows child 0 if that piece was hidden and caught, or child 1 if it was
    /// hidden and missed. Both panels need at least one child per piece. Points earned so far still
    /// go into totalCoin.
    /// </summary>
    public void showFailedPanel()
    {
		for (int i = 0; i < clonedRefList.Count; i++)
		{
			failedResultPanel.transform.GetChild(i).gameObject.SetActive(true);
			failedResultPanel.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = clonedRefList[i].GetComponent<Image>().sprite;
			failedResultPanel.transform.GetChild(i).gameObject.GetComponent<Image>().material = clonedRefList[i].GetComponent<Image>().material;
			for (int j = 0; j < destroyedList.Count; j++)
			{
				// Pieces that were never hidden match no destroyedList entry and get neither mark;
				// colors are unique, so each hidden piece matches at most one piece in the row.
				if (clonedRefList[i].GetComponent<Image>().material.name.Equals(destroyedList[j].GetComponent<Image>().material.name))
				{
					if (destroyedList[j].activeInHierarchy)
					{
						trueFalsePanel.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(true);
					}
					else
					{
						trueFalsePanel.transform.GetChild(i).gameObject.transform.GetChild(1).gameObject.SetActive(true);
					}
				}
			}
		}
		for (int i = 0; i < clonedList.Count; i++)
		{
			Destroy(clonedList[i]);
		}
		for (int i = 0; i < destroyedList.Count; i++)
		{
			Destroy(destroyedList[i]);
		}
		failedLevelText.GetComponent<Text>().text = localizationUpdate.GetText("level") + " " + PlayerPrefs.GetInt("selectedLevel").ToString("0");
		failedText.GetComponent<Text>().text = localizationUpdate.GetText("failed");
		failedRewardText.GetComponent<Text>().text = localizationUpdate.GetText("rewards");
		failedPointLabel.GetComponent<Text>().text = localizationUpdate.GetText("point") + ":";
		failedPointText.GetComponent<Text>().text = "+" + point.ToString("0") + "p";
		failedTotalLabel.GetComponent<Text>().text = localizationUpdate.GetText("totalPoint") + ":";
		totalCoin = totalCoin + point;
		failedTotalText.GetComponent<Text>().text = totalCoin.ToString("0");
		failedRetryText.GetComponent<Text>().text = localizationUpdate.GetText("retry");
		failedPanel.SetActive(true);
		levelController.updateLevel(isWin, point);
		PlayerPrefs.SetInt("totalCoin", totalCoin);
    }

    /// <summary>
    /// Reloads the current scene, which runs Start and the whole setup again.
    /// </summary>
    public void RestartGame()
    {
        startBeep();
        Time.timeScale = 1.0f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ReturnLevel()
    {
        startBeep();
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("level");
    }

    public void ReturnHome()
    {
        startBeep();
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// chessTemplates[0] is always available, and template i + 1 is added when purchase flag i is
    /// positive, so chessTemplates needs an entry at i + 1 for each set flag.
    /// </summary>
    void SetAvailableChesses()
    {
		availableChessTemplates.Add(chessTemplates[0]);
        for (int i = 0; i < buyCheeseValues.Length; i++)
        {
            if (buyCheeseValues[i] > 0)
            {
                availableChessTemplates.Add(chessTemplates[i + 1]);
            }
        }
    }

    /// <summary>
    /// Reads the five saved purchase flags in order; a missing key reads as 0, meaning not bought.
    /// </summary>
    void SetCheessValues()
    {
		int buyCheese1 = PlayerPrefs.GetInt("buyCheese1");
		if (buyCheese1 == 0) buyCheese1 = 0;
		int buyCheese2 = PlayerPrefs.GetInt("buyCheese2");
		if (buyCheese2 == 0) buyCheese2 = 0;
		int buyCheese3 = PlayerPrefs.GetInt("buyCheese3");
		if (buyCheese3 == 0) buyCheese3 = 0;
		int buyCheese4 = PlayerPrefs.GetInt("buyCheese4");
		if (buyCheese4 == 0) buyCheese4 = 0;
		int buyCheese5 = PlayerPrefs.GetInt("buyCheese5");
		if (buyCheese5 == 0) buyCheese5 = 0;
		buyCheeseValues = new int[]{ buyCheese1, buyCheese2, buyCheese3, buyCheese4, buyCheese5 };
    }
}
