// Stand-in for the Invector third-person controller asset, which is not on this machine: plain,
// with only the members that the game's scripts use.
using UnityEngine;

namespace Invector
{
	public class vThirdPersonCamera : MonoBehaviour
	{
	}

	public class vLockOnTarget : MonoBehaviour
	{
	}
}

namespace Invector.CharacterController
{
	public class vThirdPersonMotor : MonoBehaviour
	{
		public float maxHealth = 100f;
		public float currentHealth = 100f;
	}

	public class vThirdPersonController : vThirdPersonMotor
	{
		public bool isFlying;

		public void Jump ()
		{
		}

		public void Fly ()
		{
			isFlying = true;
		}
	}

	public class GenericInput
	{
		public bool useInput = true;

		public GenericInput (string keyboard, string joystick, string mobile)
		{
		}
	}

	public class vMeleeCombatInput : MonoBehaviour
	{
		public GenericInput horizontalInput = new GenericInput ("Horizontal", "LeftAnalogHorizontal", "Horizontal");
		public GenericInput verticallInput = new GenericInput ("Vertical", "LeftAnalogVertical", "Vertical");
	}

	public class vTriggerAction : MonoBehaviour
	{
		public bool fadeInOut;
		public float fadeInTime;
		public bool levelComplete;
		public float levelUpTime;
	}
}
