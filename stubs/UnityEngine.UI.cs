// Stand-in for Unity's UI, scene management and ads namespaces, which are not on this machine:
// plain, with only the members that the game's scripts call.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01 (value); } }
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// The scene ends at the end of the frame, when the host builds the next.
		public static void LoadScene (string sceneName)
		{
			Console.WriteLine ($"load {sceneName}");
			Engine.next = sceneName;
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = Engine.scene };
		}
	}
}

namespace UnityEngine.Advertisements
{
	// InApp names this namespace and calls nothing in it.
	public static class Advertisement
	{
	}
}
