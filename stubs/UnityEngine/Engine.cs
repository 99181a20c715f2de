// Stand-in for the rest of Unity 4's API that the scripts call: time, input, logging, player
// prefs, screen, application, editor attributes and the plain components (camera, audio,
// particles, renderer). Nothing is drawn or played; the components keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }

		// HOST: the key is down during the next frame.
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		// HOST: the axis keeps this value until set again.
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void NextFrame()
		{
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}
	}

	public static class Application
	{
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) {} }

	public class RequireComponent : Attribute { public RequireComponent(Type type) {} }
	public class ExecuteInEditMode : Attribute {}
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) {} }
	public class HideInInspector : Attribute {}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// The camera's enabled flag is not checked here, unlike Unity, which checks it.
				foreach(GameObject go in EngineLoop.objects)
					if(go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera camera)
						return camera;
				return null;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool mute, loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true once Play is called, even for a clip that does not loop. Unity
		/// turns it false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate, startSpeed;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}
}
