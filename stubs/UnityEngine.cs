// Stand-in for the Unity engine: only what the scripts call, plus what a host needs to build a
// scene and send the engine's messages. Nothing is rendered and no player loop runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Scenes are never unloaded here, so every object already lives on.
		public static void DontDestroyOnLoad(Object target) {}

		public static void Destroy(Object target)
		{
			((GameObject)target).destroyed = true;
		}
	}

	public class Component : Object
	{
		internal const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>()
		{
			return gameObject.components.OfType<T>().FirstOrDefault();
		}

		// Calls the named method, public or not, if this component has it.
		internal void Send(string methodName, object[] args)
		{
			GetType().GetMethod(methodName, AnyMember)?.Invoke(this, args);
		}
	}

	public class MonoBehaviour : Component {}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public class Texture : Object {}

	// Holds no pixels: the scripts only hand the image on.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) {}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		// Set by the host, as the engine sets them.
		public static NetworkReachability internetReachability;
		public static string loadedLevelName;

		// Starts no browser: the URL goes to the log.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public class GameObject : Object
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		readonly List<GameObject> children = new List<GameObject>();
		internal bool destroyed;
		public string name;
		public string tag;

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			parent?.children.Add(this);
			scene.Add(this);
		}

		// The inspector's values are set first, as a scene would; then Awake and, unless the
		// object was destroyed, OnEnable.
		public T AddComponent<T>(params (string field, object value)[] inspector) where T : Component, new()
		{
			T component = new T { gameObject = this };
			foreach (var (field, value) in inspector)
				typeof(T).GetField(field, Component.AnyMember).SetValue(component, value);
			components.Add(component);
			component.Send("Awake", null);
			if (!destroyed)
				component.Send("OnEnable", null);
			return component;
		}

		public void SendMessage(string methodName, params object[] args)
		{
			foreach (Component component in components.ToArray())
				component.Send(methodName, args);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return scene.Find(o => !o.destroyed && o.tag == tag);
		}

		// No object is ever inactive here, so includeInactive changes nothing.
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
	}
}
