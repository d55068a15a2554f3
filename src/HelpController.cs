using UnityEngine;

public class HelpController : MonoBehaviour {

	public GameObject helpPanel;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showHelpPanel () {
		helpPanel.SetActive (true);
	}

	public void hideHelpPanel () {
		helpPanel.SetActive (false);
	}

	public void showHelpPanelInMain () {
		helpPanel.SetActive (true);
		RectTransform rectTransform = helpPanel.transform as RectTransform; // only a RectTransform, if
																			// it's a UI element
		rectTransform.SetAsLastSibling();
		// Freezes scaled time while help is shown in the main scene; hideHelpPanelInMain restores
		// it to 1.
		Time.timeScale=0;
	}

	public void hideHelpPanelInMain () {
		helpPanel.SetActive (false);
		Time.timeScale = 1;
	}


}
