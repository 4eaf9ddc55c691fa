/*
 * Connects on-screen UI buttons to player actions and to the cross-platform input layer. Start
 * caches the object tagged Player and its Animator, so the action methods work only after Start
 * has run. The state methods pass Name to CrossPlatformInputManager, and Update refills the button
 * image as a cooldown gauge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Invector.CharacterController;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class ButtonHandler : MonoBehaviour
	{
		GameObject _player;
		Animator anim;
		GameObject _image;

		public string Name;

		// Use this for initialization
		void Start()
		{
			
			// If no object is tagged Player, this is null and the next line throws.
			_player = GameObject.FindGameObjectWithTag ("Player");
			anim = _player.GetComponent<Animator> ();
			_image = GameObject.FindGameObjectWithTag ("outer");
		}

		void OnEnable()
		{

		}

		public void SetDownState()
		{
			CrossPlatformInputManager.SetButtonDown(Name);
		}


		public void SetUpState()
		{
			CrossPlatformInputManager.SetButtonUp(Name);
		}


		public void SetAxisPositiveState()
		{
			CrossPlatformInputManager.SetAxisPositive(Name);
		}


		public void SetAxisNeutralState()
		{
			CrossPlatformInputManager.SetAxisZero(Name);
		}


		public void SetAxisNegativeState()
		{
			CrossPlatformInputManager.SetAxisNegative(Name);
		}


		public void Update()
		{
			// The gauge refills at 0.1 per second, so it goes from empty to full in ten seconds. A
			// "SpecialAttack" button adds 0.4 more, so it fills at 0.5 per second and is full in
			// two.
			if (GetComponent<Image> ().fillAmount < 1) {
				GetComponent<Image> ().fillAmount += Time.deltaTime*0.1f;
			}

			if(GetComponent<Button>().gameObject.name=="SpecialAttack" && GetComponent<Image>().fillAmount<1)
			{
				GetComponent<Image> ().fillAmount += Time.deltaTime*0.4f;
			}
		}
		public void Fly()
		{
			_player.GetComponent<PlayerController> ().FlyUpSound ();
			StartCoroutine (IStartFly ());
		}
		IEnumerator IStartFly()
		{
			// Flight starts 0.65 seconds after the fly-up sound is triggered.
			yield return new WaitForSeconds (0.65f);
			_player.GetComponent<vThirdPersonController> ().Fly ();
		}

		void IActiveAgain()
		{
			GetComponent<Button> ().interactable = true;
		}
		public void SpiderRobo()
		{
			anim.Play ("GoSpider");
			_player.GetComponent<PlayerController> ().SpiderSpawn();
			GetComponent<Button>().interactable = false;
			GetComponent<Image> ().fillAmount = 0;
			// The button is re-enabled by method name after 10 seconds, which matches the
			// ten-second refill of a gauge that is not "SpecialAttack".
			Invoke ("IPantherAttack",10);
		}

		void IPantherAttack()
		{
			GetComponent<Button> ().interactable = true;
		}
		public void WebAttack()
		{
			StartCoroutine (_player.GetComponent<PlayerController> ().IWebAttack ());
		}
		public void Sit()
		{
			StartCoroutine (_player.GetComponent<PlayerController> ().IwaitForSit ());
		}
	}
}
