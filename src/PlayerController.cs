/*
 * Switches the player's touch controls and jet effects to match the third-person controller's
 * isFlying flag. Update reads the flag every frame: flying shows the fly buttons and both flames
 * and hides the ground and weapon buttons. On the first grounded frame after flight it starts a
 * coroutine that resets and hides the fly buttons. The public methods play sounds, throw a web
 * projectile, spawn a short-lived robot, hand the view to a lerp camera for five seconds, mount
 * the bike, and chain fade and level-up coroutines. Most scene objects they touch come from the
 * shared GamePlay.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector.CharacterController;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so whichever PlayerController wakes last is the one other scripts reach.
    /// </summary>
    public static PlayerController instance;

	private GamePlay gamePlay;
   
    private Animator anim;

    [Separator("Weapon")]
    public GameObject btnWeapon;
    public GameObject btnHideWeapon;

    //Fly Buttons
    [Separator("Fly Button")]
    public GameObject[] GroundButtons;
    public GameObject[] FlyButtons;

	[Separator("Fly Sound & Particle")]
	public AudioClip flyUp;
	public GameObject rightFlame;
    public GameObject leftFlame;

    [Separator("Lerp Camera")]
    public GameObject camLerp;

    [HideInInspector]
    public int next = 0;

    [HideInInspector]
    public GameObject civilian;
    [HideInInspector]
    public GameObject frnd;

    [Separator("Spider Robo")]
    public GameObject SpiderRobo;
    public Transform spiderPos;
    public GameObject spiderSpawnParticle;
    public AudioClip spiderSpawnSound;

    [Separator("Web Things")]
    public Transform AttackPoint;
    public GameObject SpiderWeb;
    public float spiderWebSpeed = 5f;

    [Separator("Buttons")]
    public GameObject btnSit;
    public GameObject btnAction;

    // Starts true, so the first grounded frame hides the fly buttons as a landing does.
    bool wasFlying = true;

	void Awake(){
        instance = this;
	}

	// Use this for initialization
	void Start () {
		// Ground buttons start hidden and reappear on the first frame the controller is not
		// flying.
		for (int i = 0; i < GroundButtons.Length; i++) {
			GroundButtons [i].SetActive (false);
		}
        anim = gameObject.GetComponent<Animator> ();
        // Looked up once by tag; either can be null if no object carries the tag, and
        // OnTriggerEnter checks civilian for null before using it.
        civilian = GameObject.FindGameObjectWithTag ("civ");
        frnd = GameObject.FindGameObjectWithTag ("frnd");
	}
	
	// Update is called once per frame
	void Update () {
        if (gameObject.GetComponent<vThirdPersonController>().isFlying == true)
        {
            for (int i = 0; i < GroundButtons.Length; i++)
            {
                GroundButtons[i].SetActive(false);
            }
            for (int j = 0; j < FlyButtons.Length; j++)
            {
                FlyButtons[j].SetActive(true);
            }

            btnWeapon.SetActive(false);
            btnHideWeapon.SetActive(false);
			rightFlame.SetActive (true);
            leftFlame.SetActive (true);
            wasFlying = true;
        }
        else
        {
            // The weapon buttons are not touched on the ground, so after landing they keep
            // whatever state other code gives them.
            for (int i = 0; i < GroundButtons.Length; i++)
            {
                GroundButtons[i].SetActive(true);
            }
			rightFlame.SetActive (false);
            leftFlame.SetActive (false);
            // Only the first grounded frame schedules IWaitButtons. The fly buttons are reset and
            // hidden 0.1 s later rather than at once.
            if (wasFlying)
            {
                wasFlying = false;
                StartCoroutine(IWaitButtons());
            }
        }
	}

	IEnumerator IWaitButtons(){
		yield return new WaitForSeconds (0.1f);
        for (int j = 0; j < FlyButtons.Length; j++)
        {
            // Each handler is reset with SetUpState while its button is still active, and the
            // button is deactivated only after that.
            FlyButtons[j].GetComponent<ButtonHandler>().SetUpState();

            FlyButtons[j].SetActive(false);

        }
	}

	IEnumerator IWaitForWeapon(){
		yield return new WaitForSeconds (0.5f);
	}

    public void FlyUpSound(){
		// Played at the main camera's position with volume 2.
		AudioSource.PlayClipAtPoint (flyUp, Camera.main.transform.position, 2f);
    }

   public IEnumerator IWebAttack()
    {

		// The web appears 1 s after the throw animation starts, at AttackPoint and along its
		// forward axis; with spiderWebSpeed 5 it moves 5 units per second and is destroyed after 7
		// s.
		anim.Play("Throw");
		yield return new WaitForSeconds (1f);
		GameObject bullet = Instantiate (SpiderWeb, AttackPoint.transform.position, AttackPoint.transform.rotation);
		bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * spiderWebSpeed;
        Destroy(bullet, 7f);
    }

    public IEnumerator IWaitForCam(bool isActive)
    {
        // With true, the gameplay camera turns off and camLerp starts from its pose, then after 5
        // s camLerp turns off and the camera comes back; with false the order is reversed, so the
        // gameplay camera ends up off.
        GamePlay.instance.cam.SetActive(!isActive);
        camLerp.SetActive(isActive);
        camLerp.GetComponent<CamLerp>().transform.position = GamePlay.instance.cam.transform.position;
        camLerp.GetComponent<CamLerp>().transform.rotation = GamePlay.instance.cam.transform.rotation;
        yield return new WaitForSeconds(5);
        camLerp.SetActive(!isActive);
        GamePlay.instance.cam.SetActive(isActive);
    }

	
	public void SpiderSpawn(){
        	// The particle keeps its prefab's own rotation and lasts 1.2 s, and the robot arrives
        	// 0.75 s later, while the particle is still playing.
        	GameObject particle = Instantiate (spiderSpawnParticle, spiderPos.position, spiderSpawnParticle.transform.rotation);
            Destroy (particle, 1.2f);
        	// Invoke finds the method by its name string, so SpiderSpawning must keep that exact
        	// name.
        	Invoke ("SpiderSpawning", 0.75f);
		}

	void SpiderSpawning () {
		AudioSource.PlayClipAtPoint (spiderSpawnSound, Camera.main.transform.position);
		GameObject robot = Instantiate (SpiderRobo, spiderPos.position, spiderPos.rotation);
		// The robot is removed 7 s after it appears.
		Destroy (robot, 7f);		
	}

    void OnTriggerEnter(Collider col)
    {
		// "outer" shows the sit button; "park" hands the view to the lerp camera for 5 s and sets
		// the civilian's isPark animator bool.
		if (col.gameObject.tag == "outer") {
			btnSit.SetActive (true);
		}
		if (col.gameObject.tag == "park") {	
			StartCoroutine (IWaitForCam (true));
			if (civilian != null) {
				civilian.GetComponent<Animator> ().SetBool ("isPark", true);
			}
		}
    }

    void OnTriggerExit(Collider col)
    {
		// Leaving any trigger hides the sit button, whatever the collider's tag.
		btnSit.SetActive (false);		
    }



   public IEnumerator IwaitForSit()
    {
        // The map targets the bike and its physics are enabled before the swap; 0.1 s later the
        // current player is hidden, the rider is shown, isSit is set and
        // CameraAndControlsHandle(false) runs.
        GamePlay.instance._map.m_Target = GamePlay.instance.bike;
        GamePlay.instance.bike.GetComponent<Rigidbody>().isKinematic = false;
        yield return new WaitForSeconds(0.1f);
        GamePlay.instance.players[GamePlay.instance.Player_id].SetActive (false);
        GamePlay.instance.bikeRider.SetActive(true);
        GamePlay.instance.isSit = true;
        GamePlay.instance.CameraAndControlsHandle(false);

    }

    public void Action(vTriggerAction triggerAction){
		StartCoroutine(IAction(triggerAction));
	}

	/// <summary>
	/// The fadeInTime wait comes before the levelComplete check, so with fadeInTime 2 and
	/// levelUpTime 3 the level-up starts at 5 s; btnAction is hidden after the same wait.
	/// </summary>
	public IEnumerator IAction(vTriggerAction action){
		if (action.fadeInOut) {
            yield return new WaitForSeconds (action.fadeInTime);
            StartCoroutine (FadeInOut ());
		}
		if (action.levelComplete) {
			StartCoroutine (LevelUp (action));
		}
        btnAction.SetActive(false);
		yield return new WaitForSeconds (0.1f);
	}

	public IEnumerator FadeInOut () {
		// The win overlay stays active for 5 s.
		GamePlay.instance.WinFadeInOut.SetActive (true);
		yield return new WaitForSeconds (5f);
		GamePlay.instance.WinFadeInOut.SetActive (false);
	}

	public IEnumerator LevelUp (vTriggerAction action) {
		yield return new WaitForSeconds (action.levelUpTime);
		// ILevelUp is started from this component, so it stops if this object is disabled or
		// destroyed.
		StartCoroutine(GamePlay.instance.ILevelUp ());
	}
}
