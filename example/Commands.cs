// The example's typed commands: each line is input for the engine or a look at the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Commands read live scene objects through Unity lookups at the moment they run and feed input
/// through Host setters followed by Host.Step calls, so each command's input is stepped by the
/// command itself.
/// </summary>
public static class Commands
{
	public const string Help =
		"commands: wait S | click NAME | tap NAME | tap X Y | drag X1 Y1 X2 Y2 | key NAME | hold NAME | release NAME |" +
		" axis NAME VALUE | tilt X | head X Y | head off | leave | return | send NAME MESSAGE | show | where NAME | help";

	/// <summary>
	/// Splits one input line into words and dispatches on the first; a missing argument, an
	/// unparseable number or an unknown key name is caught below and reported as a bad command
	/// rather than ending the read loop.
	/// </summary>
	public static void Execute(string line)
	{
		// Everything from the first # on is a remark, so "tap Play # start" runs "tap Play", and a
		// line that starts with # leaves no words and returns at once.
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		// Runs of spaces and tabs count as one separator, so "click  Sound   Toggle" yields three
		// words and rejoins below as "Sound Toggle".
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// The words after the command, joined by single spaces: the object name for click, tap and
		// where.
		string rest = string.Join(" ", w.Skip(1));
		try
		{
			switch (w[0])
			{
				case "wait": Host.Run(Num(w[1])); break;
				case "click": Click(rest); break;
				case "tap":
					// Exactly two numeric words make a screen point, as in "tap 120 300"; any
					// other form, including "tap Level 1", is taken as an object name.
					if (w.Length == 3 && IsNum(w[1]) && IsNum(w[2])) Tap(new Vector3(Num(w[1]), Num(w[2]), 0));
					else TapObject(rest);
					break;
				case "drag": Drag(new Vector3(Num(w[1]), Num(w[2]), 0), new Vector3(Num(w[3]), Num(w[4]), 0)); break;
				// Down for one step and up for the next, so the press and the release are each
				// seen on a step of their own; hold and release split these apart for longer
				// presses.
				case "key": Host.SetKey(Key(w[1]), true); Host.Step(); Host.SetKey(Key(w[1]), false); Host.Step(); break;
				case "hold": Host.SetKey(Key(w[1]), true); break;
				case "release": Host.SetKey(Key(w[1]), false); break;
				// The last word is the value and the words between are the axis name, so "axis
				// Mouse X 0.5" sets "Mouse X" to 0.5; with no value the command word itself fails
				// to parse.
				case "axis": Host.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), Num(w[w.Length - 1])); break;
				// Only x comes from the command; y is always 0 and z always -1.
				case "tilt": Host.SetAcceleration(new Vector3(Num(w[1]), 0, -1)); break;
				case "head":
					GameControl gc = UnityEngine.Object.FindObjectOfType<GameControl>();
					if (gc == null || !gc.device2) { Console.WriteLine("no head tracker on this device (try --device2)"); break; }
					// "head off" writes a zero position with tracking off; otherwise both numbers
					// are required, so "head 0.2" alone fails on the missing y.
					HeadTrackingReceiver.lastEvent = new HeadTrackingEvent
					{ x = w[1] == "off" ? 0 : Num(w[1]), y = w[1] == "off" ? 0 : Num(w[2]), isTracking = w[1] != "off" };
					break;
				case "leave": Host.ApplicationPause(true); break;
				case "return": Host.ApplicationPause(false); break;
				case "send":
					// At least a name and a message: the last word is the message and the words
					// between form the object name, as in "send Level 1 UpdateMap".
					if (w.Length < 3) throw new FormatException();
					GameObject target = Find(string.Join(" ", w.Skip(1).Take(w.Length - 2)));
					if (target != null) target.SendMessage(w[w.Length - 1], SendMessageOptions.DontRequireReceiver);
					break;
				case "show": Show(); break;
				case "where": Where(rest); break;
				case "help": Console.WriteLine(Help); break;
				default: Console.WriteLine("unknown command: " + w[0] + " (try help)"); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// line is already cut at the # here, so the echo shows the command without its remark;
			// exceptions of any other type are not caught and leave Execute.
			Console.WriteLine("bad command: " + line.Trim() + " (try help)");
		}
	}

	static bool IsNum(string s)
	{
		float f;
		// Invariant culture keeps "0.5" a half under any system locale; NumberStyles.Float also
		// accepts a sign, a decimal point and an exponent.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	static float Num(string s)
	{
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static KeyCode Key(string name)
	{
		// Case is ignored, so "key space" and "key Space" both give KeyCode.Space; an unknown name
		// throws ArgumentException, which Execute reports.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// The active object of that name: a button before anything else, and one on the current menu
	/// before one elsewhere.
	public static GameObject Find(string name)
	{
		// With no MenuControl, or no child matching its menuName, menu is null and Under is false
		// for every object, so only the button rank orders the candidates.
		Transform menu = CurrentMenu();
		Transform[] all = UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[];
		// Rank is 2 for a button plus 1 for lying under the current menu, so a button on another
		// menu (2) still beats a plain object on the current one (1); OrderByDescending keeps
		// equal ranks in the order FindObjectsOfType gave them.
		GameObject found = all.Where(t => t.name == name && t.gameObject.activeInHierarchy)
			.OrderByDescending(t => (t.GetComponent<eUIButton>() != null ? 2 : 0) + (Under(t, menu) ? 1 : 0))
			.Select(t => t.gameObject).FirstOrDefault();
		if (found == null) Console.WriteLine("no active object named " + name);
		return found;
	}

	static Transform CurrentMenu()
	{
		MenuControl menus = UnityEngine.Object.FindObjectOfType<MenuControl>();
		if (menus == null) return null;
		foreach (Transform t in menus.transform)
		{
			// Only direct children of the MenuControl object are checked, and the first whose name
			// equals menuName wins.
			if (t.name == menus.menuName) return t;
		}
		return null;
	}

	static bool Under(Transform t, Transform ancestor)
	{
		// The walk starts at t itself, so an object counts as under itself, and climbs through
		// parents until it meets the ancestor or runs out.
		for (; t != null && ancestor != null; t = t.parent)
		{
			if (t == ancestor) return true;
		}
		return false;
	}

	/// NGUI's press and release on a button, one frame apart.
	static void Click(string name)
	{
		GameObject go = Find(name);
		if (go == null) return;
		GameControl gc = UnityEngine.Object.FindObjectOfType<GameControl>();
		// Only a notice: the press and release below are sent whatever buttonReady holds.
		if (gc != null && !gc.buttonReady) Console.WriteLine("(buttons not ready yet: " + name + " ignored)");
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Host.Step();
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Host.Step(2);
	}

	static void TapObject(string name)
	{
		GameObject go = Find(name);
		if (go == null) return;
		if (Camera.main == null) { Console.WriteLine("no camera"); return; }
		// The object's world position goes through the main camera to a screen point; its depth is
		// dropped and the tap lands on that pixel.
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		Tap(new Vector3(p.x, p.y, 0));
	}

	static Touch Finger(Vector3 p, TouchPhase phase, Vector3 delta = default(Vector3), int taps = 1)
	{
		// fingerId is always 0, so every simulated touch is the same single finger.
		return new Touch { position = p, deltaPosition = delta, phase = phase, fingerId = 0, tapCount = taps };
	}

	/// <summary>
	/// Tap history shared by all taps; -1 makes the gap before the first tap at least one second,
	/// so it always starts a count of 1.
	/// </summary>
	static float lastTapTime = -1;
	static Vector3 lastTapPoint;
	static int tapCount;

	/// A finger (and mouse button 0) down for a frame, then up for a frame. A tap within half a second
	/// and 30 pixels of the last one counts on from it, as a device reports a double tap.
	static void Tap(Vector3 p)
	{
		float since = Time.realtimeSinceStartup - lastTapTime;
		// Example: a tap at (100, 200) and another 0.3 s later at (110, 200) are 10 pixels apart,
		// so the second reports tapCount 2; a third at (200, 200) starts again at 1.
		tapCount = since >= 0 && since < 0.5f && Vector3.Distance(p, lastTapPoint) < 30 ? tapCount + 1 : 1;
		lastTapTime = Time.realtimeSinceStartup;
		lastTapPoint = p;
		Host.SetMouse(p, true);
		Host.SetTouches(Finger(p, TouchPhase.Began, default(Vector3), tapCount));
		Host.Step();
		Host.SetMouse(p, false);
		Host.SetTouches(Finger(p, TouchPhase.Ended, default(Vector3), tapCount));
		Host.Step();
		// Touches are cleared after the release step, so no touch is left set for the next
		// command.
		Host.SetTouches();
	}

	/// Press at the first point, move to the second over ten frames, release there.
	static void Drag(Vector3 from, Vector3 to)
	{
		const int steps = 10;
		Host.SetMouse(from, true);
		Host.SetTouches(Finger(from, TouchPhase.Began));
		Host.Step();
		Vector3 last = from;
		for (int i = 1; i <= steps; i++)
		{
			// From (0, 0) to (100, 0) the ten Moved touches sit at x = 10, 20 and so on up to 100,
			// each with deltaPosition (10, 0) from the point before.
			Vector3 p = Vector3.Lerp(from, to, i / (float)steps);
			Host.SetMouse(p, true);
			Host.SetTouches(Finger(p, TouchPhase.Moved, p - last));
			Host.Step();
			last = p;
		}
		// The last Moved step already reached the end point, so the release happens there with no
		// further movement.
		Host.SetMouse(to, false);
		Host.SetTouches(Finger(to, TouchPhase.Ended));
		Host.Step();
		Host.SetTouches();
	}

	/// Scene, game state, level, score, clock, lives, tokens and menu, then every active label and
	/// every active sprite that the game has set.
	static void Show()
	{
		GameControl gc = UnityEngine.Object.FindObjectOfType<GameControl>();
		MenuControl menus = UnityEngine.Object.FindObjectOfType<MenuControl>();
		// Without a GameControl only the scene name is printed; the clock shows one decimal.
		string state = gc == null ? "scene: " + Application.loadedLevelName :
			string.Format(CultureInfo.InvariantCulture, "scene: {0} | state: {1} | level: {2} | score: {3} | clock: {4:0.0} | lives: {5} | tokens: {6}",
				Application.loadedLevelName, gc.state, gc.levelName, gc.score, gc.clock, gc.lives, gc.tokens);
		Console.WriteLine(state + " | menu: " + (menus == null ? "-" : menus.menuName));
		UIWidget[] widgets = UnityEngine.Object.FindObjectsOfType(typeof(UIWidget)) as UIWidget[];
		foreach (UIWidget widget in widgets)
		{
			if (!widget.gameObject.activeInHierarchy) continue;
			UISprite sprite = widget as UISprite;
			// Sprites report their sprite name, and every other widget is read as a label's text.
			string shown = sprite == null ? ((UILabel)widget).text : sprite.spriteName;
			// Button backgrounds, and sprites still showing the placeholder named after their object, are left out.
			if (sprite != null && (widget.GetComponent<eUIButton>() != null || shown == widget.name)) continue;
			Transform parent = widget.transform.parent;
			// The parent's name is prefixed so same-named labels can be told apart, as with
			// "Map/tokens" and "Continue/tokens".
			Console.WriteLine("  " + (parent == null ? "" : parent.name + "/") + widget.name + ": " + shown);
		}
	}

	/// The active object's world position.
	static void Where(string name)
	{
		GameObject go = Find(name);
		if (go == null) return;
		Vector3 p = go.transform.position;
		// World units with one decimal and invariant formatting, printed under the name as typed.
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: ({1:0.0}, {2:0.0}, {3:0.0})", name, p.x, p.y, p.z));
	}
}
