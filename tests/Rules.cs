// The rules the jobs rest on, grouped by the class that keeps them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test below starts a fresh game through G, drives it with waits, clicks and keys, and then
/// checks the spawner's lists and pool against the level's obstacle string.
/// </summary>
public class ObstacleSpawnerRules
{
	/// <summary>
	/// Settings are written to level 1 before ToMap and Play so the level picks them up when it
	/// loads. Passing null as the save leaves the tutorial unfinished, while G.Save() with no
	/// arguments marks it as done.
	/// </summary>
	static ObstacleSpawner Spawner(bool tutorialDone)
	{
		G.Start(save: tutorialDone ? G.Save() : null);
		G.GC.levels[0].obstacles = "RockSmash,PenguinIceSmash:2:3,PenguinIceBalloonSmash:30:2:x";
		G.GC.levels[0].tokenChance = 10;
		G.ToMap();
		G.Play(1);
		return UnityEngine.Object.FindObjectOfType<ObstacleSpawner>();
	}

	[Fact]
	public void ListForms_BareThreePartAndSpecial_JoinThePoolAfterTheirDelays()
	{
		ObstacleSpawner spawner = Spawner(true);
		// The expected lists show how the string is read. A bare name gives 5 entries with delay
		// 0. "PenguinIceSmash:2:3" gives 2 entries with delay 3. The four-part form gives 1 entry
		// with delay 2. With tokenChance set, one TokenSmash entry with delay 5 is added at the
		// end.
		Assert.Equal(Enumerable.Repeat("RockSmash", 5).Concat(new[] { "PenguinIceSmash", "PenguinIceSmash", "PenguinIceBalloonSmash", "TokenSmash" }),
			spawner.obstacles.Select(t => t.name));
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 3, 3, 2, 5 }, spawner.obstacleTiming);
		// The pool size is sampled before each wait, after 0, 2, 3 and 5 seconds in total. At 0
		// there are the 5 rocks, at 2 the balloon joins (6), at 3 both penguins join (8), and at 5
		// the token joins (9). The final wait of 0 is never sampled.
		int[] pooled = new int[4];
		for (int i = 0; i < 4; i++)
		{
			pooled[i] = spawner.pool.Count;
			G.Run("wait " + new[] { 2, 1, 2, 0 }[i]);
		}
		Assert.Equal(new[] { 5, 6, 8, 9 }, pooled);
	}

	[Fact]
	public void Tutorial_PoolsOnlyTheUndelayedOnes()
	{
		// Six seconds is longer than the largest delay (5), so if the tutorial pooled delayed
		// entries they would have joined by now. All 9 entries are still listed, but only the 5
		// undelayed ones are pooled.
		ObstacleSpawner spawner = Spawner(false);
		G.Click("TuteTilt");
		G.Run("wait 6");
		Assert.Equal(9, spawner.obstacles.Count);
		Assert.Equal(5, spawner.pool.Count);
	}

	[Fact]
	public void ShowFromPool_FindsTheOneFreeInstance_OfAnyNameOrOfAName()
	{
		G.Start();
		// This gives 8 rocks and 1 penguin, all with delay 0, so all nine are pooled at once.
		G.GC.levels[0].obstacles = "RockSmash:8:0,PenguinIceSmash:1:0";
		G.ToMap();
		G.Play(1);
		ObstacleSpawner spawner = UnityEngine.Object.FindObjectOfType<ObstacleSpawner>();
		GameObject penguin = spawner.pool.Single(p => p.name == "PenguinIceSmash");
		// The two private ShowFromPool overloads are told apart by their parameter lists: (string,
		// float) picks by name and (float) picks any name.
		MethodInfo show = typeof(ObstacleSpawner).GetMethod("ShowFromPool", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(float) }, null);
		MethodInfo showAny = typeof(ObstacleSpawner).GetMethod("ShowFromPool", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(float) }, null);
		// With every rock active, the penguin is the only free instance, so both overloads must
		// return it. Hide makes it free again for the next call.
		foreach (GameObject rock in spawner.pool.Where(p => p != penguin)) rock.SetActive(true);
		// Repeating the round 20 times checks that the choice holds across many calls, not just
		// once.
		for (int i = 0; i < 20; i++)
		{
			show.Invoke(spawner, new object[] { "PenguinIceSmash", 0f });
			Assert.True(penguin.activeSelf);
			penguin.SendMessage("Hide");
			showAny.Invoke(spawner, new object[] { 0f });
			Assert.True(penguin.activeSelf);
			penguin.SendMessage("Hide");
		}
	}

	[Fact]
	public void XLimit_DropsOffsetsPastTheWall_AndRestartGameHidesAndRepools()
	{
		// xLimit is set on the third level, so the save must unlock level 3 before it can be
		// played.
		G.Start(save: G.Save("unlockedLevel 3", 1));
		G.GC.levels[2].xLimit = 20;
		G.ToMap();
		G.Play(3);
		Transform spawner = G.Obj("Spawner").transform;
		Assert.NotNull(spawner.Find("Wall(Clone)"));
		G.Run("wait 3");
		Smash[] placed = spawner.GetComponentsInChildren<Smash>();
		Assert.True(placed.Length > 5);
		// Every obstacle placed with an xLimit of 20 must land between -23 and 23 on x.
		Assert.All(placed, o => Assert.InRange(o.transform.position.x, -23f, 23f));
		// Quitting from pause and then choosing Retry must remove every placed obstacle and empty
		// the pool before the new run begins.
		G.Click("Pause", "PauseQuit");
		G.Run("click Retry");
		ObstacleSpawner s = spawner.GetComponent<ObstacleSpawner>();
		Assert.Empty(spawner.GetComponentsInChildren<Smash>());
		Assert.Empty(s.pool);
		G.Run("wait 3.5");
		// Assert.Subset checks that the first set is inside the second: 3.5 seconds into the
		// retried run, the pool holds only entries whose delay is 0.
		Assert.Subset(s.pool.ToHashSet(), s.obstacles.Where((o, i) => s.obstacleTiming[i] == 0).Select(o => o.gameObject).ToHashSet());
	}
}

