using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Level selection. LevelReached holds the furthest level opened; CurrentLevel, the level chosen,
/// 1-based as GamePlay reads it.
/// </summary>
public class LevelManger : MonoBehaviour {
	public static LevelManger ins;
	public Button[] levelButtons;

	void Awake(){
		ins = this;
	}

	void Start(){
		// Level 1 is always open.
		for (int i = 0; i < levelButtons.Length; i++) {
			levelButtons [i].interactable = i < Mathf.Max (1, PlayerPrefs.GetInt ("LevelReached"));
		}
	}

	public void SelectLevel(int level){
		if (!levelButtons [level - 1].interactable) {
			return;
		}
		PlayerPrefs.SetInt ("CurrentLevel", level);
		SceneManager.LoadScene ("Loading");
	}

	/// <summary>
	/// Called from MainScene after this scene has gone, so it keeps to PlayerPrefs.
	/// </summary>
	public void LevelCompleted(int stars){
		PlayerPrefs.SetInt ("LevelStars" + GamePlay.indexLevel, stars);
		if (PlayerPrefs.GetInt ("LevelReached") <= GamePlay.indexLevel) {
			PlayerPrefs.SetInt ("LevelReached", GamePlay.indexLevel + 1);
		}
	}
}
