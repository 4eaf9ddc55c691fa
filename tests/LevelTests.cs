/*
 * Exercises one gameplay level through the command script: each test starts with Level, which
 * opens every level, picks a hero and selects a level from the main menu, and further Play calls
 * carry on from the same static engine state instead of starting over. Commands "call", "set" and
 * "wait" run methods, write fields and advance time, and results are read back by object name
 * through Find, Shown and Get, from printed lines such as "sound", "ad" and "load", and from
 * PlayerPrefs.
 */
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Game;

public class LevelTests
{
	/// <summary>
	/// Find returns null for an unknown name, so a misspelled name fails here with a null
	/// dereference rather than an assertion message.
	/// </summary>
	static Vector3 At (string name)
	{
		return Find (name).transform.position;
	}

	[Fact]
	public void LevelStartsWithTheChosenCharacterAndLevel ()
	{
		// Hero index 1 shows Hero2, so PlayerPrefs "PlayerIndex" counts heroes from zero.
		Level (4, "wait 1", hero: 1);
		Assert.True (Shown ("Hero2") && !Shown ("Hero1") && !Shown ("Hero3"));
		Assert.True (Shown ("Level4") && !Shown ("Level1"));
		// Assert.Equal uses Vector3.Equals, so the hero must be placed exactly on Start and the
		// bike exactly on BikePos.
		Assert.Equal (At ("Start"), At ("Hero2"));
		Assert.Equal (At ("BikePos"), At ("Bike"));
		Assert.True (Shown ("Bike"));
		Assert.Equal ("Hero2", Get<bl_MiniMap> ("MiniMap").m_Target.name);
		Assert.True (Shown ("WinHint") && !Shown ("WinControls"));
		Assert.Equal ("Fly around.", Get<Text> ("txt_Hint").text);
		// A second Level run replays the selection and then presses Ok; dismissing the hint prints
		// interstitial 1 and swaps the hint window for the controls.
		Assert.Contains ("ad interstitial 1", Level (4, "call GamePlay.Ok\nwait 1"));
		Assert.True (!Shown ("WinHint") && Shown ("WinControls"));
		Assert.True (Get<Button> ("Pause").interactable);
	}

	[Fact]
	public void BikeStandsOnlyOnItsLevels ()
	{
		// Level 3 hides the bike while levels 1 and 4 show it.
		Level (3, "");
		Assert.False (Shown ("Bike"));
		Level (1, "");
		Assert.True (Shown ("Bike"));
	}