public class LivesTimerRules
{
	[Fact]
	public void TimeAway_CreditsWholeIntervalsAndCarriesTheRest_StatusAndReminders()
	{
		// With one interval of 1500 seconds, 4000 seconds away credits 2 lives (1 to 3), and the
		// other 1000 seconds carry over. The saved startTime is then rewritten to about 1000
		// seconds ago.
		G.Start(save: G.Save("lives", 1, "startTime", DateTime.Now.AddSeconds(-4000).ToString()));
		G.Run("wait 1");
		LivesTimer timer = UnityEngine.Object.FindObjectOfType<LivesTimer>();
		Assert.Equal(3, G.GC.lives);
		Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("startTime"))).TotalSeconds, 1000, 1005);
		// About 1500 - 1000 - 1 = 499 seconds remain, shown as minutes and seconds near 8:19.
		Assert.Matches("^8:[12][0-9]$", timer.status);
		G.Run("leave");
		Assert.Contains("notification in 86400 s: " + G.GC.levels[0].desc, G.Printed);
		// On leaving, one reminder is set a day ahead and another for when lives are full. At 3 of
		// 5 lives that is about 500 + 1500 = 2000 seconds.
		Assert.Matches("notification in (199[0-9]|2000) s: ", G.Printed);
		G.Run("return");
		// A startTime 1501 seconds back completes one interval (4 lives) and leaves about 1497
		// seconds, so the status reads about 24:57.
		timer.startTime = DateTime.Now.AddSeconds(-1501);
		G.Run("wait 2");
		Assert.Equal(4, G.GC.lives);
		Assert.Matches("^2[45]:[0-5][0-9]$", timer.status);
		// At 5 lives the status is "Full". Clearing the output first means the single notification
		// counted is the one written by this later leave.
		G.GC.AddLives(1);
		G.Out.GetStringBuilder().Clear();
		G.Run("wait 1", "leave");
		Assert.Equal("Full", timer.status);
		Assert.Single(G.Printed.Split('\n'), l => l.StartsWith("notification"));
	}
}

