// Stand-in for the Unity engine, not the real thing: objects, game objects and components, and the
// registry of the scene's objects, with only what the game's scripts and the console host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool dead => destroyed;

		static bool Alive(Object o) => o is not null && !o.dead;
		public static implicit operator bool(Object o) => Alive(o);
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => a is null ? !Alive(b) : b is null ? !Alive(a) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destruction is immediate here; Unity defers it to the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
					Destroy(child.gameObject);
				g.transform.parent?.children.Remove(g.transform);
				GameObject.all.Remove(g);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		public static void Destroy(Object obj, float t) => MonoBehaviour.Schedule(null, null, MonoBehaviour.After(t, () => Destroy(obj)));

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			// Only the original's own components are shallow-copied, with no children and no
			// reference remapping; Unity clones the whole hierarchy.
			foreach (Component c in source.components)
				if (!(c is Transform))
					copy.Attach(c.Copy());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;

		/// <summary>Active, undestroyed game objects or components of the type.</summary>
		public static Object[] FindObjectsOfType(Type type) =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) : this(name, true) { }

		/// <summary>An object outside the scene is an asset, as Resources.Load gives.</summary>
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = Attach(new Transform());
			if (inScene)
				all.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>())
					b.Wake();
		}

		public T AddComponent<T>() where T : Component => Attach((T)Activator.CreateInstance(typeof(T)));

		internal T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				b.awake = b.started = false;
				if (activeInHierarchy)
					b.Wake();
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		/// <summary>This object's and its active descendants' components.</summary>
		public T[] GetComponentsInChildren<T>() => !activeSelf ? new T[0] :
			components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// Matches the name exactly; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		/// <summary>
		/// Any tag string is accepted here; Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public void SendMessage(string methodName, object value)
		{
			// Silent when no script has the method; Unity's SendMessage logs an error by default.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool dead => destroyed || gameObject.dead;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}
}
