/*
 * Shows a shop of five cheese items with each item's owned or buy state, and lets the player spend
 * coins on them. Start reads the coin total and five purchase flags from PlayerPrefs and sets each
 * item's panels from them. buyCheese takes the price off the stored total, saves the flag,
 * refreshes every item and shows a localized confirmation for two seconds. The price array, the
 * three panel and button arrays and buyCheeseValues all share the same item index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class ShopController : MonoBehaviour {

	public GameObject shopPanel;
	public GameObject optionsTint;
	public GameObject[] showPanels;
	public GameObject[] buyPanels;
	public GameObject[] buyButtons;
	/// <summary>
	/// Cached coin count. buyCheese reads it again from PlayerPrefs before subtracting.
	/// </summary>
	private int totalCoin;

	/// <summary>
	/// Item prices. setPanelViews loops over this array's length but indexes a five-entry flag
	/// array, so it must not have more than five entries.
	/// </summary>
	public int[] cheeseValues ;
	private int buyCheese1;
	private int buyCheese2;
	private int buyCheese3;
	private int buyCheese4;
	private int buyCheese5;
	/// <summary>
	/// In-memory copy of the five ownership flags, where nonzero means owned. buyCheese sets an
	/// entry to 1 alongside the saved key.
	/// </summary>
	private int[] buyCheeseValues;

	private PanelController panelController;
	public GameObject infoPanel;
	public Text infoText;
	private LocalizationUpdate localizationUpdate;

	public Text totalCoinText;

	// Use this for initialization
	void Start () {
		panelController  =  (PanelController)FindObjectOfType(typeof(PanelController));
		// PlayerPrefs.GetInt returns 0 for a missing key, so a new player starts with 0 coins and
		// owns nothing.
		totalCoin=PlayerPrefs.GetInt ("totalCoin");
		if(totalCoin==0)
		{
			totalCoin=0;
		}
		buyCheese1=PlayerPrefs.GetInt ("buyCheese1");
		if(buyCheese1==0)
		{
			buyCheese1=0;
		}
		buyCheese2=PlayerPrefs.GetInt ("buyCheese2");
		if(buyCheese2==0)
		{
			buyCheese2=0;
		}
		buyCheese3=PlayerPrefs.GetInt ("buyCheese3");
		if(buyCheese3==0)
		{
			buyCheese3=0;
		}
		buyCheese4=PlayerPrefs.GetInt ("buyCheese4");
		if(buyCheese4==0)
		{
			buyCheese4=0;
		}
		buyCheese5=PlayerPrefs.GetInt ("buyCheese5");
		if(buyCheese5==0)
		{
			buyCheese5=0;
		}
		// The array is filled only after all five reads, and setPanelViews depends on it.
		buyCheeseValues = new int[] {buyCheese1,buyCheese2,buyCheese3,buyCheese4,buyCheese5};
		setPanelViews ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowShopPanel()
	{
		shopPanel.SetActive(true);
		optionsTint.SetActive (true);
	}

	void setPanelViews()
	{
		for (int i = 0; i < cheeseValues.Length; i++) {
			setBuyOptionView(i);
		}
	}

	/// <summary>
	/// An owned item shows its display panel. An unowned item shows its buy panel. Example: with
	/// price 50 and 30 coins, the button is disabled and its image alpha is 0.8. With 60 coins it
	/// is clickable and the alpha is 0.
	/// </summary>
	void setBuyOptionView(int i)
	{
		if (buyCheeseValues [i] > 0) {
			showPanels[i].SetActive(true);
			buyPanels[i].SetActive(false);
		} else {
						showPanels[i].SetActive(false);
						buyPanels[i].SetActive(true);
						if(totalCoin>=cheeseValues[i])
						{
							buyButtons[i].GetComponent<Button>().interactable=true;
							Image img = buyButtons[i].GetComponent<Image>();
							Color clr = img.color;
							clr.a = 0f;
							img.color = clr;
						}
						else
						{
							buyButtons[i].GetComponent<Button>().interactable=false;
							Image img = buyButtons[i].GetComponent<Image>();
							Color clr = img.color;
							clr.a = 0.8f;
							img.color = clr;
						}
				}
	}

	public void HideShopPanel()
	{
		shopPanel.SetActive(false);
		optionsTint.SetActive (false);
	}
	/// <summary>
	/// The balance check happens only through the interactable state set in setBuyOptionView.
	/// Example: 120 coins and price 50 saves 70.
	/// </summary>
	public void buyCheese(int i)
	{
		int myCheeseValue = cheeseValues[i];
		totalCoin = PlayerPrefs.GetInt ("totalCoin");
		totalCoin -= myCheeseValue;
		PlayerPrefs.SetInt("totalCoin", totalCoin);
		setCheeseBuyInfo (i);
		buyCheeseValues [i] = 1;
		// Every item is refreshed here, so other buy buttons are disabled if the remaining coins
		// no longer cover their prices.
		setPanelViews ();
		showPanels[i].SetActive(true);
		buyPanels[i].SetActive(false);
		totalCoinText.GetComponent<Text>().text = totalCoin.ToString("0");
		StartCoroutine(TimerWaves());
	}

	/// <summary>
	/// The zero-second wait resumes on the next frame. LocalizationUpdate is looked up lazily, and
	/// the message stays visible for two seconds.
	/// </summary>
	private IEnumerator TimerWaves(){
		yield return new WaitForSeconds(0.0f);
		if (localizationUpdate == null) {
			localizationUpdate =  (LocalizationUpdate)FindObjectOfType(typeof(LocalizationUpdate));
		}
		infoText.GetComponent<Text> ().text = localizationUpdate.GetText ("purchaseIsMade");
		infoPanel.SetActive (true);
		yield return new WaitForSeconds(2.0f);
		infoPanel.SetActive (false);
	}

	/// <summary>
	/// Maps index 0 to 4 onto the keys buyCheese1 to buyCheese5 and saves 1. Any other index writes
	/// nothing.
	/// </summary>
	void setCheeseBuyInfo(int i)
	{
		if (i == 0) {
			buyCheese1=1;
			PlayerPrefs.SetInt("buyCheese1", buyCheese1);
				} 
		else if (i == 1)
			{
			buyCheese2=1;
			PlayerPrefs.SetInt("buyCheese2", buyCheese2);
				}
				else if (i == 2)
					{
					buyCheese3=1;
					PlayerPrefs.SetInt("buyCheese3", buyCheese3);
						}
				else if (i == 3)
						{
						buyCheese4=1;
						PlayerPrefs.SetInt("buyCheese4", buyCheese4);
							}
				else if (i == 4)
							{
							buyCheese5=1;
							PlayerPrefs.SetInt("buyCheese5", buyCheese5);
							}

	}

}
