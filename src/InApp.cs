/*
 * Character selection screen. It shows one character and its paired _panther object at a time,
 * cycles through them with wrap-around, and eases a camera toward the selected entry. Characters
 * are bought with the saved TotalScore. Ownership is stored in PlayerPrefs under each player
 * object's name, where 1 means owned. Play saves the chosen index, which GamePlay reads to pick
 * its character.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class InApp : MonoBehaviour {
	[System.Serializable]
	public class Players
	{
		public GameObject player;
		public GameObject _panther;
		public int price; 
		public Transform camPosition;
	}
	public Players[] players = new Players[1];
	[HideInInspector]
	public int selectedPlayerIndex;
	public GameObject cam;

	[HideInInspector]
	public int PlayerScore;
	public Text PSText;
	public Text priceText;
	public GameObject Playbtn;
	public GameObject Buybtn;
	public GameObject BuyWindow;
	public GameObject NotEnoughCoins;

	// Use this for initialization
	public void Start()
	{
		PlayerScore = PlayerPrefs.GetInt ("TotalScore");
		PSText.text = PlayerScore.ToString ();
		for (int i = 0; i < players.Length; i++) {
			players [i].player.SetActive (false);
			players [i]._panther.SetActive (false);
		}
		players [0].player.SetActive (true);
		players [0]._panther.SetActive (true);
		// The first entry is always free and is marked owned on every Start.
		players [0].price = 0;
		cam.transform.position = players [0].camPosition.position;
		PlayerPrefs.SetInt (players [0].player.gameObject.name, 1);
		Buybtn.SetActive (false);
		Playbtn.SetActive (true);
	}

	void Update(){
		// Each frame eases toward the selected camPosition and aims at that entry's _panther.
		cam.transform.position = Vector3.Lerp (cam.transform.position, players [selectedPlayerIndex].camPosition.position, Time.deltaTime * 3);
		cam.transform.LookAt (players[selectedPlayerIndex]._panther.transform);
	}

	public void CheckPlayerPrice(int index){
		priceText.text = players [index].price.ToString();
	}

	public void Right()
	{
		players [selectedPlayerIndex].player.SetActive (false);
		players [selectedPlayerIndex]._panther.SetActive (false);
		selectedPlayerIndex++;
		// Wraps forward: with 3 entries, index 2 goes to 0.
		if (selectedPlayerIndex > players.Length - 1) {
			selectedPlayerIndex = 0;

		}
		players [selectedPlayerIndex].player.SetActive (true);
		players [selectedPlayerIndex]._panther.SetActive (true);
		CheckPlayerPrice (selectedPlayerIndex);
		UnlockObject (selectedPlayerIndex);

	}
	public void Left()
	{
		players [selectedPlayerIndex].player.SetActive (false);
		players [selectedPlayerIndex]._panther.SetActive (false);
		selectedPlayerIndex--;
		// Wraps backward: index 0 goes to the last entry.
		if (selectedPlayerIndex < 0) {
			selectedPlayerIndex = players.Length - 1;

		}
		players [selectedPlayerIndex].player.SetActive (true);
		players [selectedPlayerIndex]._panther.SetActive (true);
		CheckPlayerPrice (selectedPlayerIndex);
		UnlockObject (selectedPlayerIndex);
	}

	public void Play(){
		// This index must also fit GamePlay's players array.
		PlayerPrefs.SetInt ("PlayerIndex", selectedPlayerIndex);
		SceneManager.LoadScene ("LevelSelection");
	}


	public void WatchVideo(){
		ConsoliAds.Instance.ShowRewardedVideo (0);
	}
	public void CancelVideo(){
		NotEnoughCoins.SetActive (false);
	}

	public void BuyItem()
	{
		// An equal score is enough; a score of 500 can buy an item priced 500.
		if (PlayerScore >= players[selectedPlayerIndex].price) {
			BuyWindow.SetActive (true);
		} else {
			NotEnoughMoney();
		}
	}
	public void BuyNow(){

		// The price is not checked again here; BuyNow relies on BuyItem having opened the window
		// only when the score was enough.
		PlayerScore -= players[selectedPlayerIndex].price;
		PlayerPrefs.SetInt ("TotalScore",PlayerScore);
		PSText.text = PlayerScore.ToString();
		PlayerPrefs.SetInt (players [selectedPlayerIndex].player.gameObject.name, 1);
		BuyWindow.SetActive (false);
		UnlockObject (selectedPlayerIndex);
	}

	public void BuyLater(){
		BuyWindow.SetActive (false);
		NotEnoughCoins.SetActive (false);
	}

	void NotEnoughMoney()
	{
		BuyWindow.SetActive (false);
		NotEnoughCoins.SetActive (true);
	}

	public void UnlockObject(int playerIndex)
	{
		// A key that was never set reads as 0, so unbought characters show the Buy button.
		if (PlayerPrefs.GetInt (players [playerIndex].player.gameObject.name) == 1) {
			Buybtn.SetActive (false);
			Playbtn.SetActive (true);
		} else {
			Buybtn.SetActive (true);
			Playbtn.SetActive (false);
		}
	}
	public void Home(){
		SceneManager.LoadScene ("MainMenu");
	}
}
