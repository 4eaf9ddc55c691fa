// Small working replacement for Unity Standard Assets' CrossPlatformInputManager, which is not on
// this machine: virtual axes and buttons kept by name, their values readable.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis> ();
		static HashSet<string> pressed = new HashSet<string> ();

		public class VirtualAxis
		{
			public string name;
			public float GetValue;

			public VirtualAxis (string name)
			{
				this.name = name;
			}

			public void Update (float value)
			{
				GetValue = value;
			}

			public void Remove ()
			{
				axes.Remove (name);
			}
		}

		// A name already registered keeps its first axis.
		public static void RegisterVirtualAxis (VirtualAxis axis)
		{
			axes.TryAdd (axis.name, axis);
		}

		static VirtualAxis Axis (string name)
		{
			if (!axes.ContainsKey (name))
				RegisterVirtualAxis (new VirtualAxis (name));
			return axes [name];
		}

		public static float GetAxis (string name)
		{
			return Axis (name).GetValue;
		}

		public static bool GetButton (string name)
		{
			return pressed.Contains (name);
		}

		public static void SetButtonDown (string name)
		{
			pressed.Add (name);
		}

		public static void SetButtonUp (string name)
		{
			pressed.Remove (name);
		}

		public static void SetAxisPositive (string name)
		{
			Axis (name).Update (1f);
		}

		public static void SetAxisZero (string name)
		{
			Axis (name).Update (0f);
		}

		public static void SetAxisNegative (string name)
		{
			Axis (name).Update (-1f);
		}
	}
}