public class MenuControlRules
{
	[Fact]
	public void History_TransientMenusStayOut_RepeatsAreNotStacked_MapResetsIt()
	{
		G.Start();
		G.ToMap();
		MenuControl menus = G.Menus;
		// Opening Options by click and then calling ShowMenu("Options") again must not push it
		// twice.
		G.Click("Options");
		menus.ShowMenu("Options");
		// Each of these menus can be shown without entering the history, so the history stays at
		// Map, Options.
		foreach (string m in new[] { "MoreTokens", "BuyTokens", "BuyTokensNoVideo", "MoreLives", "BuyLives", "CountDown", "PleaseWait", "AwardTokens", "AwardLives", "Quit" })
		{
			menus.ShowMenu(m);
			G.Run("wait 0.1");
			Assert.Equal(m, G.Menu);
		}
		Assert.Equal(new[] { "Map", "Options" }, menus.menuHistory);
		// Going back to Map resets the history to just Map, dropping Options and Credits.
		menus.ShowMenu("Credits");
		menus.ShowMenu("Map");
		G.Run("wait 0.1");
		Assert.Equal(new[] { "Map" }, menus.menuHistory);
	}

	[Fact]
	public void BackOrQuit_TogglesQuitOverTheMenu_OnThePadMapItOpensOptions_GoBackPops()
	{
		G.Start(gamepad: true);
		// After startup, Return and 6 seconds, a gamepad start lands on Promo.
		G.Run("wait 0.5", "key Return", "wait 6");
		MenuControl menus = G.Menus;
		Assert.Equal("Promo", G.Menu);
		// Escape shows Quit over Promo and a second Escape goes back to Promo. Quit never enters
		// the history.
		G.Run("key Escape", "wait 1.1");
		Assert.Equal("Quit", G.Menu);
		G.Run("key Escape", "wait 1.1");
		Assert.Equal("Promo", G.Menu);
		Assert.Equal(new[] { "Map", "Promo" }, menus.menuHistory);
		// Cancel pops Promo and returns to Map. On the map with a pad, Escape opens Options
		// instead of Quit.
		G.Click("Cancel");
		Assert.Equal("Map", G.Menu);
		Assert.Equal(new[] { "Map" }, menus.menuHistory);
		G.Run("key Escape", "wait 1.1");
		Assert.Equal("Options", G.Menu);
	}
}

public class DisplayItemRules
{
	static string[] Refresh(params string[] labels)
	{
		// DontRequireReceiver lets the broadcast pass children that have no UpdateDisplayItems
		// handler. The labels are read after it so they show the new state.
		G.Menus.BroadcastMessage("UpdateDisplayItems", SendMessageOptions.DontRequireReceiver);
		return labels.Select(G.Text).ToArray();
	}

