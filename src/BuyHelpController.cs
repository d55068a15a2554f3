/*
 * Shows a help popup over a dimming tint, filling its texts from the LocalizationUpdate that Start
 * finds, and pauses game time while it is open. Closing it, or choosing the store, hides both and
 * sets time back to normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyHelpController : MonoBehaviour {
	
	LocalizationUpdate localizationUpdate;

	public GameObject helpBuyPanel;
	public GameObject backTint;
	public Text availableText;
	public Text notAvailableText;
	public Text storeText;

	public GameObject activePanel;
	public GameObject passivePanel;
	
	public GameObject shopPanel;
	public GameObject optionsTint;

	// Use this for initialization
	void Start () {
		localizationUpdate = FindObjectOfType(typeof (LocalizationUpdate)) as LocalizationUpdate;
	}
		
	public void closeHelpPanel(){
		helpBuyPanel.SetActive(false);
		backTint.SetActive(false);
		Time.timeScale = 1;
	}

	public void showHelpPanel(int i){
		// A value of zero or below shows the passive sub-panel instead of the active one.
		if(i > 0){
			availableText.GetComponent<Text> ().text = localizationUpdate.GetText("available");
			activePanel.SetActive(true);
			passivePanel.SetActive(false);
		}else{
			notAvailableText.GetComponent<Text> ().text = localizationUpdate.GetText ("noAvailable");
			activePanel.SetActive(false);
			passivePanel.SetActive(true);
		}
		storeText.GetComponent<Text> ().text = localizationUpdate.GetText ("goToStore");
		backTint.SetActive (true);
		RectTransform rT = backTint.transform as RectTransform;
		// Raising the tint first and then the panel keeps the panel drawn on top of the tint.
		rT.SetAsLastSibling();
		helpBuyPanel.SetActive(true);
		rT = helpBuyPanel.transform as RectTransform;
		rT.SetAsLastSibling();
		// A time scale of 0 freezes time-driven updates until closeHelpPanel or goToStore sets it
		// back to 1.
		Time.timeScale = 0;
	}

	public void goToStore(){
		helpBuyPanel.SetActive(false);
		backTint.SetActive(false);
		shopPanel.SetActive(true);
		optionsTint.SetActive(true);
		Time.timeScale = 1;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
