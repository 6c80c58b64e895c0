// A plain stand-in for the Unity engine (not Unity itself): the scene, the frame loop, coroutines,
// input for one frame, the log and scene loading. Host is the stand-in's own entry for the example
// and the tests; Unity's player does its part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		const float FrameSeconds = 1f / 64;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> _routines = new List<Routine>();
		internal static KeyCode keyUp;
		internal static string clicked;

		public static IEnumerable<GameObject> Roots { get { return objects.Where(go => go.transform.parent == null).ToList(); } }

		public static void Reset()
		{
			objects.Clear();
			_routines.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			SceneManagement.SceneManager.requested = null;
		}

		// One frame: Start once, then Update, due coroutines and OnGUI on the active scripts.
		public static void Frame()
		{
			Time.time += FrameSeconds * Time.timeScale;
			var scripts = Roots.Where(go => go.activeSelf).SelectMany(go => go.GetComponentsInChildren<MonoBehaviour>()).ToList();
			foreach (var script in scripts.Where(s => !s.started))
			{
				script.started = true;
				Call(script, "Start");
			}
			scripts.ForEach(s => Call(s, "Update"));
			foreach (var routine in _routines.Where(r => !r.owner.destroyed && Time.time >= r.resumeAt).ToList())
			{
				Step(routine);
			}
			scripts.ForEach(s => Call(s, "OnGUI"));
			keyUp = KeyCode.None;
			clicked = null;
		}

		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--)
			{
				Frame();
			}
		}

		public static void KeyUp(KeyCode key)
		{
			keyUp = key;
			Frame();
		}

		public static void Click(string label)
		{
			clicked = label;
			Frame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var running = new Routine { owner = owner, body = routine };
			_routines.Add(running);
			Step(running);
		}

		// A coroutine of a script, and the game time at which it goes on.
		sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal float resumeAt;
		}

		static void Step(Routine routine)
		{
			try
			{
				if (routine.body.MoveNext())
				{
					var wait = routine.body.Current as WaitForSeconds;
					routine.resumeAt = Time.time + (wait == null ? FrameSeconds : wait.seconds);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			_routines.Remove(routine);
		}

		static void Call(MonoBehaviour script, string method)
		{
			for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (found != null)
				{
					try
					{
						found.Invoke(script, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return;
				}
			}
		}
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1f;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == Host.keyUp; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return text == Host.clicked; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Stand-in only: the scene last asked for. Those scenes are not part of these scripts.
		public static string requested { get; internal set; }

		public static void LoadScene(string sceneName)
		{
			Debug.Log("LoadScene: " + sceneName);
			requested = sceneName;
		}
	}
}
