// One test per job of the game, as the README lists them: the scenes of the example, input as a
// player gives it, the result read where the player sees it.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens with G.Start, which sets up a new save and world before the scenes run. G.Until
/// steps one frame per try, so a limit of 25 seconds allows at most 1500 frames (25 * 60).
/// </summary>
public class Jobs
{
	[Fact]
	public void Intro_TapRunsTheStagesThenTheRigFallsAndTheMapLoads()
	{
		G.Start();
		G.Run("wait 0.5");
		Assert.Equal("Title", G.Menu);
		Assert.Equal("Tap to Start", G.Text("startIntro"));
		// The tap in the middle of the screen is what starts the intro, so the prompt label and
		// the stage objects are checked straight after it, with no wait.
		G.Run("tap 500 400");
		Assert.Equal(" ", G.Text("startIntro"));
		Assert.NotNull(G.Obj("Stage 2"));
		Assert.Null(G.Obj("Stage 1"));
		// Stage 4 must appear within 2.1 s of the tap. The rig's x is then kept as a baseline, so
		// the next check proves the rig moved left by more than 20 units within one second.
		G.Run("wait 2.1");
		Assert.NotNull(G.Obj("Stage 4"));
		float x = G.Obj("IntroRig").transform.position.x;
		G.Run("wait 1");
		Assert.True(G.Obj("IntroRig").transform.position.x < x - 20);
		// The scene is still Intro about 3.1 s after the tap (2.1 + 1) and must be Map by 4.6 s (+
		// 1.5), so the change of scene falls between these two waits.
		Assert.Equal("Intro", Application.loadedLevelName);
		G.Run("wait 1.5");
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Equal("map", G.GC.state);
	}

