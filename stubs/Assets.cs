// Stand-ins for third-party assets that are not on this machine: the ConsoliAds ad service (it
// prints the ad that it would show and pays nothing), the bl_MiniMap minimap, the bike camera,
// PigeonCoopToolkit's trails and the Separator inspector attribute. Plain, with only the members
// that the game's scripts use.
using System;
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds ();

	public void ShowInterstitial (int sceneIndex)
	{
		Console.WriteLine ($"ad interstitial {sceneIndex}");
	}

	public void ShowRewardedVideo (int sceneIndex)
	{
		Console.WriteLine ($"ad rewarded video {sceneIndex}");
	}
}

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class BikeCamera : MonoBehaviour
{
}

public class SeparatorAttribute : Attribute
{
	public SeparatorAttribute (string title)
	{
	}
}

namespace PigeonCoopToolkit.Effects.Trails
{
	public class Trail : MonoBehaviour
	{
		public bool Emit;
	}

	public class SmokeTrail : Trail
	{
	}

	public class SmoothTrail : Trail
	{
	}
}
