/*
 * Drives the menu scenes through Menu, which resets the time scale and starts every script from
 * MainMenu, so each step of a longer flow repeats the steps before it. The static engine keeps the
 * active scene and its objects after the script ends, and the tests check them along with printed
 * lines for ads, opened pages, scene loads and quitting, and with PlayerPrefs values for coins,
 * bought heroes and level progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
	/// <summary>
	/// The exact line printed when the store page opens; LevelTests checks the same line.
	/// </summary>
	const string StorePage = "open https://play.google.com/store/apps/details?id=com.example.spidergame";

	[Fact]
	public void LoadingOpensMainScene ()
	{
		PlayerPrefs.SetInt ("CurrentLevel", 1);
		// The Loading scene loads MainScene within 0.1 s.
		Assert.Contains ("load MainScene", Menu ("scene Loading\nwait 0.1"));
		Assert.Equal ("MainScene", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void PlayShowsRewardedVideoThenLevelSelection ()
	{
		// PlayLevel shows a rewarded video and then opens LevelSelection.
		Assert.Contains ("ad rewarded video 0", Menu ("call GameStart.PlayLevel\nwait 0.1"));
		Assert.Equal ("LevelSelection", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void RateAndMoreOpenTheirPages ()
	{
		var output = Menu ("call GameStart.Rate\ncall GameStart.More");
		Assert.Contains (StorePage, output);
		Assert.Contains ("open https://play.google.com/store/apps/developer?id=ExampleStudio", output);
	}

	[Fact]
	public void EscapeLeadsThroughRatingToExit ()
	{
		var output = Menu ("key Escape");
		// Splitting on the text yields one more piece than it has matches, so this requires
		// exactly one interstitial for one Escape.
		Assert.Equal (1, output.Split ("ad interstitial 4").Length - 1);
		Assert.True (Shown ("RateWind"));
		// Each Menu starts over from MainMenu, so every step presses Escape again: RateLater goes
		// on to the exit window and ExitLater closes it.
		Menu ("key Escape\ncall GameStart.RateLater");
		Assert.False (Shown ("RateWind"));
		Assert.True (Shown ("ExitWind"));
		Menu ("key Escape\ncall GameStart.RateNow\ncall GameStart.ExitLater");
		Assert.False (Shown ("ExitWind"));
		// ExitNow quits and "quit" stays the last printed line, so the Rate call after it prints
		// nothing.
		output = Menu ("key Escape\ncall GameStart.RateNow\ncall GameStart.ExitNow\ncall GameStart.Rate");
		Assert.Contains (StorePage, output);
		Assert.EndsWith ("quit\n", output);
		Assert.True (Engine.quit);
	}

	[Fact]
	public void SettingsOpenAndClose ()
	{
		Menu ("call GameStart.SettingOpen");
		Assert.True (Shown ("SettingWind"));
		Menu ("call GameStart.SettingOpen\ncall GameStart.SettingClose");
		Assert.False (Shown ("SettingWind"));
	}

	[Fact]
	public void VolumeMutesAndUnmutes ()
	{
		// Muting sets the listener volume to 0 and the off sprite, and the script prints exactly
		// one "sound" line in all.
		var output = Menu ("call GameStart.Volume_Button\ncall GameStart.PlaySound");
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("VolumeOff", Get<Image> ("VolumeButton").sprite.name);
		Assert.Equal (1, output.Split ("sound").Length - 1);
		// Two presses from a fresh menu mute and unmute again.
		Menu ("call GameStart.Volume_Button\ncall GameStart.Volume_Button");
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal ("VolumeOn", Get<Image> ("VolumeButton").sprite.name);
	}

	[Fact]
	public void ShopBrowsesRoundTheCharacters ()
	{
		// With Hero3 unbought, Left from the first hero wraps to the third: price 2000, Buy
		// instead of Play, and within 3 s the camera reaches CamPosition3 facing Model3.
		PlayerPrefs.SetInt ("Hero3", 0);
		Menu ("scene Shop\ncall Shop.Left\nwait 3");
		Assert.Equal ("2000", Get<Text> ("priceText").text);
		Assert.True (Shown ("Model3") && Shown ("Buybtn") && !Shown ("Playbtn") && !Shown ("Model1"));
		var cam = Find ("Camera").transform;
		Assert.InRange ((cam.position - Find ("CamPosition3").transform.position).magnitude, 0, 0.01f);
		Assert.InRange ((cam.forward - (Find ("Model3").transform.position - cam.position).normalized).magnitude, 0, 0.01f);
		// Left then Right returns to the first hero, priced 0 with Play shown.
		Menu ("scene Shop\ncall Shop.Left\ncall Shop.Right");
		Assert.Equal ("0", Get<Text> ("priceText").text);
		Assert.True (Shown ("Playbtn") && !Shown ("Buybtn"));
	}

	[Fact]
	public void ShopBuysWithEnoughCoinsOnly ()
	{
		// Buying the second hero for 1000 leaves 1500 − 1000 = 500 coins, marks Hero2 as 1 and
		// shows 500 in PSText.
		PlayerPrefs.SetInt ("TotalScore", 1500);
		PlayerPrefs.SetInt ("Hero2", 0);
		Menu ("scene Shop\ncall Shop.Right\ncall Shop.BuyItem");
		Assert.True (Shown ("BuyWindow"));
		Menu ("scene Shop\ncall Shop.Right\ncall Shop.BuyItem\ncall Shop.BuyNow");
		Assert.Equal (500, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Hero2"));
		Assert.Equal ("500", Get<Text> ("PSText").text);
		Assert.True (Shown ("Playbtn") && !Shown ("BuyWindow"));
		// The 500 coins are still stored, which is too few for the third hero, so BuyItem shows
		// NotEnoughCoins with a rewarded video offer.
		var output = Menu ("scene Shop\ncall Shop.Left\ncall Shop.BuyItem\ncall Shop.WatchVideo");
		Assert.True (Shown ("NotEnoughCoins") && !Shown ("BuyWindow"));
		Assert.Contains ("ad rewarded video", output);
		Menu ("scene Shop\ncall Shop.Left\ncall Shop.BuyItem\ncall Shop.CancelVideo");
		Assert.False (Shown ("NotEnoughCoins"));
	}

	[Fact]
	public void ShopPlayTakesTheChosenCharacterIntoTheLevel ()
	{
		PlayerPrefs.SetInt ("LevelReached", 1);
		// Left then Play stores index 2 and opens LevelSelection, and the next level shows Hero3.
		Menu ("scene Shop\ncall Shop.Left\ncall Shop.Play\nwait 0.1");
		Assert.Equal (2, PlayerPrefs.GetInt ("PlayerIndex"));
		Assert.Equal ("LevelSelection", SceneManager.GetActiveScene ().name);
		Menu ("scene LevelSelection\ncall LevelManger.SelectLevel 1\nwait 0.1");
		Assert.True (Shown ("Hero3") && !Shown ("Hero1"));
		Menu ("scene Shop\ncall Shop.Home\nwait 0.1");
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void LevelSelectionOpensLevelsUpToTheFurthestReached ()
	{
		// LevelReached 2 opens buttons up to Level2; selecting the locked level 3 leaves
		// CurrentLevel at 1, while selecting 2 stores it and loads Loading.
		PlayerPrefs.SetInt ("LevelReached", 2);
		PlayerPrefs.SetInt ("CurrentLevel", 1);
		Menu ("scene LevelSelection\ncall LevelManger.SelectLevel 3");
		Assert.True (Get<Button> ("Level2").interactable);
		Assert.False (Get<Button> ("Level3").interactable);
		Assert.Equal (1, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Contains ("load Loading", Menu ("scene LevelSelection\ncall LevelManger.SelectLevel 2"));
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentLevel"));
	}
}
