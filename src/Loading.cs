/*
 * Loads MainScene as soon as this scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	void OnGUI(){
	}

	void Start(){
		SceneManager.LoadScene ("MainScene");
	}

}
