using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public class HUDController : MonoBehaviour {
	
	public Image healthSlider;
	vThirdPersonMotor cntrl;

	void Awake(){
	}

	// Use this for initialization
	void Start () {		
		cntrl = FindObjectOfType (typeof(vThirdPersonMotor)) as vThirdPersonMotor;
	}
	
	// Update is called once per frame
	void Update () {
		// The fill eases toward currentHealth / maxHealth, which is 0 to 1 while health stays
		// within its maximum.
		healthSlider.fillAmount = Mathf.Lerp (healthSlider.fillAmount, (cntrl.currentHealth / cntrl.maxHealth), 1f * Time.fixedDeltaTime);
	}
}
