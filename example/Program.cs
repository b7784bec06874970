// The console host: does the Unity engine's part so that the game's scripts run, and turns typed
// lines into button presses, held keys, the joystick and what physics would report (see README).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

bool quit = false;
// Application.Quit in a script raises quitting, which ends the loop after that line.
Application.quitting += () => quit = true;
// Preferences survive between runs in PlayerPrefs.txt.
Scenes.Boot("PlayerPrefs.txt");
// One 0.02 s frame, so the menu's scripts run Start before any typed line.
Scenes.Wait(0.02f);
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		if (words.Length > 0)
			Run(words);
	}
	catch (Exception e)
	{
		// Call's reflective Invoke wraps a script's exception, so unwrapping one level shows the
		// script's own. Missing words or bad numbers land here too, and input continues.
		e = e.InnerException ?? e;
		Console.WriteLine(e.GetType().Name + ": " + e.Message);
	}
}

// Invariant culture: 0.5 parses the same on any locale.
static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

static void Run(string[] a)
{
	switch (a[0])
	{
		case "wait": Scenes.Wait(Number(a[1])); break;
		case "hold": Input.held.Add(a[1]); break;
		case "release": Input.held.Remove(a[1]); break;
		// Every bike shares this joystick transform; z stays 0.
		case "stick": Scenes.Bike().JoyObject.localPosition = new Vector3(Number(a[1]), Number(a[2]), 0); break;
		case "speed": Scenes.Speed(Number(a[1])); break;
		case "hit": Scenes.Hit(a[1], a.Length > 2 ? a[2] : null); break;
		case "enter": Scenes.Enter(a[1]); break;
		case "load": Application.LoadLevel(a[1]); Scenes.Wait(0.02f); break;
		// Without the guard, a bare show would index a missing word instead of falling through to
		// the next case.
		case "show" when a.Length > 1: Show(Scenes.Named(a[1])); break;
		case "show":
			Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
			Console.WriteLine("objects: " + string.Join(", ", Object.FindObjectsOfType(typeof(GameObject)).Select(o => o.name)));
			Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.All.Select(kv => kv.Key + "=" + kv.Value)));
			break;
		default: Call(a[0]); break;
	}
}

/// <summary>Class.Method: the public method of the active component of that class, as its button calls it.</summary>
static void Call(string command)
{
	// Exactly one dot is required, so only classes outside any namespace can be named.
	string[] parts = command.Split('.');
	Type type = parts.Length == 2 ? typeof(DriveMe).Assembly.GetType(parts[0]) : null;
	// Only public parameterless methods, instance or static.
	MethodInfo method = type?.GetMethod(parts[1], Type.EmptyTypes);
	// Inactive objects are skipped, so a component on a hidden object counts as absent.
	Object target = method == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
	if (method == null)
		Console.WriteLine("unknown command: " + command);
	else if (target == null)
		Console.WriteLine("no active " + parts[0] + " in this scene");
	else
		method.Invoke(target, null);
}

static void Show(GameObject g)
{
	Console.WriteLine(g.name + ": position " + g.transform.position + ", rotation " + g.transform.eulerAngles + ", active " + g.activeInHierarchy);
	foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
	{
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		var members = c.GetType().GetFields(flags).Select(f => (f.Name, f.DeclaringType, Value: f.GetValue(c)))
			.Concat(c.GetType().GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Select(p => (p.Name, p.DeclaringType, Value: p.GetValue(c))));
		// Keeps members declared on strict subclasses of Component: Object's name and Component's
		// gameObject and transform drop out, Behaviour's enabled stays.
		Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", members.Where(m => m.DeclaringType.IsSubclassOf(typeof(Component))).Select(m => m.Name + " " + Format(m.Value))));
	}
}

// Object precedes IEnumerable so a destroyed one prints null; string precedes it so text is not
// split into characters.
static string Format(object value) => value switch
{
	null => "null",
	Object o => o ? o.name : "null",
	string s => s,
	IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
	_ => Convert.ToString(value, CultureInfo.InvariantCulture),
};
