// Stand-in for the Unity engine, which cannot run here: only the members the scripts call, plus
// Engine, the frame loop that plays the engine's part for the example host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static string[] scenes;
		public static Action<string> build;
		static List<(MonoBehaviour b, string m, float left)> invokes = new List<(MonoBehaviour, string, float)>();

		public static IEnumerable<GameObject> Active => objects.Where(g => g.activeInHierarchy).ToList();
		static IEnumerable<MonoBehaviour> Behaviours => Active.SelectMany(g => g.components).OfType<MonoBehaviour>();

		public static void Load(int index)
		{
			objects.Clear();
			invokes.Clear();
			Application.loadedLevel = index;
			build(scenes[index]);
		}

		public static void Invoke(MonoBehaviour b, string m, float seconds) => invokes.Add((b, m, seconds));

		/// <summary>Calls a method of any access, printing what it throws as the engine's console would.</summary>
		public static void Send(object target, string name, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine($"{target.GetType().Name}.{name}: {e.InnerException.Message}");
			}
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			foreach (var b in Behaviours.Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (var b in Behaviours.Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in Behaviours.Where(b => b.enabled && b.started))
			{
				Send(b, "Update");
			}
			var all = invokes.Select(i => (i.b, i.m, left: i.left - Time.deltaTime)).ToList();
			invokes = all.Where(i => i.left > 0.0001f).ToList();
			foreach (var i in all.Where(i => i.left <= 0.0001f))
			{
				Send(i.b, i.m);
			}
		}
	}

	public class Object
	{
		public string name;

		public static T FindObjectOfType<T>() => Engine.Active.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject(string name, Transform parent = null)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			transform.parent = parent;
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Engine.Active.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Active.FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
		public int childCount => Engine.objects.Count(g => g.transform.parent == this);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public record struct Quaternion(float x, float y, float z, float w);

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process and are never written to disk, unlike Unity,
		/// which keeps them across runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Application
	{
		public static int loadedLevel;

		/// <summary>
		/// Loads at once, clearing every object and pending Invoke, whereas Unity applies a scene
		/// load at the next frame; an unknown name gives index -1 and throws here, where Unity logs
		/// an error.
		/// </summary>
		public static void LoadLevel(int index) => Engine.Load(index);
		public static void LoadLevel(string name) => Engine.Load(Array.IndexOf(Engine.scenes, name));
		/// <summary>
		/// Prints the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Animator : Behaviour { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioSource : Behaviour
	{
		public bool mute, loop, isPlaying;
		public AudioClip clip;
		public float volume = 1;

		/// <summary>
		/// Play only sets isPlaying, which then stays true; in Unity it turns false when a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		float fill = 1;

		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Button : Behaviour
	{
		public Image image => GetComponent<Image>();
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}