	[Fact]
	public void ShopVideoOrNone_TouchOrPad_MedalsAndTokensNeeded()
	{
		G.Start();
		G.Run("wait 0.5");
		GameControl gc = G.GC;
		// These menus are shown first so that every label checked below exists in the scene.
		foreach (string m in new[] { "MoreTokens", "MoreLives", "Tutorial", "Options" }) G.Menus.ShowMenu(m);
		G.Run("wait 0.1");
		string[][] expected =
		{
			new[] { ":T: Get More Tokens", ":S: Get More Suns" }, new[] { ":T: Get More Tokens", "Fill :S: $0.99" },
			new[] { "1 x :T: Watch Video", "1 x :S: Watch Video" }, new[] { "Continue", "Continue" },
		};
		// i runs through the four cases: shop and video, shop only, video only, and neither. With
		// shop on but no video, tokens still offer "Get More" and suns offer the paid fill.
		for (int i = 0; i < 4; i++)
		{
			gc.shop = i < 2;
			VideoAds.ready = i % 2 == 0;
			Assert.Equal(expected[i], Refresh("buytokens", "buysuns"));
		}

		Assert.Equal(new[] { "Tilt To Turn Left", "Flick or Touch To Jump", "Tap to Start", "Controls - tilt" }, Refresh("turnleft", "jump", "startIntro", "controls"));
		gc.controls = "head";
		Assert.Equal(new[] { "Move Head Left To Turn Left", "Move Head Up or Touch To Jump", "Controls - Head Tracking" }, Refresh("turnleft", "jump", "controls"));
		gc.controls = "swipe";
		Assert.Equal(new[] { "Swipe To Turn Left", "Tap To Jump" }, Refresh("turnleft", "jump"));
		// Once a joystick is named, the gamepad labels win even though controls is set back to
		// "tilt".
		Host.SetJoystickNames("Pad");
		G.Run("wait 0.1");
		gc.controls = "tilt";
		Assert.Equal(new[] { "Left Stick To Turn Right", "A To Jump", "Press A to Start", "Controls - Gamepad" }, Refresh("turnright", "jump", "startIntro", "controls"));

		// The game starts with no tokens, so after 1 of the 3 required tokens the label asks for 2
		// more, and after 3 it shows the count held.
		gc.tokensRequired = 3;
		gc.AddTokens(1);
		Assert.Equal("You need 2 more", G.Text("tokensNeeded"));
		gc.AddTokens(2);
		Assert.Equal("You have 3", G.Text("tokensNeeded"));

		Level level = gc.levels[0];
		// One score just below bronze and one at silver: each medal object exists only if its
		// threshold is reached, and gold never appears.
		foreach (int score in new[] { level.bronze - 1, level.silver })
		{
			gc.score = score;
			G.Menus.ShowMenu("Winner");
			G.Run("wait 0.1");
			Assert.Equal(new[] { score >= level.bronze, score >= level.silver, false }, new[] { "bronze", "silver", "gold" }.Select(m => G.Obj(m) != null));
			// The menu is hidden and the test waits so the next ShowMenu("Winner") starts from a
			// closed menu.
			G.Menus.HideCurrent();
			G.Run("wait 1.1");
		}
	}
}

public class MapRules
{
	/// <summary>
	/// Both helpers look up a named child of the map node "Level n".
	/// </summary>
	static string NodeText(int n, string part) { return G.Obj("Level " + n).transform.Find(part).GetComponent<UILabel>().text; }
	static GameObject NodePart(int n, string part) { return G.Obj("Level " + n).transform.Find(part).gameObject; }

	[Fact]
	public void MapLevel_StarsByBest_PulseOnTheFurthest_AnUnlockWithNoMapUnlockFocusesTheAvatar()
	{
		G.Start();
		Level l = G.GC.levels[0];
		// The first Start only reads level 1's medal thresholds. The game then restarts with a
		// silver best on level 1 and a gold best on level 2.
		G.Start(save: G.Save("winsLevel 1", 1, "bestLevel 1", l.silver, "bestLevel 2", l.gold));
		G.ToMap();
		GameControl gc = G.GC;
		// Level 1's bronze and silver stars use the gold map sprite and its gold star stays
		// shaded. The pulse is on level 2, the furthest node, not on level 1.
		Assert.Equal(new[] { "StarGoldMap", "StarGoldMap", "StarShaded" },
			new[] { "StarBronze", "StarSilver", "StarGold" }.Select(s => NodePart(1, s).GetComponent<UISprite>().spriteName));
		Assert.Equal(new[] { "2", "" }, new[] { NodeText(2, "Number"), NodeText(2, "Best") });
		Assert.Equal(new[] { false, true }, new[] { NodePart(1, "Pulse").activeSelf, NodePart(2, "Pulse").activeSelf });

		// Completing level 2 and unlocking level 3 starts an unlock that focuses the map avatar.
		// Level 3's number stays blank until the unlock finishes and the state returns to "map".
		gc.levels[2].unlocked = true;
		gc.levelCompleted = "Level 2";
		gc.levelUnlocked = "Level 3";
		gc.ShowMap();
		G.Run("wait 0.5");
		Assert.Equal("unlock", gc.state);
		Assert.Equal(G.Obj("MapPlayer").transform, gc.mapTarget);
		Assert.Equal("", NodeText(3, "Number"));
		Assert.False(NodePart(2, "Pulse").activeSelf);
		Assert.NotNull(G.Obj("BridgeBuilt"));
		Assert.True(G.Until(() => gc.state == "map", 6));
		Assert.Equal(new[] { "Level 3", "3" }, new[] { gc.mapLevelName, NodeText(3, "Number") });
	}

