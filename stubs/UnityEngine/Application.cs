// Stand-in for the Unity engine, not the real thing: application, scenes, input, resources, saved
// preferences and the log. The host registers a builder per scene name and holds keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static NetworkReachability? reachability;
		public static event Action quitting;

		/// <summary>Answers from this machine's network interfaces unless a test has set it.</summary>
		public static NetworkReachability internetReachability
		{
			get => reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
			set => reachability = value;
		}

		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitting?.Invoke();
		}
	}

	public static class Input
	{
		public static readonly HashSet<string> held = new HashSet<string>();
		public static bool GetKey(string name) => held.Contains(name);
	}

	public static class Resources
	{
		/// <summary>The game's art is not in these files: a blank placeholder named after the path.</summary>
		public static Object Load(string path) => new GameObject(path, false);
	}

	/// <summary>Kept in the file that Open names, so that a later start finds them; in memory when none is named.</summary>
	public static class PlayerPrefs
	{
		static string path;
		static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		public static IReadOnlyDictionary<string, int> All => values;

		public static void Open(string file)
		{
			path = file;
			values.Clear();
			if (File.Exists(file))
				foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split('=')))
					values[pair[0]] = int.Parse(pair[1]);
		}

		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (path != null)
				File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception e) => LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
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
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active;
		public static Scene GetActiveScene() => active;

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
		public static void LoadScene(string sceneName)
		{
			Debug.Log("Loading scene " + sceneName);
			foreach (GameObject g in GameObject.all.ToArray())
				if (!g.transform.root.gameObject.kept)
					Object.Destroy(g);
			active.name = sceneName;
			if (builders.TryGetValue(sceneName, out Action build))
				build();
			else
				Debug.Log("Scene " + sceneName + " has no builder here: it is empty.");
		}
	}
}
