// The scenes, which Unity would load from files that are not written here: each is built by name
// with the objects, tags and references that its scripts use. Objects, clips and sprites are named
// after the fields that hold them.
using System;
using System.Linq;
using Invector;
using Invector.CharacterController;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Scenes
{
	/// <summary>
	/// The shop, MainScene's players and the level list each build this many, numbered from 1.
	/// </summary>
	public const int Heroes = 3, Levels = 4;

	/// <summary>
	/// Engine.build calls this while building, so no Awake runs until the whole scene exists and
	/// every reference is set.
	/// </summary>
	public static void Build (string name)
	{
		switch (name) {
		case "MainMenu":
			MainMenu ();
			break;
		case "Shop":
			Shop ();
			break;
		case "LevelSelection":
			// The buttons are Level1 to Level4 in order, so levelButtons [i] is level i + 1.
			Add<LevelManger> ("LevelManger").levelButtons = Enumerable.Range (1, Levels).Select (i => Btn ("Level" + i).GetComponent<Button> ()).ToArray ();
			break;
		case "Loading":
			Add<Loading> ("Loading");
			break;
		case "MainScene":
			MainScene ();
			break;
		default:
			// An unknown name leaves the scene empty, since Open has already removed the old
			// objects.
			Console.WriteLine ($"no scene {name}");
			break;
		}
	}

	/// <summary>
	/// The parent matters only for activeInHierarchy: an object under an inactive parent is
	/// inactive too.
	/// </summary>
	static GameObject New (string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var o = new GameObject (name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.SetActive (active);
		return o;
	}

	static GameObject At (GameObject o, float x, float y, float z)
	{
		o.transform.position = new Vector3 (x, y, z);
		return o;
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return New (name, parent, active).AddComponent<T> ();
	}

	static GameObject Btn (string name, GameObject parent = null, bool active = true)
	{
		var o = New (name, parent, active);
		o.AddComponent<Image> ();
		o.AddComponent<Button> ();
		return o;
	}

	static GameObject Handler (string name, GameObject parent, string input = null)
	{
		var o = Btn (name, parent);
		// The input name defaults to the object's name. FlyUp and FlyDown both pass Vertical, so
		// they feed one axis.
		o.AddComponent<ButtonHandler> ().Name = input ?? name;
		return o;
	}

	static GameObject Cam (string name, bool active = true)
	{
		// It is tagged MainCamera, so Camera.main gives the first such camera built that is
		// active.
		var o = New (name, null, active, "MainCamera");
		o.AddComponent<Camera> ();
		return o;
	}

	static GameObject Prefab (string name)
	{
		// It is taken out of the scene's objects, so it never wakes, starts or updates; only its
		// copies from Instantiate join the scene.
		return Engine.Prefab (New (name));
	}

	// Each empty field for a clip, a sprite or a text gets one of its name.
	static T Fill<T> (T c, GameObject texts = null) where T : Component
	{
		// Only public fields are seen, and a field already set stays, so references given before
		// the call are kept. A text gets a new object under texts, reading "0".
		foreach (var f in c.GetType ().GetFields ().Where (f => f.GetValue (c) == null))
			if (f.FieldType == typeof (AudioClip) || f.FieldType == typeof (Sprite)) {
				var o = (UnityEngine.Object)Activator.CreateInstance (f.FieldType);
				o.name = f.Name;
				f.SetValue (c, o);
			} else if (f.FieldType == typeof (Text)) {
				var text = Add<Text> (f.Name, texts);
				text.text = "0";
				f.SetValue (c, text);
			}
		return c;
	}

	static void MainMenu ()
	{
		Cam ("Camera");
		var menu = Fill (Add<GameStart> ("GameStart"));
		menu.RateWind = New ("RateWind");
		menu.ExitWind = New ("ExitWind");
		menu.SettingWind = New ("SettingWind", null, false);
		menu.VolumeButton = Btn ("VolumeButton");
		// VolumeOn is the sprite Fill just made, so the button starts showing sound on.
		menu.VolumeButton.GetComponent<Image> ().sprite = menu.VolumeOn;
	}

	static void Shop ()
	{
		var shop = Fill (Add<InApp> ("Shop"));
		shop.cam = Cam ("Camera");
		// Hero i stands at x = 6i and costs 1000 (i - 1), so Hero1 is free and Hero3 costs 2000.
		// Its camera spot is 2 up and 5 behind its model.
		shop.players = Enumerable.Range (1, Heroes).Select (i => new InApp.Players {
			player = New ("Hero" + i),
			_panther = At (New ("Model" + i), 6 * i, 0, 0),
			price = 1000 * (i - 1),
			camPosition = At (New ("CamPosition" + i), 6 * i, 2, -5).transform
		}).ToArray ();
		shop.Playbtn = Btn ("Playbtn");
		shop.Buybtn = Btn ("Buybtn");
		shop.BuyWindow = New ("BuyWindow", null, false);
		shop.NotEnoughCoins = New ("NotEnoughCoins", null, false);
	}

	static void MainScene ()
	{
		// GamePlay comes first: its Awake turns off the characters not chosen before they wake.
		var play = Add<GamePlay> ("GamePlay");
		play.cam = Cam ("Camera");
		play.cam.AddComponent<vThirdPersonCamera> ();
		play.cam.AddComponent<vLockOnTarget> ();
		play.cam.AddComponent<BikeCamera> ();
		play.cam.AddComponent<CameraShake> ();
		// This is a second MainCamera-tagged camera, off at first. While both are active,
		// Camera.main still gives Camera, built first.
		var camLerp = Cam ("CamLerp", false);
		camLerp.AddComponent<CamLerp> ();
		play._miniMap = New ("MiniMap");
		play._miniMap.AddComponent<bl_MiniMap> ();
		// Each public GamePlay field whose name begins with Win gets an object of that name, all
		// active except WinFadeInOut.
		foreach (var f in typeof (GamePlay).GetFields ().Where (f => f.Name.StartsWith ("Win")))
			f.SetValue (play, New (f.Name, null, f.Name != "WinFadeInOut"));
		// This runs after the windows exist, so each text Fill makes sits under WinMain and shows
		// only while WinMain is active.
		Fill (play, play.WinMain);
		// This overrides the "0" that Fill wrote.
		play.txt_Hits.text = "10";
		// These three texts move under their own windows, so each shows only with its window.
		play.txt_LvlUp.transform.parent = play.WinLevelUp.transform;
		play.txt_LvlFail.transform.parent = play.WinFailed.transform;
		play.txt_Hint.transform.parent = play.WinHint.transform;
		play._pause = Btn ("Pause", play.WinMain).GetComponent<Button> ();
		play.MainSound = New ("MainSound");
		play.MainSound.AddComponent<AudioSource> ();
		play.particles = New ("particles");
		Add<HUDController> ("HUD", play.WinMain).healthSlider = Add<Image> ("HealthBar", play.WinMain);
		var damage = Add<Image> ("Damage");
		// The damage image starts hidden.
		damage.enabled = false;
		Add<DamageImage> ("DamageImage").damage = damage;

		// Level 2 has a target and rings to clear, and the trigger action that wins it; the others
		// are won at once.
		play.level = Enumerable.Range (1, Levels).Select (i => {
			var item = New ("Level" + i);
			return new GamePlay.Levels {
				name = "Level " + i,
				levelItem = item,
				totalTarget = i == 2 ? 1 : 0,
				totalRing = i == 2 ? 2 : 0,
				level_instruction = i == 2 ? "Reach the goal." : "Fly around.",
				camLerpTo = new [] { At (New ("CamLerpTo" + i, item), 0, 10, -10).transform }
			};
		}).ToArray ();
		// level [1] is Level 2. The goal sits under its level object, so it is active only while
		// that object is.
		var goal = Add<vTriggerAction> ("Goal", play.level [1].levelItem);
		goal.fadeInOut = goal.levelComplete = true;
		goal.fadeInTime = 1;
		goal.levelUpTime = 3;

		// These objects are found by tag rather than by reference; the start is at (2, 0, 5).
		At (New ("Start", null, true, "position"), 2, 0, 5);
		At (New ("BikePos", null, true, "bikePos"), 4, 0, 5);
		New ("BikeZone", null, true, "outer").AddComponent<Collider> ();
		New ("Park", null, true, "park").AddComponent<Collider> ();
		New ("Civilian", null, true, "civ").AddComponent<Animator> ();
		// The bike and its rider begin inactive, and the bike's body is kinematic.
		play.bike = New ("Bike", null, false);
		play.bike.AddComponent<Rigidbody> ().isKinematic = true;
		play.bikeRider = New ("BikeRider", null, false);

		var controls = play.WinControls;
		// One set of buttons, flames, prefabs and points is shared by all three heroes below.
		var ground = new [] { Handler ("Fly", controls), Handler ("WebAttack", controls), Handler ("Spider", controls), Handler ("SpecialAttack", controls) };
		var fly = new [] { Handler ("FlyUp", controls, "Vertical"), Handler ("FlyDown", controls, "Vertical") };
		var sit = Handler ("Sit", controls);
		// Sit and the action button start hidden.
		sit.SetActive (false);
		var action = Btn ("btnAction", controls, false);
		var weapon = Btn ("btnWeapon", controls);
		var hideWeapon = Btn ("btnHideWeapon", controls);
		var rightFlame = New ("rightFlame");
		var leftFlame = New ("leftFlame");
		var attackPoint = At (New ("AttackPoint"), 2, 1, 6).transform;
		var spiderPos = At (New ("spiderPos"), 3, 0, 7).transform;
		var web = Prefab ("SpiderWeb");
		web.AddComponent<Rigidbody> ();
		var bullet = Prefab ("Bullet");
		bullet.AddComponent<Rigidbody> ();
		var robot = Prefab ("SpiderRobo");
		// The robot's clips are filled on the prefab, so every copy made from it carries them.
		Fill (robot.AddComponent<RobotHitSounds> ());
		var spawn = Prefab ("spiderSpawnParticle");
		var blood = Prefab ("bloodParticles");

		play.players = new GameObject [Heroes];
		for (int i = 0; i < Heroes; i++) {
			// All three heroes are active at once and tagged Player; their names match the shop's
			// Hero1 to Hero3.
			var hero = New ("Hero" + (i + 1), null, true, "Player");
			// This gives 8, the index of Player in LayerMask's table.
			hero.layer = LayerMask.NameToLayer ("Player");
			hero.AddComponent<vThirdPersonController> ();
			hero.AddComponent<vMeleeCombatInput> ();
			hero.AddComponent<Animator> ();
			hero.AddComponent<Rigidbody> ();
			var player = Fill (hero.AddComponent<PlayerController> ());
			player.btnWeapon = weapon;
			player.btnHideWeapon = hideWeapon;
			player.GroundButtons = ground;
			player.FlyButtons = fly;
			player.rightFlame = rightFlame;
			player.leftFlame = leftFlame;
			player.camLerp = camLerp;
			player.SpiderRobo = robot;
			player.spiderPos = spiderPos;
			player.spiderSpawnParticle = spawn;
			player.AttackPoint = attackPoint;
			player.SpiderWeb = web;
			player.btnSit = sit;
			player.btnAction = action;
			Fill (hero.AddComponent<HitSounds> ());
			var ray = hero.AddComponent<RayCastTest> ();
			ray.AttackPoint = attackPoint;
			ray.Bullet = bullet;
			// Trails holds the smooth trail and MultiTrails a smoke trail and a plain one, all
			// components of the hero itself.
			hero.AddComponent<Trails> ().trail = hero.AddComponent<SmoothTrail> ();
			var trails = hero.AddComponent<MultiTrails> ();
			trails.smokeTrail = hero.AddComponent<SmokeTrail> ();
			trails.trail = hero.AddComponent<Trail> ();
			play.players [i] = hero;
		}

		// An enemy's shot, 40 units ahead of the start, flying back toward it.
		var shot = Add<FireAttack> ("EnemyShot");
		// (0, 1, 0, 0) is a half turn about y, so forward is (0, 0, -1), from z = 45 toward the
		// start at z = 5.
		At (shot.gameObject, 2, 1, 45).transform.rotation = new Quaternion (0, 1, 0, 0);
		shot.bloodParticles = blood;
	}
}
