/*
 * Loads the scene after the one active at Awake in build order, wrapping back to scene index 0
 * after the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour {

	private int curScene;
	
	void Awake () {		
		curScene = SceneManager.GetActiveScene().buildIndex;
	}

	public void NextScene() {
		if (curScene+1 <= SceneManager.sceneCountInBuildSettings-1){		
			SceneManager.LoadScene(curScene+1);
		}	
		else {			
			SceneManager.LoadScene(0);
		}
	}
}
