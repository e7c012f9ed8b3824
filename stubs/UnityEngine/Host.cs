// Part of the Unity 4 engine stand-in: what the engine's player does (scenes, frames, input, pause), for the example and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static bool quit { get; internal set; }

		public static void Reset(string prefsPath)
		{
			World.Clear();
			Input.Clear();
			Time.Clear();
			Physics.touching.Clear();
			Screen.width = 1024; Screen.height = 768; Screen.dpi = 160;
			PlayerPrefs.Open(prefsPath);
			Random.InitState(0);
			quit = false;
		}

		public static void AddScene(string name, Action build) { World.scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void Start()
		{
			World.running = true;
			World.Load(0, true);
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) World.Frame(); }
		/// <summary>
		/// Runs the frames at once at a count of 60 a second, so 1.5 s gives 90 frames, while
		/// Unity's player paces frames by the clock.
		/// </summary>
		public static void Run(float seconds) { Step((int)Math.Round(seconds * 60)); }

		// A GameObject becomes an asset: out of the world with its children, never woken, found or destroyed.
		public static void AddResource(string path, Object asset)
		{
			GameObject g = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
			if (g != null) MakeAsset(g);
			World.resources[path] = asset;
		}

		static void MakeAsset(GameObject g)
		{
			g.asset = true;
			World.objects.Remove(g);
			foreach (Transform t in g.transform) MakeAsset(t.gameObject);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held && Input.held.Add(key)) Input.down.Add(key);
			if (!held && Input.held.Remove(key)) Input.up.Add(key);
		}

		public static void SetMouse(Vector3 position, bool held)
		{
			Input.mousePosition = position;
			if (held && !Input.mouseHeld) Input.mouseDown = true;
			if (!held && Input.mouseHeld) Input.mouseUp = true;
			Input.mouseHeld = held;
		}

		public static void SetTouches(params Touch[] touches) { Input.touchList = (Touch[])touches.Clone(); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetAcceleration(Vector3 value) { Input.acceleration = value; }
		public static void SetJoystickNames(params string[] names) { Input.joysticks = (string[])names.Clone(); }
		public static void SetDeviceOrientation(DeviceOrientation value) { Input.deviceOrientation = value; }

		public static void ApplicationPause(bool paused) { World.SendAll("OnApplicationPause", paused); }
	}
}
