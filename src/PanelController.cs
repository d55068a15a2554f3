/*
 * Sends the menu's Play to the level scene, which loads next frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelController : MonoBehaviour {

	public void playGame () {
		SceneManager.LoadScene ("level");
	}
}
