// The start: does the engine's part. It opens MainMenu, then reads one command a line from
// standard input, as the README lists them, until the input ends or the game quits.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Instance members of any access, so Call reaches private methods but never static ones.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static void Main ()
	{
		// Open calls build for each scene it opens, so the builder must be set before the first
		// Open.
		Engine.build = Scenes.Build;
		Engine.Open ("MainMenu");
		Run (Console.In);
	}

	public static void Run (TextReader input)
	{
		string line;
		// Quit is tested before each read, so no line is read after a command quits the game.
		while (!Engine.quit && (line = input.ReadLine ()) != null) {
			try {
				// The line splits into at most three parts, so the value keeps its spaces: "call
				// Hint.Show two words" passes "two words". A failing command only prints its error
				// and the loop goes on.
				Do (line.Trim ().Split (' ', 3));
			} catch (Exception e) {
				Console.WriteLine ($"error: {e.Message}");
			}
		}
	}

	static void Do (string[] words)
	{
		string arg = words.Length > 1 ? words [1] : null;
		switch (words [0]) {
		case "scene":
			Engine.Open (arg);
			break;
		case "call":
			// This needs an active object. One frame then runs, so Update and any due jobs follow
			// the call.
			Call (Find (Object (arg), true), Member (arg), words.Length > 2 ? words [2] : null);
			Engine.Frame ();
			break;
		case "set":
			// This also reaches inactive objects and runs no frame.
			Set (Find (Object (arg), false), Member (arg), words [2]);
			break;
		case "key":
			// The key is down for one frame only, because Frame resets it to None.
			Engine.key = Enum.Parse<KeyCode> (arg);
			Engine.Frame ();
			break;
		case "wait":
			// Thirty frames a second: "wait 0.5" runs 15 frames, while "wait 0.01" rounds 0.3 to
			// none. A dot is always the decimal mark.
			for (int i = (int)Math.Round (float.Parse (arg, CultureInfo.InvariantCulture) * 30); i > 0 && !Engine.quit; i--)
				Engine.Frame ();
			break;
		case "show":
			// Without a name, every active object is listed in build order; a named object is
			// found even when inactive.
			if (arg == null)
				Engine.objects.Where (o => o.activeInHierarchy).ToList ().ForEach (o => Console.WriteLine (Look (o)));
			else
				Describe (Find (arg, false));
			break;
		case "":
			break;
		default:
			Console.WriteLine ("commands: scene NAME, call OBJECT.METHOD [ARG], set OBJECT.MEMBER VALUE, key NAME, wait SECONDS, show [OBJECT]");
			break;
		}
	}

	static string Object (string path)
	{
		// This takes everything up to the last dot, so "A.B.Show" names object "A.B". A path
		// without a dot throws here.
		return path.Substring (0, path.LastIndexOf ('.'));
	}

	static string Member (string path)
	{
		return path.Substring (path.LastIndexOf ('.') + 1);
	}

	static GameObject Find (string name, bool active)
	{
		// The first object built with that name wins. A miss throws, so the command reports it.
		return Engine.objects.FirstOrDefault (o => o.name == name && (o.activeInHierarchy || !active)) ?? throw new ArgumentException ($"no {(active ? "active " : "")}object {name}");
	}

	// As SendMessage: every component's method of that name, private ones too; a button that is
	// not interactable takes no tap.
	static void Call (GameObject target, string method, string arg)
	{
		// With no Button this compares null with false, which fails, so the object is tapped.
		if (target.GetComponent<Button> ()?.interactable == false) {
			Console.WriteLine ($"{target.name} is not interactable");
			return;
		}
		var found = false;
		foreach (var c in target.GetComponents<Component> ()) {
			// Arity must match: no parameter without an argument, exactly one with one. On each
			// component the first such overload found is used.
			var m = c.GetType ().GetMethods (Members).FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == (arg == null ? 0 : 1));
			if (m == null)
				continue;
			found = true;
			object result;
			try {
				result = m.Invoke (c, arg == null ? null : new [] { Value (m.GetParameters () [0].ParameterType, arg) });
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
			// A returned enumerator is started as a coroutine on that component.
			if (result is IEnumerator routine)
				((MonoBehaviour)c).StartCoroutine (routine);
		}
		if (!found)
			Console.WriteLine ($"no {method} on {target.name}");
	}

	static void Set (GameObject target, string member, string value)
	{
		foreach (var c in target.GetComponents<Component> ()) {
			// Only public members are found. A field wins over a property, and the first component
			// with either ends the search.
			var field = c.GetType ().GetField (member);
			var property = c.GetType ().GetProperty (member);
			if (field != null) {
				field.SetValue (c, Value (field.FieldType, value));
				return;
			}
			if (property != null) {
				property.SetValue (c, Value (property.PropertyType, value));
				return;
			}
		}
		Console.WriteLine ($"no {member} on {target.name}");
	}

	// A number, true/false or text; else the name of an object, whose component of that type is
	// passed, or a collision with it.
	static object Value (Type type, string text)
	{
		// Conversion is culture-invariant, so "2.5" becomes a float and "true" a bool.
		if (type.IsPrimitive || type == typeof (string))
			return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
		// Inactive objects count too. The collision's one contact point is the object's position,
		// and a type the object lacks gives null.
		var other = Find (text, false);
		return type == typeof (Collision) ? new Collision (other, other.transform.position) : other.GetComponent (type);
	}

	static string Look (GameObject o)
	{
		var line = o.name;
		var text = o.GetComponent<Text> ();
		var image = o.GetComponent<Image> ();
		var button = o.GetComponent<Button> ();
		if (text != null)
			line += $" \"{text.text}\"";
		if (image != null)
			line += $" fill {image.fillAmount:0.00}{(image.sprite != null ? " " + image.sprite.name : "")}{(image.enabled ? "" : " (hidden)")}";
		if (button != null)
			line += button.interactable ? " [button]" : " [button, not interactable]";
		return line;
	}

	static void Describe (GameObject o)
	{
		Console.WriteLine ($"{o.name} at {o.transform.position}{(o.activeInHierarchy ? "" : " (inactive)")}");
		// Skip (1) passes over the Transform that every GameObject gets first; only public fields
		// are shown.
		foreach (var c in o.GetComponents<Component> ().Skip (1))
			foreach (var f in c.GetType ().GetFields ())
				Console.WriteLine ($"  {c.GetType ().Name}.{f.Name} = {Show (f.GetValue (c))}");
	}

	static string Show (object value)
	{
		if (value is UnityEngine.Object o)
			return o.name;
		if (value is Array a)
			return "[" + string.Join (", ", a.Cast<object> ().Select (Show)) + "]";
		return value?.ToString () ?? "none";
	}
}
