/*
 * Plays one of three clips, a right punch, a left punch or a kick, at the main camera's position,
 * each through its own public method.
 */
using UnityEngine;

public class RobotHitSounds : MonoBehaviour
{
    public AudioClip rightPunch;
    public AudioClip leftPunch;
    public AudioClip kick;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RightPunch()
    {
        AudioSource.PlayClipAtPoint(rightPunch, Camera.main.transform.position);
    }

    public void LeftPunch()
    {
        AudioSource.PlayClipAtPoint(leftPunch, Camera.main.transform.position);
    }

    public void Kick()
    {
        AudioSource.PlayClipAtPoint(kick, Camera.main.transform.position);
    }
}
