// Builds the game's three scenes in code, as the engine would load them from scene files: blank
// placeholder objects carrying the game's components with their inspector fields filled.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every object is a bare GameObject carrying the game's components; the builders run only when
/// Host loads their scene, reading the options saved by Register and the prototypes made by
/// MakeResources.
/// </summary>
public static class Scenes
{
	public const string GameName = "Game";
	/// <summary>
	/// Options copied by Register and read later, whenever a builder runs for its scene.
	/// </summary>
	static bool gamepad, device2, old, low;
	/// <summary>
	/// Prototypes made once by MakeResources; effect also serves as the mark that they exist.
	/// </summary>
	static GameObject effect, snowball;

	/// Registers "Intro" (0), "Map" (1) and "Game" (2). The prefabs and sounds are registered as
	/// resources while the Intro scene is first built.
	public static void Register(bool gamepad, bool device2, bool old, bool low = false)
	{
		Scenes.low = low;
		Scenes.gamepad = gamepad;
		Scenes.device2 = device2;
		Scenes.old = old;
		// Clearing effect makes the next Intro build run MakeResources again, so a second Register
		// builds its resources anew.
		effect = null;
		// Scenes are added as builder delegates in this order, giving the indices 0, 1 and 2 that
		// GameControl.OnLevelWasLoaded tests.
		Host.AddScene("Intro", BuildIntro);
		Host.AddScene("Map", BuildMap);
		Host.AddScene("Game", BuildGame);
	}

