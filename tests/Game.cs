using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Game
{
	// Runs these commands in the start, as a player types them, and returns what it printed.
	public static string Play (string commands)
	{
		var output = new StringWriter ();
		Console.SetOut (output);
		Engine.build = Scenes.Build;
		Engine.quit = false;
		Program.Run (new StringReader (commands));
		Assert.DoesNotContain ("error:", output.ToString ());
		return output.ToString ();
	}

	// Chooses level n, with every level open, and goes on with the commands; the hint is still up.
	public static string Level (int n, string then, int hero = 0)
	{
		PlayerPrefs.SetInt ("LevelReached", Scenes.Levels);
		PlayerPrefs.SetInt ("PlayerIndex", hero);
		return Menu ($"scene LevelSelection\ncall LevelManger.SelectLevel {n}\nwait 0.1\n{then}");
	}

	public static string Menu (string commands)
	{
		Time.timeScale = 1;
		return Play ("scene MainMenu\n" + commands);
	}

	public static GameObject Find (string name)
	{
		return Engine.objects.FirstOrDefault (o => o.name == name);
	}

	public static bool Shown (string name)
	{
		return Find (name)?.activeInHierarchy == true;
	}

	public static T Get<T> (string name)
	{
		return Find (name).GetComponent<T> ();
	}
}