	[Fact]
	public void MapUnlock_ShowsTheOldSceneryThenSwaps_MapPlayerWalksAndOnlyAnUnlockWalkEndsIt()
	{
		G.Start(save: G.Save("winsLevel 1", 1));
		G.ToMap();
		GameControl gc = G.GC;
		MapPlayer avatar = UnityEngine.Object.FindObjectOfType<MapPlayer>();
		Quaternion facing = avatar.transform.rotation;
		// Walking turns the avatar. It must stop within 2 units of level 1's spot plus (-6, 1.2,
		// 5) and face its first rotation again.
		avatar.WalkToLevel("Level 1", false);
		Assert.NotEqual(facing, avatar.transform.rotation);
		gc.levelUnlocked = "Level 2";
		Assert.True(G.Until(() => Vector3.Distance(avatar.transform.position, NodePart(1, "Spot").transform.position + new Vector3(-6, 1.2f, 5)) <= 2, 4));
		G.Run("wait 0.1");
		Assert.Equal(facing, avatar.transform.rotation);
		// This walk was not an unlock walk, so it leaves levelUnlocked alone.
		Assert.Equal("Level 2", gc.levelUnlocked);

		// Completing level 1 targets the Bridge. The old Rocks are shown first, and after 2
		// seconds they are swapped for BridgeBuilt with an explosion.
		gc.levelCompleted = "Level 1";
		gc.ShowMap();
		G.Run("wait 0.1");
		Assert.Equal(G.Obj("Bridge").transform, gc.mapTarget);
		Assert.Equal("unlock", gc.state);
		Assert.NotNull(G.Obj("Rocks"));
		Assert.Null(G.Obj("BridgeBuilt"));
		G.Run("wait 2");
		Assert.Null(G.Obj("Rocks"));
		Assert.NotNull(G.Obj("BridgeBuilt"));
		Assert.NotNull(G.Obj("Explosion(Clone)"));
		Assert.True(G.Until(() => gc.state == "map", 6));
		// When the state is back to "map", the completed and unlocked names are cleared and the
		// map focuses level 2.
		Assert.Equal(new[] { "Level 2", "", "" }, new[] { gc.mapLevelName, gc.levelCompleted, gc.levelUnlocked });
		Assert.True(gc.mapActive);
	}
}

public class HudAndButtonRules
{
	[Fact]
	public void Hud_StarsLightOneAFrameInOrder_ClockShowsPulsesTicksAndHides()
	{
		G.Start(save: G.Save());
		G.ToMap();
		G.Play(1);
		GameControl gc = G.GC;
		UISprite clock = G.Obj("Clock").GetComponent<UISprite>();
		// The clock fill is the remaining share of the starting clock, checked to 2 decimal
		// places.
		Assert.Equal(gc.clock / gc.startClock, clock.fillAmount, 2);
		gc.score = gc.levels[0].gold;
		// Each wait of 0.02 seconds lights one more star, in order from Star1 to Star3.
		string Stars() { return string.Join(",", new[] { "Star1", "Star2", "Star3" }.Select(G.Sprite)); }
		Assert.Equal("StarShadedMap,StarShadedMap,StarShadedMap", Stars());
		G.Run("wait 0.02");
		Assert.Equal("StarGoldMap,StarShadedMap,StarShadedMap", Stars());
		G.Run("wait 0.02");
		Assert.Equal("StarGoldMap,StarGoldMap,StarShadedMap", Stars());
		G.Run("wait 0.02");
		Assert.Equal("StarGoldMap,StarGoldMap,StarGoldMap", Stars());
		Assert.Equal(1, G.Obj("ScoreBar").GetComponent<UISprite>().fillAmount);

		// From 6.5 seconds the clock is still white at 5.5 left, then red and tweening at 4.9. It
		// is gone after 5 more seconds, by which time 5 tick sounds have played.
		gc.clock = 6.5f;
		G.Run("wait 1");
		Assert.Equal(Color.white, clock.color);
		G.Run("wait 0.6");
		Assert.Equal(Color.red, clock.color);
		Assert.True(clock.GetComponent<UITweener>().enabled);
		G.Run("wait 5");
		Assert.Null(G.Obj("Clock"));
		// Splitting on the sound line gives one more piece than there are ticks.
		Assert.Equal(5, G.Printed.Split("sound: tick").Length - 1);
	}

