// Stand-in for the Unity engine, not the real thing: script messages, coroutines, Invoke and the
// frame clock. The host runs the frames with Time.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double at;
			public int frame;
		}

		static readonly List<Routine> routines = new List<Routine>();
		internal bool awake, started;
		internal bool runs => this && enabled && gameObject.activeInHierarchy;

		public static void print(object message) => Debug.Log(message);

		internal void Wake()
		{
			if (!awake)
			{
				awake = true;
				// Only Awake is sent; Unity sends OnEnable after it, which scripts never receive
				// here.
				Call("Awake");
			}
		}

		MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		/// <summary>Calls the named message if the script has it; what it throws is logged, as Unity does.</summary>
		internal void Call(string name, params object[] args)
		{
			try { Method(name)?.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		public void StartCoroutine(string methodName)
		{
			MethodInfo m = Method(methodName);
			if (m == null || m.ReturnType != typeof(IEnumerator))
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			else
				Schedule(this, methodName, (IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(string methodName) => routines.RemoveAll(r => (object)r.owner == this && r.name == methodName);

		public void Invoke(string methodName, float time)
		{
			if (Method(methodName) == null)
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else
				Schedule(this, null, After(time, () => Call(methodName)));
		}

		internal static IEnumerator After(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}

		internal static void Schedule(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r)
		{
			bool more = false;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); }
			if (!more)
				routines.Remove(r);
			r.at = Time.now + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = Time.frameCount;
		}

		/// <summary>Goes on with each routine whose wait is over; a routine whose owner is destroyed ends.</summary>
		internal static void Resume()
		{
			foreach (Routine r in routines.ToArray())
			{
				// Only destruction ends a routine here; Unity also stops coroutines when their
				// object is deactivated.
				if (r.owner is not null && !r.owner)
					routines.Remove(r);
				else if (routines.Contains(r) && r.frame < Time.frameCount && Time.now >= r.at - 1e-4)
					Advance(r);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal static double now;
		internal static int frameCount;
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;

		/// <summary>One frame: Start where due, then FixedUpdate, Update, coroutines and LateUpdate.</summary>
		public static void Step(float seconds)
		{
			deltaTime = seconds * timeScale;
			now += deltaTime;
			frameCount++;
			MonoBehaviour[] scripts = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in scripts)
				if (b.runs && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			// FixedUpdate runs exactly once per Step, whereas Unity runs it on its own fixed
			// timestep, zero or more times a frame.
			Send(scripts, "FixedUpdate");
			Send(scripts, "Update");
			MonoBehaviour.Resume();
			Send(scripts, "LateUpdate");
		}

		static void Send(MonoBehaviour[] scripts, string message)
		{
			foreach (MonoBehaviour b in scripts)
				if (b.runs)
					b.Call(message);
		}
	}
}
