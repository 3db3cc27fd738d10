// Stand-in for the Unity engine's player loop: scene loading, fixed frames, messages, coroutines and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();

		private static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Load(string level) {
			foreach (GameObject go in objects.Where(o => !o.kept).ToArray()) {
				Object.Destroy(go);
			}
			Application.loadedLevelName = level;
			Time.timeSinceLevelLoad = 0f;
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) {
				Frame();
			}
		}

		public static void Broadcast(string methodName, object value) {
			foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToArray()) {
				go.SendMessage(methodName, value);
			}
		}

		private static void Frame() {
			// Every frame advances a fixed 0.02 s scaled by timeScale, unlike Unity, where frame
			// length follows real time.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.realtimeSinceStartup += frameTime;
			Each(0, "Awake");
			Each(1, "Start");
			Each(2, "Update");
			foreach (var r in routines.ToArray()) {
				if (r.owner.destroyed) {
					routines.Remove(r);
				} else if (Time.time >= r.until) {
					routines.Remove(r);
					StartCoroutine(r.owner, r.routine);
				}
			}
		}

		private static void Each(int phase, string message) {
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
			foreach (Component c in live) {
				bool enabled = phase == 0 || (c as Behaviour)?.enabled != false;
				if (!c.destroyed && c.gameObject.activeInHierarchy && enabled && c.phase == phase) {
					c.phase = Math.Min(phase + 1, 2);
					Call(c, message, null);
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
			}
		}

		internal static void Call(Component c, string methodName, object value) {
			if (!methods.TryGetValue((c.GetType(), methodName), out MethodInfo m)) {
				m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(c.GetType(), methodName)] = m;
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public static class Time {
		public static float deltaTime, time, timeSinceLevelLoad, realtimeSinceStartup, timeScale = 1f;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool isQuitting;
		/// <summary>
		/// Quit only sets isQuitting and returns, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit() { isQuitting = true; }
		public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public class RequireComponent : Attribute {
		/// <summary>
		/// The type argument is ignored, so nothing is added, unlike Unity, which adds the required
		/// component along with the one that needs it.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
