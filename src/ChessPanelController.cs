/*
 * Loads five saved purchase counts at startup and shows, for each index, either its active or its
 * passive panel. Both panel arrays need at least five entries, matched by index to the keys
 * buyCheese1 to buyCheese5.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChessPanelController : MonoBehaviour {

	int buyCheese1;
	int buyCheese2;
	int buyCheese3;
	int buyCheese4;
	int buyCheese5;

	public GameObject[] activePanels;
	public GameObject[] passivePanels;

	int[] buyCheeseValues;

	void Start () {
		
		buyCheese1 = PlayerPrefs.GetInt ("buyCheese1");
		if(buyCheese1 == 0){
			buyCheese1 = 0;
		}

		buyCheese2 = PlayerPrefs.GetInt ("buyCheese2");
		if(buyCheese2 == 0){
			buyCheese2 = 0;
		}

		buyCheese3 = PlayerPrefs.GetInt ("buyCheese3");
		if(buyCheese3 == 0){
			buyCheese3 = 0;
		}

		buyCheese4 = PlayerPrefs.GetInt ("buyCheese4");
		if(buyCheese4 == 0){
			buyCheese4 = 0;
		}

		buyCheese5 = PlayerPrefs.GetInt ("buyCheese5");
		if(buyCheese5 == 0){
			buyCheese5 = 0;
		}

		// Array order fixes which panel pair each key controls: index 0 is buyCheese1.
		buyCheeseValues = new int[] {buyCheese1, buyCheese2, buyCheese3, buyCheese4, buyCheese5};

		setPanelViews ();
	}

	private void setPanelViews(){
		for(int i = 0; i < buyCheeseValues.Length; i++){
			setChessOptionView(i);
		}
	}

	private void setChessOptionView(int i){
		// A missing key reads as 0 from PlayerPrefs.GetInt, so that option shows its passive
		// panel.
		if(buyCheeseValues[i] > 0){
			activePanels [i].SetActive (true);
			passivePanels [i].SetActive (false);
		} else {
			activePanels [i].SetActive (false);
			passivePanels [i].SetActive (true);
		}
	}
}
