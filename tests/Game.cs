// Shared by the tests: the engine stand-in is one static world, so the tests run one at a time.
// Start sets up what example/Program.cs sets up; the readers look where the player would.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class G
{
	public static StringWriter Out;
	public static string SaveFile;

	/// A fresh world and save (or the given save file); `save` fills the save before the game loads it.
	public static void Start(bool gamepad = false, bool device2 = false, bool old = false, Action save = null, string file = null)
	{
		Out = new StringWriter();
		Console.SetOut(Out);
		UICamera.selectedObject = null;
		eInput.controlType = "touch";
		eInput.rightPadDown = false;
		SaveFile = file ?? Path.Combine(Path.GetTempPath(), "game-tests-save.txt");
		if (file == null) File.Delete(SaveFile);
		Host.Reset(SaveFile);
		AppStore.available = true;
		AppStore.prices["token1"] = "$0.99";
		AppStore.prices["token2"] = "$1.99";
		AppStore.prices["sun1"] = "$0.99";
		AppStore.AnswerPaidForTests(false);
		VideoAds.ready = true;
		HeadTrackingReceiver.lastEvent = device2 ? new HeadTrackingEvent { isTracking = true } : null;
		if (gamepad) Host.SetJoystickNames("Gamepad");
		if (save != null) { save(); PlayerPrefs.Save(); }
		Scenes.Register(gamepad, device2, old);
		Host.Start();
	}

	/// A save whose tutorial is done, with the given keys and values (int or string).
	public static Action Save(params object[] keyValues)
	{
		return () =>
		{
			PlayerPrefs.SetInt("tutorial", -1);
			for (int i = 0; i < keyValues.Length; i += 2)
			{
				if (keyValues[i + 1] is string) PlayerPrefs.SetString((string)keyValues[i], (string)keyValues[i + 1]);
				else PlayerPrefs.SetInt((string)keyValues[i], (int)keyValues[i + 1]);
			}
		};
	}

	public static void Run(params string[] commands)
	{
		foreach (string c in commands) Commands.Execute(c);
	}

	/// Clicks each button, then waits out the one-second button timer.
	public static void Click(params string[] buttons)
	{
		foreach (string b in buttons) Run("click " + b, "wait 1");
	}

	/// Runs frames until the condition holds (true) or the seconds have passed (false).
	public static bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (done()) return true;
			Host.Step();
		}
		return done();
	}

	/// From the title: tap, watch the intro, close the promo.
	public static void ToMap()
	{
		Run("wait 0.5", "tap 500 400", "wait 6");
		Click("Cancel");
	}

	/// From the map: pick the level, start it, sit out the countdown.
	public static void Play(int level)
	{
		Run("tap Level " + level, "wait 2", "click StartLevel", "wait 3.5");
	}

	public static GameControl GC { get { return UnityEngine.Object.FindObjectOfType<GameControl>(); } }
	public static MenuControl Menus { get { return UnityEngine.Object.FindObjectOfType<MenuControl>(); } }
	public static string Menu { get { return Menus.menuName; } }
	public static string Printed { get { return Out.ToString(); } }
	public static GameObject Obj(string name) { return GameObject.Find(name); }
	public static string Text(string name) { return Commands.Find(name).GetComponent<UILabel>().text; }
	public static string Sprite(string name) { return Commands.Find(name).GetComponent<UISprite>().spriteName; }
}
