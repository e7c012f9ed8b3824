// Part of the Unity 4 engine stand-in: assets, sound, camera, application services and prints; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Vector4[] tangents = new Vector4[0];
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; tangents = new Vector4[0]; }
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { if (source != null) { name = source.name; color = source.color; } }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Animation : Behaviour
	{
		string playing;
		/// <summary>
		/// Only records the clip name and ignores fadeLength, while Unity blends the animations
		/// over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { playing = animation; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		internal static void Sound(AudioClip clip) { if (clip != null) Console.WriteLine("sound: " + clip.name); }
		bool Audible { get { return !mute && enabled && gameObject.activeInHierarchy; } }
		public void Play() { if (Audible) Sound(clip); }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (Audible) Sound(clip); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		public static Camera main
		{
			get
			{
				// Returns the first enabled camera whatever its tag, while Unity's Camera.main
				// takes only an enabled camera tagged MainCamera.
				foreach (Object o in World.Live(typeof(Camera))) if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180); } }
		float Aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }

		// A plain perspective camera over the whole screen, looking along its forward (+z) axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (2 * position.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * position.y / Screen.height - 1) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Transform.Inv(transform.rotation) * (position - transform.position);
			if (p.z == 0) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) * 0.5f * Screen.width, (p.y / (p.z * TanHalf) + 1) * 0.5f * Screen.height, p.z);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		// Summed in double so that long runs stay exact to the frame.
		internal static double now, real;
		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
		internal static void Clear() { deltaTime = 0; now = real = 0; frameCount = 0; timeScale = 1; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 160;
	}

	public static class SystemInfo
	{
		public static bool supportsShadows = true;
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at false here, while Unity gives true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return World.loadedLevel; } }
		public static string loadedLevelName { get { return World.loadedLevel < 0 ? "" : World.scenes[World.loadedLevel].Key; } }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < World.scenes.Count) World.pendingLevel = index;
			else Debug.LogError("Level " + index + " couldn't be loaded");
		}
		public static void LoadLevel(string name)
		{
			int index = World.scenes.FindIndex(s => s.Key == name);
			if (index >= 0) World.pendingLevel = index;
			else Debug.LogError("Level '" + name + "' couldn't be loaded");
		}
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
		public static void Quit() { Console.WriteLine("quit"); Host.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			return World.resources.TryGetValue(path, out o) ? o : null;
		}
		// For a component type, that component of the registered object.
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o == null || type.IsInstanceOfType(o)) return o;
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (g == null) return null;
			return type == typeof(GameObject) ? g : typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
		}
	}

	// Kept in one plain file (key, type, value a line), written at every change so values survive a restart.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unesc(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else b.Append(c);
			}
			return b.ToString();
		}

		internal static void Open(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			CultureInfo inv = CultureInfo.InvariantCulture;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unesc(p[0]);
				if (p[1] == "i") values[key] = int.Parse(p[2], inv);
				else values[key] = Unesc(p[2]);
			}
		}

		public static void Save()
		{
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "i" : "s";
				string v = kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : Esc((string)kv.Value);
				b.Append(Esc(kv.Key)).Append('\t').Append(type).Append('\t').Append(v).Append('\n');
			}
			File.WriteAllText(file, b.ToString());
		}

		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		/// <summary>
		/// Every Set, DeleteKey and DeleteAll rewrites the whole file at once, while Unity writes
		/// prefs to disk only on Save or when the application quits.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody, alertAction, soundName;
		public int applicationIconBadgeNumber;
	}

	public static class NotificationServices
	{
		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			int seconds = (int)Math.Round((notification.fireDate - DateTime.Now).TotalSeconds);
			Console.WriteLine("notification in " + seconds + " s: " + notification.alertBody);
		}
		/// <summary>
		/// Only prints here, while Unity removes the scheduled notifications.
		/// </summary>
		public static void CancelAllLocalNotifications() { Console.WriteLine("notifications cancelled"); }
		public static void ClearLocalNotifications() { Console.WriteLine("notifications cleared"); }
	}

	public static class Social
	{
		public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard"); }
	}
}
