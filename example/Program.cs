// Starts the game headless: builds the scenes, then reads commands from standard input, one a line,
// until the input ends or the game quits. Options: --gamepad, --device2, --old, --low, --save PATH.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		List<string> options = new List<string>(args);
		bool gamepad = options.Remove("--gamepad");
		bool device2 = options.Remove("--device2");
		bool old = options.Remove("--old");
		bool low = options.Remove("--low");
		string save = "save.txt";
		int at = options.IndexOf("--save");
		if (at >= 0 && at + 1 < options.Count)
		{
			save = options[at + 1];
			options.RemoveRange(at, 2);
		}
		if (options.Count > 0)
		{
			Console.WriteLine("usage: dotnet run --project example [--gamepad] [--device2] [--old] [--low] [--save PATH] < commands");
			Console.WriteLine(Commands.Help);
			return 2;
		}

		// The save file is kept, so a new run goes on with the lives and progress of the last one.
		Host.Reset(save);
		AppStore.available = true;
		AppStore.prices["token1"] = "$0.99";
		AppStore.prices["token2"] = "$1.99";
		AppStore.prices["sun1"] = "$0.99";
		VideoAds.ready = true;
		if (gamepad) Host.SetJoystickNames("Gamepad");
		if (device2) HeadTrackingReceiver.lastEvent = new HeadTrackingEvent { isTracking = true };

		Scenes.Register(gamepad, device2, old, low);
		Host.Start();

		bool echo = Console.IsInputRedirected;
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) Console.WriteLine("> " + line.Trim());
			Commands.Execute(line);
		}
		return 0;
	}
}