	[Fact]
	public void Button_PressThenReleaseClicksOnceReady_ThePadMovesTheSelectionAndClicks()
	{
		G.Start(gamepad: true);
		G.Run("wait 0.5", "key Return", "wait 6", "wait 0.5");
		// A gamepad start selects PromoYes and tints it. Moving down selects Cancel and returns
		// PromoYes to white.
		Assert.Equal("PromoYes", UICamera.selectedObject.name);
		Assert.NotEqual(Color.white, G.Obj("PromoYes").GetComponent<UISprite>().color);
		G.Run("key DownArrow", "wait 0.5");
		Assert.Equal("Cancel", UICamera.selectedObject.name);
		Assert.Equal(Color.white, G.Obj("PromoYes").GetComponent<UISprite>().color);
		G.Run("key Return", "wait 1.1");
		Assert.Equal("Map", G.Menu);

		GameObject options = G.Obj("Options");
		// A press alone plays the button sound but does not change the menu. The release then
		// opens Options.
		options.SendMessage("OnPress", true);
		G.Run("wait 0.5");
		Assert.Equal("Map", G.Menu);
		Assert.Contains("sound: button", G.Printed);
		options.SendMessage("OnPress", false);
		G.Run("wait 0.1");
		Assert.Equal("Options", G.Menu);
		// A release on Cancel with no press before it does nothing.
		G.Obj("Cancel").SendMessage("OnPress", false);
		G.Run("wait 0.1");
		Assert.Equal("Options", G.Menu);

		// The pad navigation is repeated in low quality to check that it still reaches Cancel and
		// the map.
		G.Start(gamepad: true);
		G.GC.lowQuality = true;
		G.Run("wait 0.5", "key Return", "wait 6.5", "key DownArrow", "wait 0.5");
		Assert.Equal("Cancel", UICamera.selectedObject.name);
		G.Run("key Return", "wait 1.1");
		Assert.Equal("Map", G.Menu);
	}
}

public class GameControlRules
{
	static bool[] Unlocked() { return G.GC.levels.Select(l => l.unlocked).ToArray(); }

	[Fact]
	public void Unlocked_BySaveByItselfOrByAWin_ResetSaveFileStartsAfresh()
	{
		G.Start(save: G.Save("winsLevel 1", 1, "unlockedLevel 3", 1, "lives", 2));
		G.ToMap();
		// A win on level 1 and a saved unlock of level 3 unlock all three levels. Resetting leaves
		// only level 1 unlocked, sets lives to 5 and deletes the saved keys.
		Assert.Equal(new[] { true, true, true }, Unlocked());
		Assert.Equal("Level 3", G.GC.maxLevelUnlocked);
		Assert.Equal("3", G.Obj("Level 3").transform.Find("Number").GetComponent<UILabel>().text);
		G.GC.ResetSaveFile();
		G.Run("wait 0.1");
		Assert.Equal(new[] { true, false, false }, Unlocked());
		Assert.Equal("Level 1", G.GC.maxLevelUnlocked);
		Assert.Equal("", G.Obj("Level 3").transform.Find("Number").GetComponent<UILabel>().text);
		Assert.Equal("5", G.Text("lives"));
		Assert.False(PlayerPrefs.HasKey("winsLevel 1"));
	}