	[Fact]
	public void Menus_OptionsCreditsBackQuitAndLinks()
	{
		G.Start();
		// Social is set before ToMap, so the Social sprite is already enabled when the map is
		// checked.
		G.GC.social = "GameCenter";
		G.ToMap();
		Assert.Equal("Map", G.Menu);
		Assert.True(G.Obj("Social").GetComponent<UISprite>().enabled);
		// These two clicks are checked only through what the game printed, which G.Start redirects
		// into G.Out.
		G.Click("Social", "Cheat");
		Assert.Contains("leaderboard", G.Printed);
		Assert.Contains("open url: http://publisher.example/moreapps", G.Printed);
		G.Click("Options");
		Assert.Equal(new[] { "x", "x", "Cheats are OFF", "Controls - tilt" }, new[] { G.Text("sound"), G.Text("music"), G.Text("cheats"), G.Text("controls") });
		G.Click("SoundToggle");
		// The captured output is emptied after sound is turned off, so the next check proves that
		// the later toggles print no "sound:" line.
		G.Out.GetStringBuilder().Clear();
		G.Click("MusicToggle", "CheatToggle", "Controls");
		Assert.DoesNotContain("sound:", G.Printed);
		// Each toggle is checked twice: on screen, where an x turns into a space, and in
		// PlayerPrefs, where sound and music are saved as 0 and cheats as 1.
		Assert.Equal(new[] { " ", " ", "Cheats are ON", "Controls - swipe" }, new[] { G.Text("sound"), G.Text("music"), G.Text("cheats"), G.Text("controls") });
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("cheats") });
		Assert.Equal("swipe", PlayerPrefs.GetString("controls"));
		G.Click("Credits");
		Assert.Equal("Credits", G.Menu);
		Assert.EndsWith("v." + G.GC.version, G.Text("copyright"));
		// Cancel steps back one menu at a time: from Credits to Options, then from Options to Map.
		G.Click("Cancel");
		Assert.Equal("Options", G.Menu);
		G.Click("Cancel");
		Assert.Equal("Map", G.Menu);
		// Escape on the map opens Quit and a second Escape closes it. A third Escape opens Quit
		// again, and the Quit button then sets Host.quit.
		G.Run("key Escape", "wait 1");
		Assert.Equal("Quit", G.Menu);
		G.Run("key Escape", "wait 1");
		Assert.Equal("Map", G.Menu);
		G.Run("key Escape", "wait 1.5");
		G.Click("Quit");
		Assert.True(Host.quit);
	}

	/// <summary>
	/// A map node is the GameObject "Level n". Its parts are found by name among its direct
	/// children only.
	/// </summary>
	static Transform Node(int n, string part) { return G.Obj("Level " + n).transform.Find(part); }
	static string NodeText(int n, string part) { return Node(n, part).GetComponent<UILabel>().text; }

	[Fact]
	public void Map_NodesDrawnThenPanZoomPadWalkAndPick()
	{
		G.Start(save: G.Save("winsLevel 1", 1, "bestLevel 1", 450));
		G.ToMap();
		// With level 1 won once at a best of 450, node 1 shows its number and best and its gold
		// star is active. Node 2 shows only its number, and node 3, with nothing saved, shows no
		// number at all.
		Assert.Equal(new[] { "1", "450", "2", "", "" },
			new[] { NodeText(1, "Number"), NodeText(1, "Best"), NodeText(2, "Number"), NodeText(2, "Best"), NodeText(3, "Number") });
		Assert.Equal(new[] { true, false }, new[] { Node(1, "StarGold").gameObject.activeSelf, Node(2, "StarGold").gameObject.activeSelf });
		Assert.Equal(Color.white, Node(3, "Spot").GetComponent<UISprite>().color);
		Assert.NotNull(G.Obj("BridgeBuilt"));

		Transform cam = Camera.main.transform;
		float x = cam.position.x;
		// A drag from x 200 to x 100 must move the camera right by more than 2 units within a
		// tenth of a second.
		G.Run("drag 200 600 100 600", "wait 0.1");
		Assert.True(cam.position.x > x + 2);
		Transform avatar = G.Obj("MapPlayer").transform;
		Vector3 start = avatar.position;
		// A single tap at (700, 300) must leave the avatar where it was. Only a second tap at the
		// same point makes it move more than 5 units within a second.
		G.Run("tap 700 300", "wait 0.2");
		Assert.Equal(start, avatar.position);
		G.Run("tap 700 300", "wait 1");
		Assert.True(Vector3.Distance(avatar.position, start) > 5);

		Host.SetJoystickNames("Pad");
		// Once a joystick is named, LeftArrow must select Level 1. The avatar must then reach a
		// point within 2.5 units of the node's Spot offset by (-6, 1.2, 5) within 3 s (180
		// frames).
		G.Run("wait 0.6", "key LeftArrow", "wait 0.5");
		Assert.Equal("Level 1", G.GC.mapLevelName);
		Assert.True(G.Until(() => Vector3.Distance(avatar.position, Node(1, "Spot").position + new Vector3(-6, 1.2f, 5)) < 2.5f, 3));
		float y = cam.position.y;
		// Holding button 5 for half a second must lower the camera by more than 5 units.
		G.Run("hold JoystickButton5", "wait 0.5", "release JoystickButton5");
		Assert.True(cam.position.y < y - 5);
		G.Run("key Return", "wait 1.5");
		Assert.Equal("Briefing", G.Menu);
		Assert.Equal("Level 1", G.Text("level"));
	}

	[Fact]
	public void Level_PlayedToAWinWithMedalsBestAndTheNextLevelUnlocked()
	{
		// G.Save with no pairs only marks the tutorial as done, so level 1 opens its briefing and
		// not the tutorial.
		G.Start(save: G.Save());
		G.ToMap();
		G.Run("tap Level 1", "wait 2");
		Assert.Equal("Briefing", G.Menu);
		Level level = G.GC.levels[0];
		// The expected briefing text is built from the first entry of GC.levels, so the check
		// follows the level data rather than fixed strings.
		Assert.Equal(new[] { level.title, level.desc, "You need " + level.goalCount + " more to win!" }, new[] { G.Text("title"), G.Text("desc"), G.Text("neededToWin") });
		G.Run("click StartLevel", "wait 1");
		Assert.Equal("CountDown", G.Menu);
		Assert.Equal("countdown", G.GC.state);
		G.Run("wait 2.5");
		// Play must begin 3.5 s after StartLevel: one second in, the countdown is running, and 2.5
		// s later it is over.
		Assert.Equal("playing", G.GC.state);
		Transform player = G.Obj("Player").transform;
		// A full right tilt for half a second must carry the player past x 5. A tap low on the
		// screen must lift the player above y 102 within 0.3 s.
		G.Run("tilt 1", "wait 0.5", "tilt 0");
		Assert.True(player.position.x > 5);
		G.Run("tap 500 100", "wait 0.3");
		Assert.True(player.position.y > 102);
		Host.SetJoystickNames("Pad");
		G.Run("axis Horizontal -1", "wait 0.5", "axis Horizontal 0");
		// With precision 0, xUnit rounds both values to whole numbers before comparing, so a
		// targetX of 0.4 passes and 0.6 fails.
		Assert.Equal(0, player.GetComponent<PlayerControl>().targetX, 0);
		Host.SetJoystickNames();
		bool mult = false;
		// The |= keeps mult true once any frame has shown a multiplier, since the label can change
		// back before the goal count reaches 0. The loop ends when both have happened, or after 25
		// s.
		G.Until(() => (mult |= G.Text("Mult").StartsWith("x")) && G.Text("Goal") == "0", 25);
		Assert.True(mult);
		Assert.Equal("0", G.Text("Goal"));
		Assert.Contains("sound: smash", G.Printed);
		Assert.Contains("sound: goal", G.Printed);
		Assert.True(G.Until(() => G.Menu == "Winner", 30));
		int score = G.GC.score;
		Assert.Equal(score.ToString(), G.Text("score"));
		Assert.Equal("Best: " + score, G.Text("bestScore"));
		// Each medal object must exist exactly when the score reaches that level's threshold; a
		// score between bronze and silver, for example, shows only bronze. The next check also
		// requires at least bronze.
		Assert.Equal(new[] { score >= level.bronze, score >= level.silver, score >= level.gold },
			new[] { "bronze", "silver", "gold" }.Select(m => G.Obj(m) != null));
		Assert.NotNull(G.Obj("bronze"));
		Assert.Equal(score, PlayerPrefs.GetInt("bestLevel 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevel 2"));
		G.Click("CancelToMap");
		// Just after returning to the map, the state is unlock and node 2 still shows no number.
		// Within 8 s (480 frames) the map must settle on Level 2 with its number shown.
		Assert.Equal("unlock", G.GC.state);
		Assert.Equal("", NodeText(2, "Number"));
		Assert.True(G.Until(() => G.GC.state == "map", 8));
		Assert.Equal("Level 2", G.GC.mapLevelName);
		Assert.Equal("2", NodeText(2, "Number"));
	}

	/// Level 3 with only trees ahead, played until one ends the run.
	static void CrashIntoATree()
	{
		// Level 3 is unlocked in the save so that G.Play can pick it from the map.
		G.Start(save: G.Save("unlockedLevel 3", 1));
		// The obstacle string is replaced after G.Start and before the level is played, so the run
		// meets only the tree obstacle.
		G.GC.levels[2].obstacles = "TreeSmash:10:0";
		G.ToMap();
		G.Play(3);
		// Callers start from here: the run must end on the Continue menu within 30 s (1800
		// frames).
		Assert.True(G.Until(() => G.Menu == "Continue", 30));
	}

	[Fact]
	public void Losing_LoserThenRetryThenBackToTheMap()
	{
		CrashIntoATree();
		Assert.Contains("sound: crash", G.Printed);
		G.Click("CancelToLoser");
		Assert.Equal("Loser", G.Menu);
		// Losing takes one life, so 4 remain here and 3 after the retried run is quit from the
		// pause menu. The map then shows the same 3.
		Assert.Equal(new[] { "4", "You need " + G.GC.levels[2].goalCount + " more to win!" }, new[] { G.Text("lives"), G.Text("neededToWin") });
		G.Click("Retry");
		Assert.Equal("countdown", G.GC.state);
		// A retry must reset the score to 0 and put the player back at x 0, to within rounding to
		// one decimal.
		Assert.Equal("0", G.Text("Score"));
		Assert.Equal(0, G.Obj("Player").transform.position.x, 1);
		G.Run("wait 3");
		G.Click("Pause", "PauseQuit");
		Assert.Equal("3", G.Text("lives"));
		G.Click("CancelToMap");
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Equal("Map", G.Menu);
		Assert.Equal("3", G.Text("lives"));
	}

	[Fact]
	public void Crash_ContinueWithTokensAfterAnUnpaidShopAndAVideo()
	{
		CrashIntoATree();
		Assert.Equal(new[] { "0", "Play On :T:x1" }, new[] { G.Text("tokens"), G.Text("tokensToContinue") });
		G.Click("SpendTokens");
		Assert.Equal("MoreTokens", G.Menu);
		// With 0 tokens and one needed to play on, spending opens MoreTokens, which asks for
		// exactly 1 more.
		Assert.Equal(new[] { "You need 1 more", ":T: Get More Tokens" }, new[] { G.Text("tokensNeeded"), G.Text("buytokens") });
		G.Click("BuyTokens");
		Assert.Equal("BuyTokens", G.Menu);
		Assert.Equal("$0.99", G.Text("token1 price"));
		// G.Start answers every purchase as unpaid through AppStore.AnswerPaidForTests(false). The
		// store is asked, but the count stays 0 and the game returns to Continue.
		G.Click("token1");
		Assert.Contains("store: purchase", G.Printed);
		Assert.Equal("Continue", G.Menu);
		Assert.Equal("0", G.Text("tokens"));
		// The video ad is the only source of the token here, raising the count from 0 to 1.
		G.Click("MoreTokens", "BuyTokens", "tokenvideo");
		Assert.Contains("video ad played", G.Printed);
		Assert.Equal("AwardTokens", G.Menu);
		Assert.Equal("1", G.Text("tokens"));
		G.Click("Cancel");
		Assert.Equal("Continue", G.Menu);
		G.Click("SpendTokens");
		Assert.Equal("playing", G.GC.state);
		// Spending the token resumes play, saves 0 tokens and removes the SpendTokens button.
		Assert.Equal(0, PlayerPrefs.GetInt("tokens"));
		Assert.Null(G.Obj("SpendTokens"));
	}

	[Fact]
	public void Lives_MoreLivesFromAVideoKeptAcrossARestartAndRemindersOnLeaving()
	{
		G.Start(save: G.Save("lives", 0));
		G.ToMap();
		Assert.Equal("0", G.Text("lives"));
		// With no lives, the status label must read 24 or 25, a colon, then 00 to 59.
		Assert.Matches("^2[45]:[0-5][0-9]$", G.Text("status"));
		G.Run("tap Level 1", "wait 1.5");
		Assert.Equal("MoreLives", G.Menu);
		G.Click("BuyLives", "sunsvideo");
		Assert.Equal("AwardLives", G.Menu);
		Assert.Equal("1", G.Text("lives"));
		G.Run("leave");
		// Leaving must schedule one notification 86400 s ahead with level 1's description, and
		// another anywhere from 5900 to 6000 s ahead.
		Assert.Contains("notification in 86400 s: " + G.GC.levels[0].desc, G.Printed);
		Assert.Matches("notification in (59[0-9][0-9]|6000) s: ", G.Printed);
		G.Run("return");
		// Carriage returns are removed so that the ending matches with either line-ending style.
		Assert.EndsWith("notifications cancelled\nnotifications cleared\n", G.Printed.Replace("\r", ""));
		// Passing the same file makes G.Start keep the save instead of deleting it, so the life
		// from the video survives the restart.
		G.Start(file: G.SaveFile);
		G.ToMap();
		Assert.Equal("1", G.Text("lives"));
	}

	[Fact]
	public void Pause_LeavingOrTheButtonFreezesTheRunThenResumesOrQuitsAsALoss()
	{
		G.Start(save: G.Save());
		G.ToMap();
		G.Play(1);
		// Leaving and returning must leave the run paused on the Pause menu, with no "NO MENU"
		// printed.
		G.Run("leave", "wait 1", "return", "wait 1.5");
		Assert.Equal(new[] { "pause", "Pause" }, new[] { G.GC.state, G.Menu });
		Assert.DoesNotContain("NO MENU", G.Printed);
		Assert.NotNull(G.Obj("Paused"));
		float clock = G.GC.clock;
		G.Run("wait 1");
		// The clock must not move during a second of pause. After resuming, it must drop by more
		// than 0.5 of the one second that G.Click waits.
		Assert.Equal(clock, G.GC.clock);
		G.Click("Pause");
		Assert.Equal("playing", G.GC.state);
		Assert.Null(G.Obj("Paused"));
		Assert.True(G.GC.clock < clock - 0.5f);
		G.Click("Pause", "PauseQuit");
		Assert.Equal("Loser", G.Menu);
		Assert.Null(G.Obj("Paused"));
		Assert.Equal("4", G.Text("lives"));
		// Quitting from pause counts as a loss (4 lives) and must put Time.timeScale back to 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Tutorial_ChooseControlsThenSmashTheFirstPlacedPenguin()
	{
		// G.Start with no save leaves the tutorial unfinished, so level 1 opens on the Tutorial
		// menu.
		G.Start();
		G.ToMap();
		G.Play(1);
		Assert.Equal("Tutorial", G.Menu);
		Assert.Equal(new[] { "Tilt To Turn Left", "Flick or Touch To Jump" }, new[] { G.Text("turnleft"), G.Text("jump") });
		G.Run("wait 1");
		// While the choice of controls is shown, the clock stays at the level's starting value. It
		// starts counting only after TuteSwipe is clicked.
		Assert.Equal(G.GC.levels[0].clock, G.GC.clock);
		G.Click("TuteSwipe");
		Assert.Equal("swipe", PlayerPrefs.GetString("controls"));
		Assert.Null(G.Obj("TuteSwipe"));
		Assert.True(G.GC.clock < G.GC.levels[0].clock);
		// The tutorial must place its penguin within 1 unit of x 50. The swipe from x 300 to x 800
		// must then set targetX to that same 50.
		Assert.Contains(Object.FindObjectsOfType(typeof(Smash)) as Smash[], o => o.name == "PenguinIceSmash" && Mathf.Abs(o.transform.position.x - 50) < 1);
		G.Run("wait 3.5", "drag 300 100 800 100");
		Assert.Equal(50, G.Obj("Player").GetComponent<PlayerControl>().targetX, 1);
		// The tap waits until tutorial reaches 1. It must then both jump and score.
		Assert.True(G.Until(() => G.GC.tutorial == 1, 5));
		G.Run("wait 0.1", "tap 500 100", "wait 0.3");
		Assert.NotEqual("0", G.Text("Score"));
		Assert.True(G.Obj("Player").transform.position.y > 102);
	}

	[Fact]
	public void Cheats_MenuSunTokenUnlockMapTestWinAndClear()
	{
		G.Start(save: G.Save("lives", 3));
		G.ToMap();
		// Cheat is clicked while C is held, and here it opens the Cheats menu.
		G.Run("hold C");
		G.Click("Cheat");
		G.Run("release C");
		Assert.Equal("Cheats", G.Menu);
		G.Click("CheatSun", "CheatToken", "CheatToggle");
		// After the three cheats, lives go from the saved 3 to 4 and tokens to 1.
		Assert.Equal(new[] { "Cheats are ON", "4", "1" }, new[] { G.Text("cheats"), G.Text("lives"), G.Text("tokens") });
		Assert.Contains("sound: buy", G.Printed);
		G.Click("CheatUnlock");
		Assert.Equal("Map", G.Menu);
		Assert.Equal("3", NodeText(3, "Number"));
		// With C held, tapping Level 1 starts the unlock and not the briefing. The map then
		// settles on Level 2.
		G.Run("hold C", "tap Level 1", "release C");
		Assert.Equal("unlock", G.GC.state);
		Assert.True(G.Until(() => G.GC.state == "map", 8));
		Assert.Equal("Level 2", G.GC.mapLevelName);
		G.Run("wait 1");
		G.Play(3);
		G.Click("PauseCheat");
		Assert.Equal("Winner", G.Menu);
		// PauseCheat must end the run as a win whose score equals level 3's gold threshold.
		Assert.Equal("" + G.GC.levels[2].gold, G.Text("score"));
		G.Click("CancelToMap");
		Assert.True(G.Until(() => G.GC.state == "map", 8));
		G.Run("wait 1");
		G.Click("Cheat", "CheatClear");
		Assert.Equal("Map", G.Menu);
		// CheatClear must lock node 2 again, set tokens to 0 and lives to 5, and turn cheats off.
		Assert.Equal(new[] { "", "0", "5" }, new[] { NodeText(2, "Number"), G.Text("tokens"), G.Text("lives") });
		Assert.False(G.GC.cheatsOn);
	}

	[Fact]
	public void Promo_ShownOnceAfterTheIntroAndItsLinkOpens()
	{
		G.Start();
		// These are the same steps as G.ToMap without its closing Cancel, so the promo is still
		// open.
		G.Run("wait 0.5", "tap 500 400", "wait 6");
		PromoControl promo = Object.FindObjectOfType<PromoControl>();
		Assert.Equal("Promo", G.Menu);
		Assert.Equal(promo.promoOffer, G.Text("promodesc"));
		G.Click("PromoYes");
		Assert.Contains("open url: " + promo.promoURL, G.Printed);
		Assert.Equal("Map", G.Menu);
		// Once the promo has been answered, leaving a briefing must return straight to Map.
		G.Run("tap Level 1", "wait 2");
		G.Click("CancelToMap");
		Assert.Equal("Map", G.Menu);
	}

	[Fact]
	public void HeadTracking_IntroCameraMapParallaxAndHeadControls()
	{
		G.Start(device2: true, save: G.Save());
		// device2 made G.Start set a tracking head event, so the head offset (0.1, 0.1) must place
		// the title camera at x 20 and y 10.
		G.Run("head 0.1 0.1", "wait 0.5");
		Assert.Equal(new[] { 20f, 10f }, new[] { Camera.main.transform.position.x, Camera.main.transform.position.y });
		G.Run("tap 500 400", "wait 2.5", "head 0.2 0", "wait 0.5");
		Assert.Contains("Found the headtracker", G.Printed);
		// After the intro has found the tracker, a new head x of 0.2 must still leave the camera
		// at x 20.
		Assert.Equal(20, Camera.main.transform.position.x);
		G.Run("wait 3");
		G.Click("Cancel");
		G.Run("head 0 0", "wait 0.1");
		float x = Camera.main.transform.position.x;
		G.Run("head 0.1 0", "wait 0.1");
		// On the map, moving the head from x 0 to x 0.1 must shift the camera by more than 3 units
		// within a tenth of a second.
		Assert.True(Camera.main.transform.position.x > x + 3);
		// Controls starts at tilt, as the options test shows. The first click gives swipe and the
		// second gives Head Tracking.
		G.Click("Options", "Controls", "Controls");
		Assert.Equal("Controls - Head Tracking", G.Text("controls"));
		G.Click("Cancel");
		G.Play(1);
		Transform player = G.Obj("Player").transform;
		G.Run("head 0.1 0", "wait 1");
		// In play, head x 0.1 must put the player at x 20 after rounding to whole numbers, and
		// head y 0.1 must make the player jump.
		Assert.Equal(20, player.position.x, 0);
		G.Run("head 0.1 0.1", "wait 0.3");
		Assert.True(player.position.y > 102);
		G.Run("leave");
		Assert.Contains("widget: 5 | 0 | " + G.GC.levels[0].desc, G.Printed);
	}

	[Fact]
	public void OtherComponents_OldMapAndSpawnerSignPanMenuThenTheGameScenePieces()
	{
		G.Start(old: true, save: G.Save());
		G.ToMap();
		Transform map = G.Obj("MapRoot").transform;
		G.Run("drag 200 600 100 600", "wait 0.1");
		// With the old map, a leftward drag must move MapRoot itself more than 2 units left,
		// whereas the standard map moves the camera.
		Assert.True(map.position.x < -2);
		G.Run("tap Sign");
		Assert.Contains("open url: " + G.Obj("Sign").GetComponent<ButtonOLD>().goURL, G.Printed);
		G.Click("Options", "Credits");
		Vector3 credits = G.Obj("Credits").transform.position;
		G.Run("drag 500 300 400 200");
		// A drag from (500, 300) to (400, 200) must increase both the x and the z of the credits.
		Assert.True(G.Obj("Credits").transform.position.x > credits.x && G.Obj("Credits").transform.position.z > credits.z);
		G.Click("Cancel", "Cancel");
		G.Run("tap Level 1", "wait 2");
		Assert.Equal("Briefing", G.Menu);
		Transform spawner = G.Obj("Spawner").transform;
		Assert.Contains(spawner.GetComponentsInChildren<Smash>(), o => o.name.StartsWith("OldTree"));

		// A second G.Start in the same test replaces the world. The rest of the test checks the
		// standard scene with lowQuality set before the map loads.
		G.Start(save: G.Save());
		G.GC.lowQuality = true;
		G.ToMap();
		G.Play(1);
		Assert.Null(G.Obj("Snowfall"));
		Transform player = G.Obj("Player").transform, shadow = G.Obj("Shadow").transform, hills = G.Obj("Hills").transform, skier = G.Obj("Skier").transform;
		Vector3 skier0 = skier.position;
		float hills0 = hills.position.x;
		Mesh trail = Object.FindObjectOfType<MeshFilter>().mesh;
		Assert.Equal(60, trail.vertices.Length);
		Assert.Equal(60, trail.tangents.Length);
		// Vertex distances are compared to three decimals, so the first two vertices must be 1.4
		// apart while the player runs straight and 0.5 apart after a second of full tilt.
		Assert.Equal(1.4f, Vector3.Distance(trail.vertices[0], trail.vertices[1]), 3);
		G.Run("tilt 1", "wait 1");
		Assert.Equal(0.5f, Vector3.Distance(trail.vertices[0], trail.vertices[1]), 3);
		G.Run("wait 1", "tilt 0", "wait 1");
		Assert.Equal(player.position.x, shadow.position.x, 3);
		Assert.True(hills.position.x > hills0 + 22);
		Assert.True(Vector3.Distance(skier.position, skier0) > 1);
		G.Run("tap 500 100", "wait 1.2");
		// After the jump, the trail must hold fewer than its usual 60 vertices.
		Assert.True(trail.vertices.Length < 60);
		HitMove hit = null;
		// The assignment inside the lambda keeps the first enabled HitMove that is found, so its
		// position can be read after the loop.
		Assert.True(G.Until(() => (hit = (Object.FindObjectsOfType(typeof(HitMove)) as HitMove[]).FirstOrDefault(h => h.enabled)) != null, 15));
		GameObject effect = GameObject.Find("Explosion(Clone)");
		Assert.NotNull(effect);
		Vector3 at = hit.transform.position;
		G.Run("wait 0.2");
		// Within 0.2 s of being found, the hit object must move more than 3 units. Two seconds
		// later, the explosion clone must be gone.
		Assert.True(Vector3.Distance(hit.transform.position, at) > 3);
		G.Run("wait 2");
		Assert.True(effect == null);
	}
}
