/*
 * Main menu controller. Its button handlers open and close the rate, exit and settings windows,
 * open store pages, toggle the global volume and load level selection. The Escape key runs the
 * same flow as the exit button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour {
	public GameObject RateWind;
	public GameObject ExitWind;
	public GameObject SettingWind;
	public GameObject VolumeButton;

	public Sprite VolumeOn;
	public Sprite VolumeOff;
	public AudioClip Sound_Touch;

	/// <summary>
	/// Tracks whether sound is on. It is reset to true on each Start, whatever the current
	/// AudioListener volume is.
	/// </summary>
	bool VolumeTrig;

	void Start(){
		Time.timeScale = 1;
		VolumeTrig = true;
		ExitWind.SetActive (false);
		RateWind.SetActive (false);
	}

	public void PlaySound(){
		AudioSource.PlayClipAtPoint (Sound_Touch, Camera.main.transform.position);
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Exit ();
		}
	}

	public void PlayLevel(){
		ConsoliAds.Instance.ShowRewardedVideo (0);
		PlaySound ();
		SceneManager.LoadScene ("LevelSelection");
	}

	public void Rate(){
		PlaySound ();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.spidergame");
	}

	public void More(){
		PlaySound ();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
	}

	/// <summary>
	/// Shows the rate window first. RateLater and RateNow then reveal the exit window, where
	/// ExitNow quits and ExitLater closes it.
	/// </summary>
	public void Exit(){
		PlaySound ();
		ConsoliAds.Instance.ShowInterstitial (4);
		RateWind.SetActive (true);
		ExitWind.SetActive (false);

	}

	public void RateLater(){
		PlaySound ();
		RateWind.SetActive (false);
		ExitWind.SetActive (true);
	}
	public void RateNow(){
		PlaySound ();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.spidergame");
		ExitWind.SetActive (true);
		RateWind.SetActive (false);
	}

	public void ExitNow(){
		PlaySound ();
		Application.Quit();
	}	

	public void ExitLater(){
		PlaySound ();
		ExitWind.SetActive (false);
	}

	public void SettingOpen(){
		PlaySound ();
		SettingWind.SetActive (true);
	}

	public void SettingClose(){
		PlaySound ();
		SettingWind.SetActive (false);
	}

	public void Volume_Button(){
		PlaySound ();
		VolumeTrig = !VolumeTrig;
		if (VolumeTrig) {
			// AudioListener.volume is global, so muting stays in effect across scene loads.
			AudioListener.volume = 1f;
			VolumeButton.GetComponent<Image> ().sprite = VolumeOn;
		} else {
			AudioListener.volume = 0f;
			VolumeButton.GetComponent<Image> ().sprite = VolumeOff;
		}
	}
}