	[Fact]
	public void AddLives_StaysWithinZeroAndMax_AndIsSaved()
	{
		G.Start(save: G.Save("lives", 2));
		G.ToMap();
		// Lives are clamped to between 0 and 5, and the clamped value is what gets saved.
		G.GC.AddLives(10);
		Assert.Equal("5", G.Text("lives"));
		G.GC.AddLives(-10);
		Assert.Equal("0", G.Text("lives"));
		Assert.Equal(0, PlayerPrefs.GetInt("lives"));
	}

	[Fact]
	public void CollectItem_QuickCollectsRaiseTheMultiplierToFive_GoalItemsCountDownToAWin()
	{
		G.Start(save: G.Save());
		G.ToMap();
		G.Play(1);
		GameControl gc = G.GC;
		int[] scores = new int[6];
		// Quick collects worth 10 add 10, 20, 30, 40, 50 and 50 points, so the multiplier stops
		// rising at x5.
		for (int i = 0; i < 6; i++)
		{
			gc.CollectItem("snow", 1, 10);
			scores[i] = gc.score;
		}
		Assert.Equal(new[] { 10, 30, 60, 100, 150, 200 }, scores);
		Assert.Equal("x5", G.Text("Mult"));
		// After 1.1 seconds the multiplier has lapsed, so the token adds 10 at x1 and the Mult
		// label clears.
		G.Run("wait 1.1");
		gc.CollectItem("token", 1, 10);
		Assert.Equal(new[] { "", "1" }, new[] { G.Text("Mult"), "" + gc.tokens });
		Assert.Equal(210, gc.score);
		int goal = gc.levels[0].goalCount;
		// One collect past the goal still leaves the Goal label at 0, and the goal sound plays
		// only once.
		for (int i = 1; i <= goal + 1; i++) gc.CollectItem("penguin", 1, 0);
		Assert.Equal("0", G.Text("Goal"));
		Assert.True(gc.winner);
		Assert.Single(G.Printed.Split('\n'), l => l == "sound: goal");
	}

	[Fact]
	public void CrashLevel_TheFirstTreeStartsTheCrashScore_ItsGoalWins_ThenATreeEndsTheRun()
	{
		G.Start(save: G.Save("winsLevel 1", 1));
		G.ToMap();
		G.Play(2);
		GameControl gc = G.GC;
		// On level 2 the penguin collected before the first tree does not count. The tree starts
		// the crash score at 0 and play goes on.
		gc.CollectItem("penguin", 1, 100);
		gc.HitTree();
		G.Run("wait 1.1");
		Assert.Equal("playing", gc.state);
		Assert.NotNull(G.Obj("CrashJump"));
		Assert.Equal("Crash! 0", G.Text("Crash"));
		// Collecting one point short of the goal does not win. The wait lets the multiplier lapse
		// so the last point adds exactly 1 and reaches the goal. After the win, a tree ends the
		// run on the Winner menu.
		gc.CollectItem("snow", 1, gc.levels[1].goalCount - 1);
		Assert.False(gc.winner);
		G.Run("wait 1.1");
		gc.CollectItem("snow", 1, 1);
		Assert.True(gc.winner);
		gc.HitTree();
		G.Run("wait 1");
		Assert.Equal("Winner", G.Menu);
	}

	[Fact]
	public void SpendTokens_TooFewShowMoreTokens_EachContinueCostsOneMore()
	{
		G.Start(save: G.Save("tokens", 2));
		G.ToMap();
		G.Play(1);
		// The first continue costs 1 of the 2 tokens. The second costs 2, so with 1 left it opens
		// MoreTokens, asks for 1 more, and the saved count stays at 1.
		G.GC.HitTree();
		G.Run("wait 1");
		G.Click("SpendTokens");
		Assert.Equal("playing", G.GC.state);
		G.GC.HitTree();
		G.Run("wait 1");
		Assert.Equal(new[] { "1", "Play On :T:x2" }, new[] { G.Text("tokens"), G.Text("tokensToContinue") });
		G.Click("SpendTokens");
		Assert.Equal("MoreTokens", G.Menu);
		Assert.Equal("You need 1 more", G.Text("tokensNeeded"));
		Assert.Equal(1, PlayerPrefs.GetInt("tokens"));
	}

