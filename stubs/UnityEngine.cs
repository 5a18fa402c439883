// Stand-in for the Unity engine (UnityEngine), which cannot run here. It holds only the members
// that the game and play/ call. Nothing is drawn or heard: a sprite is a name, a sound a flag.
// Engine, at the end, is the frame loop that Unity runs for a scene and that play/ drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public Transform transform = new Transform();
		private bool active = true;
		private List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>() where T : Component
		{
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(Component component in components)
			{
				if(component is T)
				{
					found.Add((T)component);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// The first active object of that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.active && o.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return gameObject.GetComponents<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the routine up to its first yield at once; Engine resumes it when its wait is over.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(routine);
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Material material = new Material();
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// No art ships: every path gives a blank asset named by that path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			T asset = new T();
			asset.name = path;
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>
	/// Kept in a text file, one "KEY=value" a line, written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		private static string loadedPath;
		private static Dictionary<string, string> values = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values().ContainsKey(key) && int.TryParse(values[key], out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key)
		{
			return Values().ContainsKey(key) ? values[key] : "";
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}

		private static Dictionary<string, string> Values()
		{
			if(loadedPath != path)
			{
				loadedPath = path;
				values.Clear();
				if(File.Exists(path))
				{
					foreach(string line in File.ReadAllLines(path))
					{
						int split = line.IndexOf('=');
						values[line.Substring(0, split)] = line.Substring(split + 1);
					}
				}
			}
			return values;
		}
	}

	/// <summary>
	/// The host sets the release of the mouse button for one frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonUp;

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && buttonUp;
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	/// <summary>
	/// Unity's player loop for one scene: Awake, then Start, on each behaviour; then every frame
	/// Update on each behaviour whose object is active, then the coroutines whose wait is over.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		private static List<KeyValuePair<IEnumerator, double>> waiting = new List<KeyValuePair<IEnumerator, double>>();
		private static double now;

		/// <summary>
		/// Drops the objects and coroutines of the scene before, so that a new one can be built.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			waiting.Clear();
			now = 0;
		}

		public static void Begin()
		{
			Call("Awake");
			Call("Start");
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			now += deltaTime;
			Call("Update");
			List<KeyValuePair<IEnumerator, double>> due = waiting.FindAll(w => w.Value <= now);
			waiting.RemoveAll(w => w.Value <= now);
			foreach(KeyValuePair<IEnumerator, double> routine in due)
			{
				Resume(routine.Key);
			}
			Input.buttonUp = false;
		}

		public static void Quit()
		{
			Call("OnApplicationQuit");
		}

		internal static void Resume(IEnumerator routine)
		{
			if(routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add(new KeyValuePair<IEnumerator, double>(routine, now + (wait == null ? 0 : wait.seconds)));
			}
		}

		private static void Call(string method)
		{
			foreach(GameObject o in objects.ToArray())
			{
				foreach(MonoBehaviour behaviour in o.GetComponents<MonoBehaviour>())
				{
					MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if(o.activeSelf && m != null)
					{
						m.Invoke(behaviour, null);
					}
				}
			}
		}
	}
}
