using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;


using Invector.CharacterController;

/// <summary>
/// Drives the hero into flight by pushing values into virtual joystick axes and animator
/// parameters.
/// </summary>
public class RayCastTest : MonoBehaviour
{
    public int length;
    public Transform AttackPoint;
    public GameObject Bullet;
    public GameObject hook;
    GameObject curHook;
    Vector3 _hitPoint;
    public float bulletSpeed = 5f;
    Vector3 Pos;
    Animator anim;
    public float step = 1f;
    bool isMove;

    bool isClimb;

    public GameObject joyStick;


    public GenericInput horizontalInput = new GenericInput("Horizontal", "LeftAnalogHorizontal", "Horizontal");
    float counter = 1f;


    public string horizontalAxisName = "Horizontal";            // The name given to the horizontal axis for the cross platform input
    public string verticalAxisName = "Vertical";                // The name given to the vertical axis for the cross platform input

    CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; 							// Reference to the joystick in the cross platform input
    CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;



    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();

        // create new axes based on axes names
        m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
        // register the axes
        CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);

        // create new axes based on axes names
        m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
        // register the axes
        CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
    }

    // Frees the axes' names, so the next scene's RayCastTest can register its own.
    void OnDestroy()
    {
        m_HorizontalVirtualAxis.Remove();
        m_VerticalVirtualAxis.Remove();
    }

    // Update is called once per frame
    void Update()
    {
        


    }

   /// <summary>
   /// Jump, then Fly 0.2 s later, then 0.5 s later input is pushed. With counter 1, horizontal is
   /// -1 and vertical 1, a forward-left diagonal. isMove is set 1 s after that.
   /// </summary>
   IEnumerator IStartFly()
    {
        GetComponent<vThirdPersonController>().Jump();
        yield return new WaitForSeconds(0.2f);
        GetComponent<vThirdPersonController>().Fly();
        yield return new WaitForSeconds(0.5f);
        anim.SetFloat("InputMagnitude", counter);
        anim.SetFloat("InputVertical", counter);
        m_HorizontalVirtualAxis.Update(-counter);
        m_VerticalVirtualAxis.Update(counter);
        yield return new WaitForSeconds(1f);
        isMove = true;
    }

    
    /// <summary>
    /// Same throw timing as PlayerController's web attack, but uses Bullet and bulletSpeed.
    /// </summary>
    public IEnumerator IWebAttack()
    {

		anim.Play("Throw");
		yield return new WaitForSeconds (1f);
		GameObject bullet = Instantiate (Bullet, AttackPoint.transform.position, AttackPoint.transform.rotation);
		bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * bulletSpeed;
        Destroy(bullet, 7f);
    }

    void OnCollisionEnter(Collision col)
    {
    }

}