	[Fact]
	public void ShopBuy_UnpaidGivesNothing_PaidAwards_CheatsAreFreeOnlyWithoutAStore()
	{
		G.Start(save: G.Save("lives", 2));
		G.ToMap();
		GameControl gc = G.GC;
		// An unpaid purchase only logs the result, and the menu and token count are unchanged.
		gc.ShopBuy("token2");
		G.Run("wait 1.1");
		Assert.Contains("store: purchase token2 not paid", G.Printed);
		Assert.Equal(new[] { "Map", "0" }, new[] { G.Menu, G.Text("tokens") });
		AppStore.AnswerPaidForTests(true);
		gc.ShopBuy("token2");
		G.Run("wait 1.1");
		Assert.Equal(new[] { "AwardTokens", "2" }, new[] { G.Menu, G.Text("tokens") });
		AppStore.AnswerPaidForTests(false);
		// With the shop on, cheats still go through the store. Only with the shop off is the
		// purchase free, filling lives to 5 with no store output.
		gc.CheatsActivate(true);
		gc.ShopBuy("sun1");
		G.Run("wait 1.1");
		Assert.Contains("store: purchase sun1 not paid", G.Printed);
		Assert.Equal("2", G.Text("lives"));
		gc.shop = false;
		G.Out.GetStringBuilder().Clear();
		gc.ShopBuy("sun1");
		G.Run("wait 1.1");
		Assert.Equal(new[] { "AwardLives", "5" }, new[] { G.Menu, G.Text("lives") });
		Assert.DoesNotContain("store:", G.Printed);
	}

	[Fact]
	public void Tutorial_EachCollectMovesItOnUntilDoneAndSaved()
	{
		G.Start();
		G.ToMap();
		G.Play(1);
		int[] steps = new int[6];
		// The saved tutorial value stays at 0 through every step and becomes -1 only after the
		// last collect. The steps run 1, 2, 30, 40, 3, -1.
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
			G.GC.CollectItem("snow", 1, 0);
			steps[i] = G.GC.tutorial;
		}
		Assert.Equal(new[] { 1, 2, 30, 40, 3, -1 }, steps);
		Assert.Equal(-1, PlayerPrefs.GetInt("tutorial"));
	}
}

public class TangentSolverRules
{
	[Fact]
	public void BothFunctions_GiveTheUDirectionOffTheNormalAndTheHandedness()
	{
		// The quad lies in the XY plane with U along x times u. Removing the normal's part from
		// (1, 0, 0) gives (1, 0, 0) - 0.6 × (0.6, 0, 0.8) = (0.64, 0, -0.48), which normalises to
		// (0.8, 0, -0.6). This is scaled by u, and w is u.
		foreach (Action<Mesh> solve in new Action<Mesh>[] { TangentSolver.calculateMeshTangents, TangentSolver.Solve })
		{
			foreach (float u in new[] { 1f, -1f })
			{
				Mesh mesh = new Mesh();
				mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
				mesh.uv = mesh.vertices.Select(v => new Vector2(u * v.x, v.y)).ToArray();
				mesh.normals = Enumerable.Repeat(new Vector3(0.6f, 0, 0.8f), 4).ToArray();
				mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
				solve(mesh);
				Assert.All(mesh.tangents, t =>
				{
					Assert.Equal(0.8f * u, t.x, 4);
					Assert.Equal(0, t.y, 4);
					Assert.Equal(-0.6f * u, t.z, 4);
					Assert.Equal(u, t.w);
				});
			}
		}
	}
}