	// ---- small helpers ----

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent when
		// there is one.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, float centerY = 0, int layer = 0)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		// Only the centre's height is adjustable: a 6-high box with centerY 2 spans y = -1 to 5
		// around the object.
		box.center = new Vector3(0, centerY, 0);
		// The layer goes on the object itself: the map uses 9 for its ground and 8 for level
		// nodes.
		go.layer = layer;
		return box;
	}

	static UILabel Label(Transform parent, string name, string variable = null, string text = "")
	{
		GameObject go = Obj(name, parent);
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		// With a variable, a DisplayItem naming what the label shows is added; without one the
		// text stays as given.
		if (variable != null) go.AddComponent<DisplayItem>().variable = variable;
		return label;
	}

	static UISprite Sprite(Transform parent, string name, string variable = null)
	{
		GameObject go = Obj(name, parent);
		UISprite sprite = go.AddComponent<UISprite>();
		// The sprite starts named after its own object; Commands.Show treats that as not yet set
		// by the game and leaves it out.
		sprite.spriteName = name;
		if (variable != null) go.AddComponent<DisplayItem>().variable = variable;
		return sprite;
	}

	static eUIButton Button(Transform parent, string name, float showDelay = 1)
	{
		GameObject go = Obj(name, parent);
		// Every button's background sprite is named "Button".
		go.AddComponent<UISprite>().spriteName = "Button";
		eUIButton button = go.AddComponent<eUIButton>();
		button.showDelay = showDelay;
		return button;
	}

	/// A menu: a child of the menu root with a slide tween, its buttons in a column (linked for the
	/// pad, the first one selected) and its labels, each showing the DisplayItem variable it is named
	/// after.
	static Transform Menu(Transform root, string name, string[] buttons, params string[] labels)
	{
		Transform menu = Obj(name, root).transform;
		menu.gameObject.AddComponent<UITweener>();
		// Menus built here always select their first button; Pause and the map overlay add their
		// columns without doing so.
		Button(menu, buttons, true);
		// Each label object is named after the variable it shows, so a label "tokens" shows
		// tokens.
		foreach (string variable in labels) Label(menu, variable, variable);
		return menu;
	}

	static eUIButton[] Button(Transform parent, string[] names, bool selectFirst, float showDelay = 1)
	{
		eUIButton[] made = new eUIButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			made[i] = Button(parent, names[i], showDelay);
			// Buttons stack 40 units apart downward: the third of three sits at y = -80.
			made[i].transform.localPosition = new Vector3(0, -40 * i, 0);
			// The first button gets no up or left link, and only it can start selected.
			if (i == 0) { made[i].startsSelected = selectFirst; continue; }
			// Up and left both go to the button above, down and right to the one below, so in a
			// column Sound, Music, Controls the pad moves between neighbours with no wrap at
			// either end.
			made[i].selectOnUp = made[i].selectOnLeft = made[i - 1];
			made[i - 1].selectOnDown = made[i - 1].selectOnRight = made[i];
		}
		return made;
	}

	static AudioClip Clip(string name)
	{
		// Sounds live under the game's name, as "Game/win"; a resource that is not an AudioClip
		// gives null.
		return Resources.Load(GameName + "/" + name) as AudioClip;
	}

	// ---- resources ----

	static readonly string[] Sounds = { "button", "buy", "tick", "goal", "music", "music2", "smash", "crash", "win", "intro" };

	/// Prefab name, smash id, score; "end" marks the tree that ends a run.
	static readonly string[][] Obstacles =
	{
		new[] { "PenguinIceSmash", "penguin", "100" },
		new[] { "PenguinIceBalloonSmash", "balloon", "200" },
		new[] { "GroundSnowDoubleLow", "snow", "50" },
		new[] { "RockSmash", "rock", "50" },
		new[] { "TokenSmash", "token", "10" },
		new[] { "TreeSmash", "tree", "100", "end" },
		new[] { "OldTree", "tree", "100", "end" },
		new[] { "OldRock", "rock", "50" },
		new[] { "OldLog", "log", "50" },
	};

	static void MakeResources()
	{
		// Each sound is registered under "Game/" plus its name, the path that Clip and
		// GameControl's music lookup both build.
		foreach (string s in Sounds) Host.AddResource(GameName + "/" + s, new AudioClip(s));

		// The explosion is made first because every obstacle, medal and HUD below points at its
		// transform.
		effect = Obj("Explosion");
		effect.AddComponent<Destroy>();
		Host.AddResource(GameName + "/Effects/Explosion", effect);
		// The snowball prototype is registered and also handed to the intro thrower directly.
		snowball = Obj("Snowball");
		Host.AddResource(GameName + "/Intro/Snowball", snowball);

		foreach (string[] o in Obstacles)
		{
			// Each row gives an obstacle with a Body, hidden when hit, and a Hat three units up
			// listed as ObstacleControl's random item.
			GameObject go = Obj(o[0]);
			GameObject body = Obj("Body", go.transform);
			GameObject hat = Obj("Hat", go.transform, 0, 3, 0);
			ObstacleControl control = go.AddComponent<ObstacleControl>();
			control.randomItems = new[] { hat };
			control.randomItemChanceOfAppearing = new[] { 50 };
			Smash smash = go.AddComponent<Smash>();
			smash.smashID = o[1];
			smash.score = int.Parse(o[2]);
			// A fourth entry ("end") makes the obstacle end a run and plays "crash" instead of
			// "smash": TreeSmash gives smash id "tree", 100 points, endLevel true and the crash
			// sound.
			smash.endLevel = o.Length > 3;
			smash.hitPrefab = effect.transform;
			smash.hideWhenHit = new[] { body };
			smash.hitSounds = new[] { Clip(smash.endLevel ? "crash" : "smash") };
			// A 6-unit cube collider raised 2 units, on layer 0.
			Box(go, new Vector3(6, 6, 6), 2);
			Host.AddResource(GameName + "/Obstacles/" + o[0], go);
		}

		// The wall marks the edges of a narrow level; it has no collider of its own.
		GameObject wall = Obj("Wall");
		// The two edges sit at x = -70 and 70; the xLimit of 60 given to The Gully lies inside
		// them.
		Obj("WallLeft", wall.transform, -70, 0, 0);
		Obj("WallRight", wall.transform, 70, 0, 0);
		Host.AddResource(GameName + "/Obstacles/Wall", wall);
	}

	// ---- scene 0: Intro ----

	static void BuildIntro()
	{
		// Resources are made on the first Intro build only, while effect is still null.
		if (effect == null) MakeResources();

		GameObject gcObject = Obj("GameControl");
		GameControl gc = gcObject.AddComponent<GameControl>();
		// gameName is also the resource folder GameControl loads level music from.
		gc.gameName = GameName;
		gc.version = "1.0";
		gc.maxLives = 5;
		gc.cameraTiltSpeed = 1;
		gc.social = "none";
		gc.device2 = device2;
		gc.lowQuality = low;
		gc.levels = new[]
		{
			MakeLevel(gcObject, 1, "First Run", "Smash 3 penguins", "Steer into the penguins", "penguin", 3, 20, "easy",
				"PenguinIceSmash:10:0,GroundSnowDoubleLow:4:0,PenguinIceBalloonSmash:2:0"),
			MakeLevel(gcObject, 2, "Crash Course", "Crash, then score 300", "Hit a tree, then keep smashing", "crash", 300, 30, "normal",
				"PenguinIceSmash:6:0,GroundSnowDoubleLow:4:0,TreeSmash:3:4"),
			MakeLevel(gcObject, 3, "The Gully", "Pop the balloon", "The walls keep you in", "balloon", 1, 40, "normal",
				"PenguinIceSmash:6:0,RockSmash:4:3,TreeSmash:2:5,PenguinIceBalloonSmash:30:2:x"),
		};
		// Level 1 overrides the defaults set in MakeLevel with a higher token chance and higher
		// medal scores.
		gc.levels[0].tokenChance = 30;
		gc.levels[0].bronze = 500;
		gc.levels[0].silver = 1500;
		gc.levels[0].gold = 3000;
		// Each later level names the one whose first win opens it, matched against level names of
		// the form "Level N".
		gc.levels[1].unlockedByLevel = "Level 1";
		gc.levels[2].unlockedByLevel = "Level 2";
		// Only The Gully gets the wall, an xLimit of 60 and the second music track.
		gc.levels[2].wall = "Wall";
		gc.levels[2].xLimit = 60;
		gc.levels[2].music = "music2";
		// These components sit on the GameControl object, which keeps itself across scene loads,
		// so they go along with it.
		gcObject.AddComponent<eInput>();
		gcObject.AddComponent<LivesTimer>();
		gcObject.AddComponent<Notify>();
		PromoControl promo = gcObject.AddComponent<PromoControl>();
		promo.promoOffer = "Try our other game, free this week!";
		promo.promoURL = "http://games.example/promo";

		BuildMenus();

		// The intro rig: stages shown one by one, props carried along, snowballs thrown past.
		GameObject rig = Obj("IntroRig");
		IntroControl intro = rig.AddComponent<IntroControl>();
		intro.stages = new GameObject[4];
		// Stage i sits at z = 10 times i: 0, 10, 20 and 30 along the rig.
		for (int i = 0; i < 4; i++) intro.stages[i] = Obj("Stage " + (i + 1), rig.transform, 0, 0, 10 * i);
		Obj("Sled", null, 2, -1, 0).AddComponent<IntroKeepAround>();
		Obj("Hat", null, 0, 3, 0).AddComponent<IntroKeepAround>().fallOff = true;
		ThrowStuff thrower = Obj("Thrower", null, -20, 0, 10).AddComponent<ThrowStuff>();
		// Snowballs are thrown from the thrower's own position, (-20, 0, 10).
		thrower.throwFrom = thrower.transform;
		thrower.prefabsToThrow = new[] { snowball.transform };
		thrower.bumpSound = Clip("smash");
		Obj("Newspaper", rig.transform, 0, 2, -2).AddComponent<Newspaper>().introSound = Clip("intro");

		GameObject cam = Obj("Intro Camera", null, 0, 5, -40);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraIntro>();
		cam.AddComponent<CameraHeadtrack>().trackTransform = rig.transform;
		// The camera is aimed only after it is placed at (0, 5, -40), so it faces the rig's
		// origin.
		cam.transform.LookAt(rig.transform);
	}

	static Level MakeLevel(GameObject parent, int n, string title, string desc, string hint, string goal, int goalCount,
		int clock, string spacing, string obstacles)
	{
		// Inactive: the level's data is read through GameControl.levels, while GameObject.Find
		// ("Level N") has to find the map node of that name.
		GameObject go = Obj("Level " + n, parent.transform);
		go.SetActive(false);
		Level level = go.AddComponent<Level>();
		// id is the zero-based index GameControl uses into levels; number is the one-based N of
		// the name.
		level.id = n - 1;
		level.number = n;
		level.name = "Level " + n;
		level.title = title;
		level.desc = desc;
		level.hint = hint;
		level.goalIcon = goal;
		level.goalCount = goalCount;
		level.clock = clock;
		level.spacing = spacing;
		level.obstacles = obstacles;
		// Shared defaults, overridden per level afterwards in BuildIntro.
		level.tokenChance = 10;
		level.bronze = 200;
		level.silver = 400;
		level.gold = 600;
		return level;
	}

	static void BuildMenus()
	{
		Transform root = Obj("Menus").transform;
		// MenuControl sits on the root and each menu is a direct child, the level at which
		// Commands.CurrentMenu looks for the one named by menuName.
		root.gameObject.AddComponent<MenuControl>();

		// Title has no buttons: an empty array gives an empty column.
		Transform title = Menu(root, "Title", new string[0], "startIntro", "copyright");

		// The map overlay: no button starts selected, so the pad's button starts the level instead.
		Transform map = Obj("Map", root).transform;
		map.gameObject.AddComponent<UITweener>();
		// Social is index 2 in this column and gets a DisplayItem bound to "social".
		eUIButton[] mapButtons = Button(map, new[] { "Options", "Cheat", "Social", "MoreLives" }, false);
		mapButtons[2].gameObject.AddComponent<DisplayItem>().variable = "social";
		Label(map, "tokens", "tokens");
		// HUDLives gets its status, lives and icon widgets as its own children, plus the shared
		// explosion.
		HUDLives hudLives = Obj("Suns", map).AddComponent<HUDLives>();
		hudLives.status = Label(hudLives.transform, "status");
		hudLives.lives = Label(hudLives.transform, "lives");
		hudLives.icon = Sprite(hudLives.transform, "SunIcon");
		hudLives.explosion = effect.transform;

		Transform options = Menu(root, "Options", new[] { "SoundToggle", "MusicToggle", "Controls", "CheatToggle", "Credits", "Cancel" });
		// Option labels sit under their toggle buttons, so Show lists them as "SoundToggle/sound"
		// and so on.
		Label(options.Find("SoundToggle"), "sound", "sound");
		Label(options.Find("MusicToggle"), "music", "music");
		Label(options.Find("Controls"), "controls", "controls");
		Label(options.Find("CheatToggle"), "cheats", "cheats");

		// Credits also carries PanMenu on its menu object.
		Menu(root, "Credits", new[] { "Cancel", "Cheat" }, "copyright").gameObject.AddComponent<PanMenu>();
		Menu(root, "Quit", new[] { "Cancel", "Quit" });
		Menu(root, "Cheats", new[] { "CheatSun", "CheatToken", "CheatUnlock", "CheatClear", "CheatToggle", "CheatCancel" }, "cheats", "lives", "tokens");
		Menu(root, "Promo", new[] { "PromoYes", "Cancel" }, "promodesc");
		// Head controls are offered only where there is a head tracker.
		Menu(root, "Tutorial", device2 ? new[] { "TuteTilt", "TuteSwipe", "TuteHead" } : new[] { "TuteTilt", "TuteSwipe" },
			"turnleft", "turnright", "jump");
		Transform briefing = Menu(root, "Briefing", new[] { "StartLevel", "CancelToMap" }, "level", "title", "desc", "hint", "neededToWin", "bestScore", "lives");
		Sprite(briefing, "goalIcon", "goalIcon");
		Menu(root, "CountDown", new string[0], "title");
		// Time stands still while paused, so these buttons show at once.
		Transform pause = Menu(root, "Pause", new string[0], "score");
		// The Pause column is added separately to get a show delay of 0 while still selecting its
		// first button.
		Button(pause, new[] { "Pause", "PauseQuit" }, true, 0);
		Transform cont = Menu(root, "Continue", new[] { "SpendTokens", "MoreTokens", "CancelToLoser" }, "tokens");
		Label(cont.Find("SpendTokens"), "tokensToContinue", "tokensToContinue");
		Transform more = Menu(root, "MoreTokens", new[] { "BuyTokens", "Cancel" }, "tokensNeeded");
		Label(more.Find("BuyTokens"), "buytokens", "buytokens");
		// BuyTokens and BuyTokensNoVideo differ only by the video button; Prices labels whichever
		// priced buttons each one has.
		Prices(Menu(root, "BuyTokens", new[] { "token1", "token2", "tokenvideo", "Cancel" }, "tokens"));
		Prices(Menu(root, "BuyTokensNoVideo", new[] { "token1", "token2", "Cancel" }, "tokens"));
		Transform moreLives = Menu(root, "MoreLives", new[] { "BuyLives", "Cancel" }, "lives");
		Label(moreLives.Find("BuyLives"), "buysuns", "buysuns");
		Prices(Menu(root, "BuyLives", new[] { "sun1", "sunsvideo", "Cancel" }, "lives"));
		Menu(root, "AwardTokens", new[] { "Cancel" }, "tokens");
		Menu(root, "AwardLives", new[] { "Cancel" }, "lives");
		Label(Menu(root, "PleaseWait", new string[0]), "wait", null, "Please wait...");
		Transform winner = Menu(root, "Winner", new[] { "CancelToMap", "Retry" }, "level", "score", "bestScore");
		winner.gameObject.AddComponent<MenuWinner>();
		foreach (string medal in new[] { "bronze", "silver", "gold" })
		{
			// Each medal sprite is named after and bound to its medal, as "gold", holds a "medal"
			// label with that word, and carries the win sound and the explosion.
			DisplayItem item = Sprite(winner, medal, medal).GetComponent<DisplayItem>();
			Label(item.transform, "medal", null, medal);
			item.sound = Clip("win");
			item.particle = effect.transform;
		}
		Menu(root, "Loser", new[] { "Retry", "CancelToMap" }, "score", "neededToWin", "lives");
		// Fade holds a sprite named "Black", with no variable bound.
		Sprite(Obj("Fade", root).transform, "Black");
	}

	/// Puts the price label of each shop button under it.
	static void Prices(Transform menu)
	{
		// Only these three items have prices; "tokenvideo" and "sunsvideo" get none.
		foreach (string item in new[] { "token1", "token2", "sun1" })
		{
			// Transform.Find with a plain name looks at direct children only, so a button this
			// menu lacks, such as token1 in BuyLives, is skipped.
			Transform button = menu.Find(item);
			if (button != null) Label(button, item + " price", item);
		}
	}

	// ---- scene 1: Map ----

	/// The map lies on y = 0; the camera looks down on "Level 1" from 60 up and 40 back, so that
	/// node sits at the middle of the screen.
	static void BuildMap()
	{
		GameObject map = Obj("MapRoot");
		// With old set, MapControl bounds the map to 150 either way in x and z and 50 in y;
		// otherwise the camera gets a MapCamera below.
		if (old)
		{
			MapControl control = map.AddComponent<MapControl>();
			control.lowerLimit = new Vector3(-150, -50, -150);
			control.upperLimit = new Vector3(150, 50, 150);
		}
		// A 2-high box centred at y = -1 spans -2 to 0, so the ground's top is the map plane.
		Box(Obj("MapGround", map.transform), new Vector3(600, 2, 600), -1, 9);

		for (int n = 1; n <= 3; n++)
		{
			// Nodes step 30 in x and 20 in z: Level 1 at (0, 0, 0), Level 2 at (30, 0, 20), Level
			// 3 at (60, 0, 40).
			GameObject node = Obj("Level " + n, map.transform, 30 * (n - 1), 0, 20 * (n - 1));
			// Each node has a flat 8 by 8 collider on layer 8, apart from the ground's 9.
			Box(node, new Vector3(8, 2, 8), 0, 8);
			MapLevel level = node.AddComponent<MapLevel>();
			level.spotUI = Sprite(node.transform, "Spot");
			level.starBronze = Sprite(node.transform, "StarBronze");
			level.starSilver = Sprite(node.transform, "StarSilver");
			level.starGold = Sprite(node.transform, "StarGold");
			level.numberUI = Label(node.transform, "Number");
			level.bestUI = Label(node.transform, "Best");
			level.pulseUI = Sprite(node.transform, "Pulse");
			level.hotColor = Color.yellow;
		}

		// The player starts close to Level 1, 1.2 above the plane.
		GameObject player = Obj("MapPlayer", map.transform, -6, 1.2f, 5);
		player.AddComponent<MapPlayer>();
		Obj("Avatar", player.transform).AddComponent<Animation>();

		// Between Level 1 and Level 2 a bridge replaces the rocks once Level 1 is won.
		MapUnlock unlock = Obj("Bridge", map.transform, 15, 0, 10).AddComponent<MapUnlock>();
		// At (15, 0, 10) the bridge lies halfway between the Level 1 and Level 2 nodes.
		unlock.levelCompleted = "Level 1";
		unlock.showWhenWon = new[] { Obj("BridgeBuilt", unlock.transform) };
		// BridgeBuilt starts hidden while Rocks starts shown.
		unlock.showWhenWon[0].SetActive(false);
		unlock.hideWhenWon = new[] { Obj("Rocks", unlock.transform) };
		unlock.unlockedExplosion = effect.transform;

		GameObject sign = Obj("Sign", map.transform, -30, 0, 10);
		Box(sign, new Vector3(6, 6, 2), 3);
		sign.AddComponent<ButtonOLD>().goURL = "http://games.example/";

		GameObject cam = Obj("Map Camera", null, 0, 60, -40);
		cam.AddComponent<Camera>();
		cam.transform.LookAt(Vector3.zero);
		if (!old) cam.AddComponent<MapCamera>();
	}

	// ---- scene 2: Game ----

	/// The ground turns backwards about x around the origin. The spawner sits at its centre and
	/// places obstacles 99 units out, so they rise over the top of the ground, where the player
	/// stands at (0, 100, 0), and then fall away behind it.
	static void BuildGame()
	{
		GameObject ground = Obj("Ground");
		// Spin is on the ground, and the spawner and skier are its children.
		ground.AddComponent<Spin>();
		GameObject spawner = Obj("Spawner", ground.transform);
		if (old)
		{
			ObstacleSpawnerOLD spawnOld = spawner.AddComponent<ObstacleSpawnerOLD>();
			spawnOld.treePrefab = Obstacle("OldTree");
			spawnOld.rockPrefab = Obstacle("OldRock");
			spawnOld.logPrefab = Obstacle("OldLog");
		}
		else spawner.AddComponent<ObstacleSpawner>();
		// The skier is a child of the ground, so it moves with it; avoidObjects is switched on.
		SpinLocal skier = Obj("Skier", ground.transform, 40, 100, 20).AddComponent<SpinLocal>();
		skier.avoidObjects = true;

		GameObject player = Obj("Player", null, 0, 100, 0);
		player.AddComponent<PlayerControl>();
		// The player's box is a trigger, so obstacles register as trigger contacts rather than
		// blocking it.
		Box(player, new Vector3(4, 4, 4), 1).isTrigger = true;
		Obj("Trail", player.transform, 0, 0, -1).AddComponent<TrailTimeBased>().material = new Material();

		// The shadow starts half a unit below the player and follows it.
		Obj("Shadow", null, 0, 99.5f, 0).AddComponent<Follow>().target = player.transform;
		Obj("Hills", null, 0, 90, -60).AddComponent<Snap>();
		Obj("Snowfall", null, 0, 120, 20).AddComponent<LowQualityHide>();

		// The camera starts 8 up and 20 behind the player and is turned to face it.
		GameObject cam = Obj("Game Camera", null, 0, 108, -20);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraControl>().target = player.transform;
		cam.transform.LookAt(player.transform);

		GameObject hudObject = Obj("HUD");
		Transform t = hudObject.transform;
		HUD hud = hudObject.AddComponent<HUD>();
		hud.score = Label(t, "Score");
		hud.scoreAdd = Label(t, "ScoreAdd");
		hud.scoreAdd.gameObject.AddComponent<UITweener>();
		hud.goal = Label(t, "Goal");
		hud.goal.gameObject.AddComponent<UITweener>();
		hud.goalIcon = Sprite(t, "GoalIcon");
		hud.clock = Sprite(t, "Clock");
		hud.clock.gameObject.AddComponent<UITweener>();
		hud.scoreMult = Label(t, "Mult");
		hud.stars = new[] { Sprite(t, "Star1"), Sprite(t, "Star2"), Sprite(t, "Star3") };
		hud.scoreBar = Sprite(t, "ScoreBar");
		hud.crash = Label(t, "Crash");
		// Pause and CrashJump go to HUD as objects, with their text set here.
		hud.pause = Label(t, "Paused", null, "PAUSED").gameObject;
		hud.crashJump = Label(t, "CrashJump", null, "Jump to keep crashing!").gameObject;
		hud.explosion = effect.transform;
		// HUD buttons show at once and none starts selected.
		Button(t, new[] { "Pause", "PauseCheat" }, false, 0);
	}

	static Transform Obstacle(string name)
	{
		// Loads the registered obstacle as a Transform, null when that name was not registered as
		// one.
		return Resources.Load(GameName + "/Obstacles/" + name, typeof(Transform)) as Transform;
	}
}
