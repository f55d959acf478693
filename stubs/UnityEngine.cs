// Stand-in for the Unity engine: only the members that the menu's scripts call, plus what the example needs to set a scene up.
// In place of the engine's player loop, Time.Play plays frames of simulated time.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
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

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
		}
	}

	public class Object
	{
		public static implicit operator bool(Object exists)
		{
			return (object)exists != null;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// calls the method of that name, public or not, on each component; one that returns IEnumerator runs as a coroutine
		public void SendMessage(string methodName, params object[] args)
		{
			foreach(Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if(method != null && method.Invoke(component, args) is IEnumerator routine)
				{
					Time.Run(routine);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Animation animation
		{
			get { return gameObject.animation; }
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
	}

	public class MonoBehaviour : Component
	{
	}

	public class AnimationClip
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1;
		public float time;
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		float playingUntil = -1;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
			states[newName] = new AnimationState();
		}

		public AnimationClip GetClip(string name)
		{
			return clips[name];
		}

		public AnimationState this[string name]
		{
			get { return states[name]; }
		}

		// plays the clip for its length on the engine's clock
		public void CrossFade(string animation)
		{
			playingUntil = Time.time + clips[animation].length;
		}

		public bool isPlaying
		{
			get { return Time.time < playingUntil; }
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

	public static class Time
	{
		public static float timeScale = 1;
		public static float time = 0;
		static List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>>();

		// the player loop: plays frames for that many seconds, resuming each coroutine after its wait or on the next frame
		public static void Play(float seconds)
		{
			float end = time + seconds;
			while(time < end)
			{
				time += 1 / 60f;
				List<KeyValuePair<float, IEnumerator>> due = waiting.Where(wait => wait.Key <= time).ToList();
				waiting.RemoveAll(wait => wait.Key <= time);
				foreach(KeyValuePair<float, IEnumerator> wait in due)
				{
					Run(wait.Value);
				}
			}
		}

		internal static void Run(IEnumerator routine)
		{
			if(routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add(new KeyValuePair<float, IEnumerator>(time + (wait == null ? 0 : wait.seconds), routine));
			}
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		// no other scene is here: logs the level that it would load
		public static void LoadLevel(string name)
		{
			Debug.Log("LoadLevel " + name);
			loadedLevelName = name;
		}
	}

	// kept in a file in the working directory, so that progress lasts from one start to the next
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs = File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(prefs[key]) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return HasKey(key) ? prefs[key] : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(path, prefs.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}
}
