// Stand-in for the Unity engine, not the real thing: components that hold the state the scripts set
// and read, with no sound, physics or rendering behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float pitch = 1, volume = 1, minDistance = 1, dopplerLevel = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	/// <summary>The host sets the velocity, as physics would.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public bool useGravity = true, isKinematic;
	}

	public class Collider : Component { }

	public class WheelCollider : Collider
	{
		public float steerAngle, motorTorque, brakeTorque, rpm;
	}

	public struct WheelHit { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Canvas : Behaviour { }

	public class Texture : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length;
		public override string ToString() => name + " speed " + speed + " time " + time + " length " + length;
	}

	public class Animation : Behaviour
	{
		public readonly List<AnimationState> clips = new List<AnimationState>();
		public bool isPlaying { get; private set; }
		public AnimationState this[string name] => clips.Find(s => s.name == name);
		public void AddClip(string name, float length) => clips.Add(new AnimationState { name = name, length = length });
		/// <summary>
		/// Only sets isPlaying: no clip time advances and it never stops by itself, unlike Unity,
		/// which plays the clip over its length.
		/// </summary>
		public void Play(string animation) => isPlaying = this[animation] != null;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}

namespace UnityEngine.UI
{
	public class RawImage : Behaviour
	{
		public Texture texture;
	}
}
