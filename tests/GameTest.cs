using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the host does, with fresh preferences, and reads what it logs.</summary>
public abstract class GameTest
{
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(log);
		Scenes.Boot(null);
		Scenes.Wait(0.02f);
	}

	protected static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
	protected static bool Active(string name) => GameObject.Find(name);
	protected bool Logged(string text) => log.ToString().Contains(text);

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Scenes.Wait(0.02f);
	}

	protected static DriveMe Ride()
	{
		Load("Main");
		return Scenes.Bike();
	}

	/// <summary>Wings out and 50 km/h: the bike takes off.</summary>
	protected static DriveMe TakeOff()
	{
		DriveMe bike = Ride();
		bike.PlaneTakeClick();
		Scenes.Speed(50);
		Scenes.Wait(0.02f);
		return bike;
	}
}