	[Fact]
	public void TimerRunsOutAndTheLevelFails ()
	{
		// The preset score lets the check below show that a failed level adds nothing.
		PlayerPrefs.SetInt ("TotalScore", 100);
		Level (2, "call GamePlay.Ok\nwait 1");
		// The timer prints as minutes and seconds, and one second after Ok on level 2 it still
		// reads 02:10 to 02:39.
		Assert.Matches ("^02:[123][0-9]$", Get<Text> ("timerTxt").text);
		// Writing 0.5 into myTimer leaves half a second, so the 3-second wait runs past zero and
		// the level fails.
		var output = Level (2, "call GamePlay.Ok\nset GamePlay.myTimer 0.5\nwait 3");
		Assert.Contains ("sound audioLevelFail", output);
		Assert.True (Shown ("WinFailed") && !Shown ("WinMain"));
		Assert.Equal (100, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Equal ("0", Get<Text> ("txt_LvlFail").text);
		// The same scene continues; 1.2 s later the time scale is near zero, so the fail window
		// stops the game after a delay.
		Play ("wait 1.2");
		Assert.InRange (Time.timeScale, 0f, 0.001f);
	}

	[Fact]
	public void NoHitsLeftFailsTheLevel ()
	{
		// The hits left are read from the txt_Hits text itself, so writing 0 there fails the level
		// within 2.1 s.
		Level (2, "call GamePlay.Ok\nset txt_Hits.text 0\nwait 2.1");
		Assert.True (Shown ("WinFailed"));
		Assert.True (GamePlay.instance.gameOver);
	}

	[Fact]
	public void WinAwardsTheBonusAtOnce ()
	{
		PlayerPrefs.SetInt ("TotalScore", 100);
		// Level 4 wins after 4.2 s with no further input, and the 500 bonus goes straight into
		// TotalScore: 100 + 500 = 600.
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
		// An odd level shows the rating window first and holds the bonus back; the score stays 0
		// until CancelRate, 0.6 s later, adds 500.
		Level (3, "call GamePlay.Ok\nwait 4.2");
		Assert.True (Shown ("WinLvlUpRate") && !Shown ("WinLevelUp"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalScore"));
		Play ("call GamePlay.CancelRate\nwait 0.6");
		Assert.True (Shown ("WinLevelUp") && !Shown ("WinLvlUpRate"));
		Assert.Equal (500, PlayerPrefs.GetInt ("TotalScore"));
		// Rating instead opens the store page and also pays 500, and the earlier 500 is still
		// stored, giving 1000.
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
		// Pausing and resuming within 0.5 s must leave time running, so the delayed stop seen
		// above must not take effect after an early resume.
		Play ("call GamePlay.Pause\nwait 0.5\ncall GamePlay.Resume\nwait 1");
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void NextLevelOpensTheNextOneAndLeavesFurtherOnesOpen ()
	{
		Level (1, "");
		// LevelReached is lowered only after the level starts, so NextLevel from level 1 raises it
		// to 2: Level2 opens and Level3 stays locked.
		PlayerPrefs.SetInt ("LevelReached", 1);
		var output = Play ("call GamePlay.NextLevel\nwait 0.1");
		Assert.Contains ("ad interstitial 3", output);
		Assert.Equal ("LevelSelection", SceneManager.GetActiveScene ().name);
		Assert.True (Get<Button> ("Level2").interactable);
		Assert.False (Get<Button> ("Level3").interactable);
		// With every level already open, NextLevel keeps LevelReached at the maximum instead of
		// setting it to 2.
		Level (1, "call GamePlay.NextLevel\nwait 0.1");
		Assert.Equal (Scenes.Levels, PlayerPrefs.GetInt ("LevelReached"));
	}

	[Fact]
	public void RestartHomeAndRate ()
	{
		// Restart after a failure prints interstitial 3 before loading MainScene, and the new
		// scene makes a new GamePlay with the hint up on the same level.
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
		// The fly sound plays at once, but isFlying turns true only between 0.5 and 0.8 s after
		// the press.
		var output = Level (2, "call GamePlay.Ok\ncall Fly.Fly\nwait 0.5");
		Assert.Contains ("sound flyUp", output);
		Assert.False (Get<vThirdPersonController> ("Hero1").isFlying);
		Play ("wait 0.3");
		Assert.True (Get<vThirdPersonController> ("Hero1").isFlying);
		Assert.True (Shown ("FlyUp") && Shown ("rightFlame") && Shown ("leftFlame"));
		Assert.False (Shown ("Fly") || Shown ("btnWeapon") || Shown ("btnHideWeapon"));
		// Forcing a landing brings back the Fly button and puts out the flames within 0.03 s;
		// FlyUp stays until 0.18 s and releases the Vertical button.
		Play ("call FlyUp.SetDownState\nset Hero1.isFlying false\nwait 0.03");
		Assert.True (Shown ("Fly") && Shown ("FlyUp") && !Shown ("rightFlame"));
		Play ("wait 0.15");
		Assert.False (Shown ("FlyUp") || CrossPlatformInputManager.GetButton ("Vertical"));
		Play ("call Fly.Fly\nwait 0.7");
		Assert.True (Shown ("FlyUp"));
		// Pressing FlyUp while flying holds the Vertical button.
		Play ("call FlyUp.SetDownState\nwait 0.1");
		Assert.True (CrossPlatformInputManager.GetButton ("Vertical"));
	}

	[Fact]
	public void WebIsThrownAndGoes ()
	{
		// The throw animation starts at once, but the web spawns only between 0.9 and 1.1 s, at
		// AttackPoint with speed 5, and is gone within 7 s.
		var output = Level (2, "call GamePlay.Ok\ncall WebAttack.WebAttack\nwait 0.9");
		Assert.Contains ("Hero1 plays Throw", output);
		Assert.False (Shown ("SpiderWeb(Clone)"));
		Play ("wait 0.2");
		Assert.Equal (At ("AttackPoint"), At ("SpiderWeb(Clone)"));
		Assert.Equal (5f, Get<Rigidbody> ("SpiderWeb(Clone)").velocity.magnitude);
		Play ("wait 7");
		Assert.False (Shown ("SpiderWeb(Clone)"));
		Play ("call Hero1.IWebAttack\nwait 1");
		Assert.True (Shown ("Bullet(Clone)"));
	}

	[Fact]
	public void SpiderRobotComesAndTheButtonRefills ()
	{
		// The spawn particle shows first and the robot, with its sound, replaces it by 1.3 s; the
		// button stays locked, so a second press prints "not interactable".
		var output = Level (2, "call GamePlay.Ok\ncall Spider.SpiderRobo\nwait 0.5");
		Assert.Contains ("Hero1 plays GoSpider", output);
		Assert.True (Shown ("spiderSpawnParticle(Clone)") && !Shown ("SpiderRobo(Clone)"));
		Assert.False (Get<Button> ("Spider").interactable);
		Assert.Contains ("sound spiderSpawnSound", Play ("wait 0.8"));
		Assert.True (Shown ("SpiderRobo(Clone)") && !Shown ("spiderSpawnParticle(Clone)"));
		Assert.Contains ("not interactable", Play ("call Spider.SpiderRobo\nwait 7"));
		Assert.False (Shown ("SpiderRobo(Clone)"));
		// Once the robot is gone the button image refills from 0.8–0.9 to 1 within 1.7 s and only
		// then becomes interactable.
		Assert.InRange (Get<Image> ("Spider").fillAmount, 0.8f, 0.9f);
		Play ("wait 1.7");
		Assert.True (Get<Button> ("Spider").interactable);
		Assert.Equal (1f, Get<Image> ("Spider").fillAmount);
	}

	[Fact]
	public void SittingOnTheBikeSwapsTheRiderInAndSparesHim ()
	{
		// The BikeZone trigger shows the Sit button and leaving through a Park trigger hides it
		// again.
		Level (1, "call GamePlay.Ok\ncall Hero1.OnTriggerEnter BikeZone");
		Assert.True (Shown ("Sit"));
		Play ("call Hero1.OnTriggerExit Park");
		Assert.False (Shown ("Sit"));
		// Sitting hands the minimap, physics and camera to the bike and swaps Hero1 for BikeRider
		// and the bike controls.
		Play ("call Hero1.OnTriggerEnter BikeZone\ncall Sit.Sit\nwait 0.2");
		Assert.Equal ("Bike", Get<bl_MiniMap> ("MiniMap").m_Target.name);
		Assert.False (Get<Rigidbody> ("Bike").isKinematic);
		Assert.True (!Shown ("Hero1") && Shown ("BikeRider") && Shown ("WinBikeControls") && !Shown ("WinControls"));
		Assert.True (Get<BikeCamera> ("Camera").enabled && !Get<vThirdPersonCamera> ("Camera").enabled);
		// An enemy shot at the rider still spawns blood and removes the shot but leaves health at
		// 100, where the test below shows one hit takes 20.
		Play ("call EnemyShot.OnCollisionEnter Hero1\nwait 0.1");
		Assert.Equal (100f, Get<vThirdPersonController> ("Hero1").currentHealth);
		Assert.True (Shown ("bloodParticles(Clone)") && !Shown ("EnemyShot"));
	}

	[Fact]
	public void ParkTurnsTheCameraToTheLevelsViewAndBack ()
	{
		// A Park trigger on level 4 swaps Camera for CamLerp, which after 4.5 s has covered at
		// least 90% of the distance from Camera to CamLerpTo4.
		var output = Level (4, "call GamePlay.Ok\ncall Hero1.OnTriggerEnter Park\nwait 4.5");
		Assert.Contains ("Civilian isPark = True", output);
		Assert.True (Shown ("CamLerp") && !Shown ("Camera"));
		Assert.InRange ((At ("CamLerp") - At ("CamLerpTo4")).magnitude, 0, 0.1f * (At ("Camera") - At ("CamLerpTo4")).magnitude);
		// 0.6 s later Camera is back.
		Play ("wait 0.6");
		Assert.True (!Shown ("CamLerp") && Shown ("Camera"));
	}

	[Fact]
	public void TriggerActionFadesAndWinsTheLevel ()
	{
		// The Goal action hides the action button and fades the screen within 1.1 s; the fade ends
		// by 6.1 s and the win window follows within 2 s more.
		Level (2, "call GamePlay.Ok\ncall Hero1.Action Goal\nwait 1.1");
		Assert.True (Shown ("WinFadeInOut") && !Shown ("btnAction"));
		Play ("wait 5");
		Assert.False (Shown ("WinFadeInOut"));
		Play ("wait 2");
		Assert.True (Shown ("WinLevelUp"));
	}

	[Fact]
	public void EnemyFireFliesAndHurts ()
	{
		Level (2, "call GamePlay.Ok");
		// EnemyShot moves about 15 units in 0.5 s, that is about 30 units per second.
		var start = At ("EnemyShot");
		Play ("wait 0.5");
		Assert.InRange ((start - At ("EnemyShot")).magnitude, 14.9f, 15.1f);
		Play ("call EnemyShot.OnCollisionEnter Hero1");
		// A hit takes 20 off the hero's 100 health, spawns blood that is gone within 5 s, and
		// removes the shot.
		Assert.Equal (80f, Get<vThirdPersonController> ("Hero1").currentHealth);
		Assert.True (Shown ("bloodParticles(Clone)") && !Shown ("EnemyShot"));
		Play ("wait 5");
		Assert.False (Shown ("bloodParticles(Clone)"));
	}
}
