using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests
{
	static Vector3 At (string name)
	{
		return Find (name).transform.position;
	}

	[Fact]
	public void LevelStartsWithTheChosenCharacterAndLevel ()
	{
		Level (4, "wait 1", hero: 1);
		Assert.True (Shown ("Hero2") && !Shown ("Hero1") && !Shown ("Hero3"));
		Assert.True (Shown ("Level4") && !Shown ("Level1"));
		Assert.Equal (At ("Start"), At ("Hero2"));
		Assert.Equal (At ("BikePos"), At ("Bike"));
		Assert.True (Shown ("Bike"));
		Assert.Equal ("Hero2", Get<bl_MiniMap> ("MiniMap").m_Target.name);
		Assert.True (Shown ("WinHint") && !Shown ("WinControls"));
		Assert.Equal ("Fly around.", Get<Text> ("txt_Hint").text);
		Assert.Contains ("ad interstitial 1", Level (4, "call GamePlay.Ok\nwait 1"));
		Assert.True (!Shown ("WinHint") && Shown ("WinControls"));
		Assert.True (Get<Button> ("Pause").interactable);
	}

	[Fact]
	public void BikeStandsOnlyOnItsLevels ()
	{
		Level (3, "");
		Assert.False (Shown ("Bike"));
		Level (1, "");
		Assert.True (Shown ("Bike"));
	}

	[Fact]
	public void TimerRunsOutAndTheLevelFails ()
	{
		PlayerPrefs.SetInt ("TotalScore", 100);
		Level (2, "call GamePlay.Ok\nwait 1");
		Assert.Matches ("^02:[123][0-9]$", Get<Text> ("timerTxt").text);
		var output = Level (2, "call GamePlay.Ok\nset GamePlay.myTimer 0.5\nwait 3");
		Assert.Contains ("sound audioLevelFail", output);
		Assert.True (Shown ("WinFailed") && !Shown ("WinMain"));
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Equal ("0", Get<Text> ("txt_LvlFail").text);
		Play ("wait 1.2");
		Assert.InRange (Time.timeScale, 0f, 0.001f);
	}

	[Fact]
	public void NoHitsLeftFailsTheLevel ()
	{
		Level (2, "call GamePlay.Ok\nset txt_Hits.text 0\nwait 2.1");
		Assert.True (Shown ("WinFailed"));
		Assert.True (GamePlay.instance.gameOver);
	}

	[Fact]
	public void WinAwardsTheBonusAtOnce ()
	{
		PlayerPrefs.SetInt ("TotalScore", 100);
		var output = Level (4, "call GamePlay.Ok\nwait 4.2");
		Assert.Contains ("sound audioLevelUp", output);
		Assert.True (Shown ("WinLevelUp") && !Shown ("WinLvlUpRate"));
		Assert.Equal (600, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Equal ("500", Get<Text> ("txt_LvlUp").text);
	}

	[Fact]
	public void WinOnAnOddLevelAsksForARatingFirst ()
	{
		PlayerPrefs.SetInt ("TotalScore", 0);
		Level (3, "call GamePlay.Ok\nwait 4.2");
		Assert.True (Shown ("WinLvlUpRate") && !Shown ("WinLevelUp"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalScore"));
		Play ("call GamePlay.CancelRate\nwait 0.6");
		Assert.True (Shown ("WinLevelUp") && !Shown ("WinLvlUpRate"));
		Assert.Equal (500, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Contains ("open https://play.google.com/store/apps/details?id=com.example.spidergame", Level (3, "call GamePlay.Ok\nwait 4.2\ncall GamePlay.LvlUpRate\nwait 0.6"));
		Assert.Equal (1000, PlayerPrefs.GetInt ("TotalScore"));
	}

	[Fact]
	public void PauseStopsTheGameAndResumeGoesOn ()
	{
		Level (4, "call GamePlay.Pause\nwait 1.1");
		Assert.True (Shown ("WinPause") && !Shown ("WinMain"));
		Assert.InRange (Time.timeScale, 0f, 0.001f);
		Play ("call GamePlay.Resume");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (!Shown ("WinPause") && Shown ("WinMain"));
	}

	[Fact]
	public void NextLevelOpensTheNextOneAndLeavesFurtherOnesOpen ()
	{
		Level (1, "");
		PlayerPrefs.SetInt ("LevelReached", 1);
		var output = Play ("call GamePlay.NextLevel\nwait 0.1");
		Assert.Contains ("ad interstitial 3", output);
		Assert.Equal ("LevelSelection", SceneManager.GetActiveScene ().name);
		Assert.True (Get<Button> ("Level2").interactable);
		Assert.False (Get<Button> ("Level3").interactable);
		Level (1, "call GamePlay.NextLevel\nwait 0.1");
		Assert.Equal (Scenes.Levels, PlayerPrefs.GetInt ("LevelReached"));
	}

	[Fact]
	public void RestartHomeAndRate ()
	{
		Level (2, "call GamePlay.Ok\nset txt_Hits.text 0\nwait 3");
		var failed = GamePlay.instance;
		var output = Play ("call GamePlay.Restart\nwait 0.1");
		Assert.Contains ("ad interstitial 3\nload MainScene", output);
		Assert.NotSame (failed, GamePlay.instance);
		Assert.True (Shown ("WinHint") && Shown ("Level2"));
		Assert.Contains ("open https://play.google.com/store/apps/details?id=com.example.spidergame", Play ("call GamePlay.Rate"));
		Play ("call GamePlay.Home\nwait 0.1");
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void FlyTakesOffAndLands ()
	{
		var output = Level (1, "call GamePlay.Ok\ncall Fly.Fly\nwait 0.5");
		Assert.Contains ("sound flyUp", output);
		Assert.False (Get<vThirdPersonController> ("Hero1").isFlying);
		Play ("wait 0.2");
		Assert.True (Get<vThirdPersonController> ("Hero1").isFlying);
	}
}
