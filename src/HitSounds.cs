using UnityEngine;

public class HitSounds : MonoBehaviour {
	public AudioClip RPunch, LPunch, RKick;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each plays its clip once at the main camera's position, so Camera.main must exist.
	/// </summary>
	public void RightPunch(){
		AudioSource.PlayClipAtPoint (RPunch, Camera.main.transform.position);
	}
	public void LeftPunch(){
		AudioSource.PlayClipAtPoint (LPunch, Camera.main.transform.position);
	}
	public void Kick(){
		AudioSource.PlayClipAtPoint (RKick, Camera.main.transform.position);
	}

}
