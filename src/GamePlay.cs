/*
 * Runs a single level scene. At wake it reads the saved level and character, enables only the
 * matching player and level objects, and places the player at the tagged spawn point. Update
 * counts down a random time limit and fails the level when time runs out or the hit counter
 * reaches zero. It starts the win coroutine once the level's target and ring counters both drop to
 * zero. The isComplete and gameOver flags gate these checks, and the win and fail coroutines hide
 * the HUD, freeze the player body and save the total score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Invector.CharacterController;
using System.Collections.Generic;
using Invector;

public class GamePlay : MonoBehaviour {

	/// <summary>
	/// One-based: every level lookup uses indexLevel - 1, so level 1 reads level[0].
	/// </summary>
	public static int indexLevel = 1;
	public static GamePlay instance;

	public GameObject _miniMap;

	PlayerController _player;

	Rigidbody rb;

	[Separator("Levels")]
	public int lvl_no = 1;
	[System.Serializable]
	public class Levels{
		public string name;
		public GameObject levelItem;
		public float totalTarget;
		public int totalRing;
		public string level_instruction;
		public GameObject civilianEnd;
		public Transform[] camLerpTo;
	} 
	/// <summary>
	/// Needs at least as many entries as the highest saved level number.
	/// </summary>
	public Levels[] level = new Levels[1];

	[Separator("Players")]
	public int Player_id = 1;
	public GameObject[] players;
	public GameObject bike;
	public GameObject bikeRider;

	[HideInInspector]
	public Animator anim;

	[HideInInspector]
	public bool gameOver;
	[HideInInspector]
	public bool isSit, isEnemyFinal;

	[Separator("Cameras")]
	public GameObject cam;
	GameObject pos;
	GameObject bikePos;

	[HideInInspector]
	public bl_MiniMap _map;

	/// <summary>
	/// isTrigger makes the win coroutine pick its outcome panel once. isComplete blocks the timer
	/// and the win and fail checks while the hint is shown or after the level ends.
	/// </summary>
	bool isTrigger, isComplete;

	int _totalScore;
	[HideInInspector]
	public int _lvlScore;
	[HideInInspector]
	public int countEnemies;
	[HideInInspector]
	public int countRings;

	[Separator("Canvases")]
	public GameObject WinLevelUp;
	public GameObject WinFailed;
	public GameObject WinPause;
	public GameObject WinControls;
	public GameObject WinBikeControls;
	public GameObject WinMain;
	public GameObject WinHint;
	public GameObject WinLvlUpRate;
	public GameObject WinFadeInOut;

	[Separator("Text")]
	public Text txt_cmplt;
	public Text txt_total;
	public Text txt_CheckPoint;
	public Text txt_totalScore;
	public Text txt_LvlUp;
	public Text txt_LvlFail;
	public Text txt_Hint;
	public Text txt_Hits;
	public Button _pause;

	[Separator("Time")]
	public Text timerTxt;
	public float myTimer;

	public AudioClip Sound_Touch;
	public AudioClip audioLevelUp;
	public AudioClip audioLevelFail;
	public GameObject MainSound;
	public GameObject particles;

	void Awake(){
		// Set in Awake so other scripts can read GamePlay.instance in their own Start.
		instance = this;

		_map = FindObjectOfType (typeof(bl_MiniMap)) as bl_MiniMap;
		// Enables the on-foot camera scripts and hides the bike controls. WinControls is hidden
		// again at the end of Awake and comes back only when Ok is pressed.
		CameraAndControlsHandle (true);
		_player = FindObjectOfType (typeof(PlayerController)) as PlayerController;
		// The saved value must be at least 1, because level entries are read at indexLevel - 1.
		indexLevel = PlayerPrefs.GetInt ("CurrentLevel");
		Player_id = PlayerPrefs.GetInt ("PlayerIndex");

		// Every character is disabled first, so only the saved choice stays active. Player_id must
		// be a valid index into players.
		for (int i = 0; i < players.Length; i++) {
			players [i].SetActive (false);
		}
		players [Player_id].SetActive (true);
		// This body is frozen by both the win and fail coroutines.
		rb = players [Player_id].GetComponent<Rigidbody> ();

		for (int i = 0; i < level.Length; i++) {
			level [i].levelItem.SetActive (false);
		}
		level [indexLevel - 1].levelItem.SetActive (true);
		// The spawn tags are looked up after only the current level is enabled, and a tag lookup
		// only finds active objects.
		pos = GameObject.FindGameObjectWithTag ("position");
		players [Player_id].transform.position = pos.transform.position;
		players [Player_id].transform.rotation = pos.transform.rotation;
		bikePos = GameObject.FindGameObjectWithTag ("bikePos");
		// Only these levels place the bike at the bikePos marker.
		if (indexLevel == 1 || indexLevel == 4 || indexLevel == 8 || indexLevel == 11 || indexLevel == 15) {
			bike.SetActive (true);
			bike.transform.position = bikePos.transform.position;
		}

		_map.m_Target = players[Player_id];
		WinControls.SetActive (false);

	}

	// Use this for initialization
	void Start () {
		// Resets the time scale, because pausing or failing leaves it near zero and the time scale
		// carries over when a scene is reloaded.
		Time.timeScale = 1;
		// The limit lies between 130 and 150 seconds; 140 shows as "02:20".
		myTimer = Random.Range (130f, 150f);
		anim = players [Player_id].GetComponent<Animator> ();
		_totalScore = PlayerPrefs.GetInt ("TotalScore");
		txt_totalScore.text = _totalScore.ToString ();
		_lvlScore = 0;
		WinLvlUpRate.SetActive (false);
		WinLevelUp.SetActive (false);
		WinFailed.SetActive (false);
		WinPause.SetActive (false);
		WinHint.SetActive (false);
		if (indexLevel == 2 || indexLevel == 6) {
			isEnemyFinal = true;
		}
		txt_total.text = level [indexLevel - 1].totalTarget.ToString ();
		// This holds for every index the level lookup above accepts. The hint is shown and pause
		// is disabled, with the timer held by isComplete until Ok.
		if (indexLevel >= 0) {
			_pause.interactable = false;
			isComplete = true;
			WinHint.SetActive (true);
			StartCoroutine (Wait_String (level [indexLevel - 1].level_instruction));
		}
	}
	
	// Update is called once per frame
	void Update () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		if (myTimer > 0f && !isComplete && !gameOver) {
			ConvertTimer ();
		} else if (myTimer <= 0f && !isComplete) {
			isComplete = true;
			myTimer = 0;
			StartCoroutine (ILevelFailed());
			ConvertTimer ();
		}

		// The hit text must parse as an integer. The fail coroutine sets gameOver before its first
		// wait, so the next frame's check does not start it again.
		if (int.Parse (txt_Hits.text) <= 0 && !gameOver) {
			StartCoroutine (ILevelFailed());
		}

		// A win needs both the target and ring counters at or below zero.
		if (level [indexLevel - 1].totalTarget <= 0 && level[indexLevel - 1].totalRing <= 0 && !isComplete && !gameOver) {
			StartCoroutine (ILevelUp());
		}
	}

	public void ConvertTimer(){
		myTimer -= Time.deltaTime;
		// For myTimer 125.4, minutes = floor(2.09) = 2 and seconds = floor(5.4) = 5, which shows
		// "02:05".
		string myMinutes = Mathf.Floor(myTimer / 60).ToString("00");
		string mySeconds = Mathf.Floor(myTimer % 60).ToString("00");
		timerTxt.text = myMinutes + ":" + mySeconds;
	}

	/// <summary>
	/// true selects the on-foot camera and controls; false selects the bike camera and the bike
	/// controls.
	/// </summary>
	public void CameraAndControlsHandle(bool isActive){
		cam.GetComponent<vThirdPersonCamera> ().enabled = isActive;
		cam.GetComponent<vLockOnTarget> ().enabled = isActive;
		cam.GetComponent<BikeCamera> ().enabled = !isActive;
		WinControls.SetActive (isActive);
		WinBikeControls.SetActive (!isActive);
	}


	public IEnumerator ILevelUp(){
		isComplete = true;
		yield return new WaitForSeconds (3f);
		WinMain.SetActive (false);
		WinControls.SetActive (false);
		_miniMap.SetActive (false);
		MainSound.GetComponent<AudioSource> ().enabled = false;
		AudioSource.PlayClipAtPoint(audioLevelUp, Camera.main.transform.position, 0.7f);
		rb.constraints = RigidbodyConstraints.FreezeAll;
		yield return new WaitForSeconds (1f);
		// Odd levels above 1 show the rating window first, and its buttons award the score through
		// ILevelUpRate. Other levels award it here. Level 3 gets the window; level 4 gets +500 at
		// once.
		if (indexLevel % 2 != 0 && indexLevel != 1 && !isTrigger) {
			isTrigger = true;
			WinLvlUpRate.SetActive (true);
		} else if (!isTrigger) {
			isTrigger = true;
			PlayerPrefs.SetInt ("TotalScore", _totalScore + _lvlScore + 500);
			_totalScore = PlayerPrefs.GetInt ("TotalScore");
			txt_LvlUp.text = (_lvlScore + 500).ToString();
			WinLevelUp.SetActive (true);
		}
		yield return new WaitForSeconds (0.5f);
	}

	public IEnumerator ILevelFailed(){
		// Movement input is cut before the body is frozen.
		players [Player_id].GetComponent<vMeleeCombatInput> ().horizontalInput.useInput = false;
		players [Player_id].GetComponent<vMeleeCombatInput> ().verticallInput.useInput = false;
		gameOver = true;
		rb.constraints = RigidbodyConstraints.FreezeAll;
		yield return new WaitForSeconds (0.5f);
		WinMain.SetActive (false);
		WinControls.SetActive (false);
		_miniMap.SetActive (false);
		MainSound.GetComponent<AudioSource> ().enabled = false;
		AudioSource.PlayClipAtPoint(audioLevelFail, Camera.main.transform.position, 0.7f);
		yield return new WaitForSeconds (1.5f);
		// A failed level saves its earned score without the 500 bonus.
		PlayerPrefs.SetInt ("TotalScore", _totalScore + _lvlScore);
		_totalScore = PlayerPrefs.GetInt ("TotalScore");
		txt_LvlFail.text = _lvlScore.ToString ();
		WinFailed.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		// Once the failure panel is up, time is slowed almost to a stop.
		StartCoroutine (WaitForTimeScale());
	}

	public IEnumerator ILevelUpRate(){
		yield return new WaitForSeconds (0.5f);
		PlayerPrefs.SetInt ("TotalScore", _totalScore + _lvlScore + 500);
		_totalScore = PlayerPrefs.GetInt ("TotalScore");
		txt_LvlUp.text = (_lvlScore + 500).ToString();
		_miniMap.SetActive (false);
		WinLevelUp.SetActive (true);
	}

	string Message;
	/// <summary>
	/// Types the message one character every 0.05 scaled seconds; 40 characters take about 2
	/// seconds.
	/// </summary>
	IEnumerator Wait_String(string s){
		Message = s;
		txt_Hint.text = string.Empty;
		foreach (char letter in Message.ToCharArray()) {
			txt_Hint.text += letter;
			yield return new WaitForSeconds (0.05f);
		}
	}

	public void PlaySound(){
		AudioSource.PlayClipAtPoint(Sound_Touch,Camera.main.transform.position, 0.7f);
	}

	public void Pause(){
		MainSound.GetComponent<AudioSource> ().enabled = false;
		PlaySound ();
		WinMain.SetActive (false);
		WinControls.SetActive (false);
		_miniMap.SetActive (false);
		WinPause.SetActive (true);
		// Kept so Resume can stop the slowdown if it is pressed within the first second.
		pauseWait = StartCoroutine (WaitForTimeScale ());
	}

	Coroutine pauseWait;

	IEnumerator WaitForTimeScale(){
		// This wait uses scaled time, so it lasts one second at normal speed before the scale
		// drops.
		yield return new WaitForSeconds (1f);
		Time.timeScale = 0.00009f;
	}

	/// <summary>
	/// Opens the store listing in an external app or browser.
	/// </summary>
	public void Rate(){
		PlaySound ();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.spidergame");
	}

	public void Resume(){
		// Expects Pause to have run first, so that pauseWait holds its coroutine.
		StopCoroutine (pauseWait);
		Time.timeScale = 1;
		PlaySound ();
		MainSound.GetComponent<AudioSource> ().enabled = true;
		WinPause.SetActive (false);
		WinMain.SetActive (true);
		WinControls.SetActive (true);
		_miniMap.SetActive (true);
	}

	public void Restart(){
		PlaySound ();
		ConsoliAds.Instance.ShowInterstitial(3);
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	public void Home(){
		PlaySound ();
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}

	public void NextLevel(){
		ConsoliAds.Instance.ShowInterstitial(3);
		PlaySound ();
		MarkLevelCompleted ();
	}

	/// <summary>
	/// Reports completion to LevelManger, then returns to level selection.
	/// </summary>
	void MarkLevelCompleted(){
		LevelManger.ins.LevelCompleted (3);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("LevelSelection");
	}

	/// <summary>
	/// Both rating choices close the prompt and award the score through ILevelUpRate.
	/// </summary>
	public void CancelRate(){
		WinLvlUpRate.SetActive (false);
		StartCoroutine (ILevelUpRate ());
	}

	public void LvlUpRate(){
		Rate ();
		WinLvlUpRate.SetActive (false);
		StartCoroutine (ILevelUpRate ());
	}

	/// <summary>
	/// Dismisses the level hint. Clearing isComplete lets the timer and the win and fail checks
	/// run.
	/// </summary>
	public void Ok(){
		ConsoliAds.Instance.ShowInterstitial (1);
		PlaySound ();
		WinHint.SetActive (false);
		WinControls.SetActive (true);
		_pause.interactable = true;
		isComplete = false;
	}
}
