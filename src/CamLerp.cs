/*
 * Starts at the gameplay camera's pose and eases toward a per-level target transform, then hides
 * the gameplay camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamLerp : MonoBehaviour {
	public static CamLerp instance;
	[HideInInspector]
	public Transform to;

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		transform.position = GamePlay.instance.cam.transform.position;
		transform.rotation = GamePlay.instance.cam.transform.rotation;

		// The target comes from the current level's camLerpTo array, indexed by the player's next
		// value.
		to = GamePlay.instance.level[GamePlay.indexLevel - 1].camLerpTo[PlayerController.instance.next];
		GamePlay.instance.cam.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame covers a fraction of the remaining gap, so the motion slows as it nears the
		// target.
		transform.position = Vector3.Lerp (transform.position, to.position, Time.deltaTime * 1.5f);
		transform.rotation = Quaternion.Lerp (transform.rotation, to.rotation, Time.deltaTime * 1.5f);
	}


}
