/*
 * Checks smaller parts inside a level: the virtual buttons and axes, the refill of attack buttons,
 * the health bar, the damage flash, the camera shake, the hit sounds, the trails and a ray-cast
 * script that drives input axes. Each test starts with Level and goes on with Play on the same
 * state, reading results from CrossPlatformInputManager and named components.
 */
using Invector.CharacterController;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Game;

public class PartsTests
{
	[Fact]
	public void ButtonsReachTheInputAndRefill ()
	{
		Level (1, "call GamePlay.Ok\ncall Fly.SetDownState");
		Assert.True (CrossPlatformInputManager.GetButton ("Fly"));
		Play ("call Fly.SetUpState\ncall WebAttack.SetAxisNegativeState");
		Assert.False (CrossPlatformInputManager.GetButton ("Fly"));
		// Each axis state of the WebAttack button sets the axis to -1, 1 or 0.
		Assert.Equal (-1f, CrossPlatformInputManager.GetAxis ("WebAttack"));
		Play ("call WebAttack.SetAxisPositiveState");
		Assert.Equal (1f, CrossPlatformInputManager.GetAxis ("WebAttack"));
		// From empty, WebAttack refills about 0.1 per second and SpecialAttack about 0.5, so about
		// 10 s and 2 s to fill.
		Play ("call WebAttack.SetAxisNeutralState\nset WebAttack.fillAmount 0\nset SpecialAttack.fillAmount 0\nwait 1");
		Assert.Equal (0f, CrossPlatformInputManager.GetAxis ("WebAttack"));
		Assert.InRange (Get<Image> ("WebAttack").fillAmount, 0.09f, 0.11f);
		Assert.InRange (Get<Image> ("SpecialAttack").fillAmount, 0.45f, 0.55f);
	}

	[Fact]
	public void HealthBarEasesToTheHealthLeft ()
	{
		// After 3 s the bar is still easing toward the lower health rather than jumping to it.
		Level (1, "call GamePlay.Ok\nset Hero1.currentHealth 50\nwait 3");
		Assert.InRange (Get<Image> ("HealthBar").fillAmount, 0.5f, 0.7f);
	}

	[Fact]
	public void DamageImageFlashes ()
	{
		Level (1, "call DamageImage.EnableImage");
		Assert.True (Get<Image> ("Damage").enabled);
		Play ("wait 0.15");
		// The damage flash is gone within 0.15 s.
		Assert.False (Get<Image> ("Damage").enabled);
	}

	[Fact]
	public void CameraShakesAndComesBack ()
	{
		Level (1, "wait 0.1");
		var still = Find ("Camera").transform.position;
		Play ("set Camera.shakeDuration 0.5\nwait 0.2");
		Assert.NotEqual (still, Find ("Camera").transform.position);
		Play ("wait 0.5");
		// When the shake ends the camera returns exactly to where it stood.
		Assert.Equal (still, Find ("Camera").transform.position);
	}

	[Fact]
	public void HitsPlayTheirSounds ()
	{
		// The hero and the robot each play their own sounds for methods of the same names, in the
		// order called.
		var output = Level (1, "call GamePlay.Ok\ncall Hero1.RightPunch\ncall Hero1.LeftPunch\ncall Hero1.Kick\ncall Spider.SpiderRobo\nwait 0.8\ncall SpiderRobo(Clone).RightPunch\ncall SpiderRobo(Clone).LeftPunch\ncall SpiderRobo(Clone).Kick");
		Assert.Contains ("sound RPunch\nsound LPunch\nsound RKick\n", output);
		Assert.Contains ("sound rightPunch\nsound leftPunch\nsound kick\n", output);
	}

	[Fact]
	public void TrailsStartAndStop ()
	{
		Level (1, "call Hero1.TrailEmit");
		Assert.True (Get<SmoothTrail> ("Hero1").Emit && Get<SmokeTrail> ("Hero1").Emit && Get<MultiTrails> ("Hero1").trail.Emit);
		Play ("call Hero1.TrailStopEmit");
		Assert.False (Get<SmoothTrail> ("Hero1").Emit || Get<SmokeTrail> ("Hero1").Emit || Get<MultiTrails> ("Hero1").trail.Emit);
	}

	[Fact]
	public void RayCastTestDrivesTheAxesItRegistered ()
	{
		Level (1, "call Hero1.IStartFly\nwait 0.8");
		Assert.Equal (-1f, CrossPlatformInputManager.GetAxis ("Horizontal"));
		Assert.Equal (1f, CrossPlatformInputManager.GetAxis ("Vertical"));
		CrossPlatformInputManager.SetAxisZero ("Horizontal");
		// Horizontal is zeroed and the scene reloaded; the new instance still drives it to -1, so
		// the axis works again after the reload.
		Play ("call GamePlay.Restart\nwait 0.1\ncall Hero1.IStartFly\nwait 0.8");
		Assert.Equal (-1f, CrossPlatformInputManager.GetAxis ("Horizontal"));
	}
}
