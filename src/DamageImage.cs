/*
 * Briefly shows the assigned UI Image when EnableImage is called, then hides it again after 0.15
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
 public class DamageImage : MonoBehaviour {
	public Image damage; 
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}
	public void EnableImage()
	{
		damage.GetComponent<Image>().enabled = true;
        // The string must match the method name exactly. A repeat call within 0.15s leaves the
        // earlier Invoke pending, so the image hides early.
        Invoke("disableDImage",.15f);
	}
	void disableDImage()
	{
		damage.GetComponent<Image>().enabled = false;
    }
}
