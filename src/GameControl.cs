/*
 * Keeps one controller alive across scenes that moves the game through the string states intro,
 * map, unlock, briefing, countdown, playing, pause and gameOver. Update drives the intro click,
 * the pad on the map and the run clock, while menu buttons call the public methods and
 * OnLevelWasLoaded reacts to the Map and Game scenes. Progress and settings are read from
 * PlayerPrefs in LoadSave and written back as they change. Menus are reached only through the
 * MenuControl found in the scene, so ShowMenu and RefreshLabels do nothing while there is none. A
 * run goes StartLevel, the Game scene, StartPlaying with a three-second countdown, then
 * CollectItem and HitTree until EndGame or LoseGame shows Winner or Loser.
 */
using UnityEngine;

/// <summary>
/// Runs the game from the intro scene on: the save, the map, the levels and their runs, lives,
/// tokens, the shop and the settings. It survives scene loads.
/// </summary>
public class GameControl : MonoBehaviour 
{
	public string gameName;
	public string version;
	public Level[] levels;
	/// <summary>
	/// Cap for lives, and the starting count when no save exists.
	/// </summary>
	public int maxLives = 5;
	public float cameraTiltSpeed = 1;
	public string social = "none";
	public bool lowQuality;
	public bool screenshot;
	public bool device2;
	
	/// <summary>
	/// Index into levels of the level being played; levelName and mapLevelName hold names instead.
	/// </summary>
	public int level;
	public string levelName = string.Empty;
	public string mapLevelName = string.Empty;
	public string state = "intro";
	public string controls = "tilt";
	public bool shop;
	public bool startIntro;
	public bool sound = true;
	public bool music = true;
	public bool cheatsOn;
	public int lives;
	public int tokens;
	/// <summary>
	/// Tokens the next continue costs: 1 at the start of a run, one more after each continue.
	/// </summary>
	public int tokensRequired = 1;
	public int goalLeft;
	public int score;
	/// <summary>
	/// Score at the first tree of a crash level; 0 means no tree has been hit yet this run.
	/// </summary>
	public int crashScoreStart;
	public float clock;
	public float startClock;
	public float gameSpeed;
	public int difficulty;
	public int tutorial;
	public bool tutorialReady;
	public bool winner;
	public Transform mapTarget;
	public bool mapActive;
	/// <summary>
	/// Cleared by ButtonTimer and set again by Update once buttonTime has passed.
	/// </summary>
	public bool buttonReady = true;
	public string maxLevelUnlocked = string.Empty;
	public string levelUnlocked = string.Empty;
	public string levelCompleted = string.Empty;
	
	AudioSource musicSource;
	AudioSource soundSource;
	float buttonTime;
	float playTime;
	/// <summary>
	/// Far enough in the past that the first collect always starts the multiplier at 1.
	/// </summary>
	float lastCollect = -10;
	int multiplier = 1;
	bool promoShown;
	// Level-number steps of the selected map node: up, down, left, right.
	Vector4 mapDirections = new Vector4(1, -1, -1, 1);
	// The order the tutorial walks through; -1 is done.
	static readonly int[] tutorialSteps = { 0, 1, 2, 30, 40, 3, -1 };
	
	void Awake()
	{
		// Kept across scene loads, which is why OnLevelWasLoaded below sees the Map and Game
		// scenes.
		DontDestroyOnLoad(gameObject);
		musicSource = GetComponent<AudioSource>();
		if(!musicSource)
		{
			musicSource = gameObject.AddComponent<AudioSource>();
		}
		musicSource.loop = true;
		// A second source for one-shot sounds, so they neither replace nor stop the looping music
		// clip.
		soundSource = gameObject.AddComponent<AudioSource>();
	}
	
	void Start()
	{
		LoadSave();
		shop = AppStore.available;
		state = "intro";
		// MenuControl looks this object up in its own Start, which may run after this one.
		Invoke("ShowTitle", 0);
	}
	
	void ShowTitle()
	{
		ShowMenu("Title", false);
	}
	
	void Update()
	{
		// Real time, not scaled time, so the timer still runs while timeScale is 0 during a pause.
		if(!buttonReady && Time.realtimeSinceStartup >= buttonTime)
		{
			buttonReady = true;
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			MenuControl menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
			if(menuControl)
			{
				menuControl.BackOrQuit();
			}
		}
		
		switch(state)
		{
		case "intro":
			// startIntro makes only the first click or pad press in the intro state count.
			if(!startIntro && (Input.GetMouseButtonDown(0) || eInput.rightPadDown))
			{
				startIntro = true;
				RefreshLabels();
				IntroControl intro = FindObjectOfType(typeof(IntroControl)) as IntroControl;
				if(intro)
				{
					intro.NextStage();
				}
				else
				{
					IntroDone();
				}
			}
			break;
		case "map":
			// On the map only a pad press starts the selected level, and ButtonTimer then blocks
			// buttons for a second.
			if(eInput.controlType == "gamepad" && eInput.rightPadDown && mapActive && buttonReady)
			{
				int id = GetLevelID(mapLevelName);
				if(id != -1)
				{
					ButtonTimer(1);
					StartLevel(id);
				}
			}
			break;
		case "playing":
			// Time stands still while the tutorial waits for the controls to be chosen.
			if(tutorial >= 0 && !tutorialReady)
			{
				break;
			}
			playTime += Time.deltaTime;
			// difficulty rises by one every ten seconds of play: 25 s gives 2.
			difficulty = (int)(playTime/10);
			// A level with clock 0 has no time limit; a timed one ends through EndGame, won or
			// lost by winner.
			if(startClock > 0)
			{
				clock -= Time.deltaTime;
				if(clock <= 0)
				{
					clock = 0;
					EndGame();
				}
			}
			break;
		}
	}
	
	// Leaving the app in the middle of a run pauses it, as the Pause button does.
	void OnApplicationPause(bool leaving)
	{
		// Only leaving pauses; coming back leaves the run paused until it is resumed.
		if(leaving && state == "playing")
		{
			PauseToggle();
		}
	}
	
	void OnLevelWasLoaded(int sceneIndex)
	{
		// Scenes in build order: 0 Intro, 1 Map, 2 Game.
		if(sceneIndex == 1)
		{
			ShowMenu("Map", false);
			RedrawMap();
			// The promo menu appears at most once while this object lives, on the first Map load
			// with an offer.
			if(!promoShown && !string.IsNullOrEmpty(PromoControl.offer))
			{
				promoShown = true;
				ShowMenu("Promo", true);
			}
		}
		else if(sceneIndex == 2)
		{
			ShowMenu("Briefing", false);
		}
	}
	
	void LoadSave()
	{
		// Missing keys give a fresh game: full lives, no tokens, the tutorial from the start, tilt
		// controls, sound and music on.
		lives = PlayerPrefs.GetInt("lives", maxLives);
		tokens = PlayerPrefs.GetInt("tokens", 0);
		tutorial = PlayerPrefs.GetInt("tutorial", 0);
		controls = PlayerPrefs.GetString("controls", "tilt");
		sound = PlayerPrefs.GetInt("sound", 1) == 1;
		music = PlayerPrefs.GetInt("music", 1) == 1;
		cheatsOn = PlayerPrefs.GetInt("cheats", 0) == 1;
		musicSource.mute = !music;
		foreach(Level l in levels)
		{
			l.best = PlayerPrefs.GetInt("best"+l.name, 0);
			l.wins = PlayerPrefs.GetInt("wins"+l.name, 0);
		}
		// Unlocks depend on wins, so they are worked out after every level's wins are read.
		RefreshUnlocks();
		levelCompleted = string.Empty;
		levelUnlocked = string.Empty;
		levelName = maxLevelUnlocked;
		mapLevelName = maxLevelUnlocked;
	}
	
	void RefreshUnlocks()
	{
		maxLevelUnlocked = string.Empty;
		foreach(Level l in levels)
		{
			int by = GetLevelID(l.unlockedByLevel);
			// A level is open when saved as unlocked, when it names itself, or when its unlocking
			// level has a win: Level 2 opens once Level 1's wins pass 0.
			l.unlocked = PlayerPrefs.GetInt("unlocked"+l.name, 0) == 1 || l.unlockedByLevel == l.name || (by != -1 && levels[by].wins > 0);
			if(l.unlocked)
			{
				// Ends as the last open level in array order, which LoadSave makes the starting
				// selection.
				maxLevelUnlocked = l.name;
			}
		}
	}
	
	void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
	
	public void ResetSaveFile()
	{
		// Every PlayerPrefs key goes, so LoadSave below falls back to all defaults.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		LoadSave();
		RefreshLabels();
		RedrawMap();
	}
	
	public void UnlockLevels()
	{
		foreach(Level l in levels)
		{
			SaveInt("unlocked"+l.name, 1);
		}
		RefreshUnlocks();
		RedrawMap();
	}
	
	public void IntroDone()
	{
		ShowMenu(null, true);
		ShowMap();
	}
	
	public void ShowMap()
	{
		// timeScale is set back to 1 in case the map is reached from a paused run.
		Time.timeScale = 1;
		state = "map";
		Application.LoadLevel("Map");
	}
	
	void RedrawMap()
	{
		foreach(MapUnlock mapUnlock in FindObjectsOfType(typeof(MapUnlock)) as MapUnlock[])
		{
			mapUnlock.UpdateMap();
		}
		foreach(MapLevel mapLevel in FindObjectsOfType(typeof(MapLevel)) as MapLevel[])
		{
			mapLevel.UpdateMap();
		}
	}
	
	public int AddLevel(string name)
	{
		return GetLevelID(name);
	}
	
	public int GetLevelID(string name)
	{
		for(int i = 0; i < levels.Length; i++)
		{
			if(levels[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}
	
	public void MapLoaded()
	{
		if(state != "unlock")
		{
			state = "map";
		}
	}
	
	public void SetMapDirections(Vector4 directions)
	{
		mapDirections = directions;
	}
	
	public void SelectMapLevel(int direction)
	{
		// With no level selected there is nothing to move from.
		if(GetLevelID(mapLevelName) == -1)
		{
			return;
		}
		// Node names are "Level N", as MapLevel parses them.
		string newName = "Level "+(int.Parse(mapLevelName.Substring(6)) + (int)mapDirections[direction]);
		// mapDirections gives the step for the direction index: with the default (1, -1, -1, 1),
		// direction 0 from "Level 2" gives "Level 3"; "Level " is six characters, so Substring(6)
		// is the number.
		int id = GetLevelID(newName);
		// A missing or locked target leaves the selection where it was.
		if(id == -1 || !levels[id].unlocked)
		{
			return;
		}
		mapLevelName = newName;
		MapPlayer mapPlayer = FindObjectOfType(typeof(MapPlayer)) as MapPlayer;
		if(mapPlayer)
		{
			mapPlayer.WalkToLevel(newName, false);
		}
		RedrawMap();
	}
	
	public void UnlockStart(Transform target)
	{
		state = "unlock";
		mapTarget = target;
		mapActive = false;
		// The walk starts two seconds later, and the map stays inactive until UnlockDone.
		Invoke("UnlockWalk", 2);
	}
	
	void UnlockWalk()
	{
		MapPlayer mapPlayer = FindObjectOfType(typeof(MapPlayer)) as MapPlayer;
		// GameObject.Find sees only active objects, so the walk needs an active node of that name;
		// otherwise the unlock finishes at once.
		if(mapPlayer && levelUnlocked != string.Empty && GameObject.Find(levelUnlocked))
		{
			mapPlayer.WalkToLevel(levelUnlocked, true);
		}
		else
		{
			UnlockDone();
		}
	}
	
	public void UnlockDone()
	{
		// The newly unlocked level becomes the selection, and both one-shot names are cleared.
		state = "map";
		if(levelUnlocked != string.Empty)
		{
			mapLevelName = levelUnlocked;
		}
		levelCompleted = string.Empty;
		levelUnlocked = string.Empty;
		mapActive = true;
		RedrawMap();
	}
	
	public void StartLevel(int id)
	{
		level = id;
		levelName = levels[id].name;
		mapLevelName = levelName;
		// The briefing already shows what the goal asks for.
		goalLeft = levels[id].goalCount;
		// With no lives the level is remembered but not loaded, and MoreLives is shown instead.
		if(lives <= 0)
		{
			ShowMenu("MoreLives", true);
			return;
		}
		state = "briefing";
		ShowMenu(null, true);
		Application.LoadLevel("Game");
	}
	
	public void StartPlaying()
	{
		Level l = levels[level];
		// Every per-run value starts over here, which Retry relies on after putting the scene
		// back.
		score = 0;
		goalLeft = l.goalCount;
		clock = l.clock;
		startClock = l.clock;
		gameSpeed = l.gameSpeed;
		winner = false;
		crashScoreStart = 0;
		tokensRequired = 1;
		difficulty = 0;
		playTime = 0;
		multiplier = 1;
		HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
		if(hud)
		{
			hud.UpdateGoals(string.Empty+goalLeft);
			hud.UpdateMult(1);
			hud.CrashClear();
			hud.CrashJump(false);
		}
		
		AudioClip clip = Resources.Load(gameName+"/"+l.music) as AudioClip;
		// The music restarts only when the level's clip differs, so replaying a level keeps it
		// going.
		if(clip && clip != musicSource.clip)
		{
			musicSource.clip = clip;
			musicSource.Play();
		}
		
		// A finished tutorial is -1 and stays skipped; any other value starts the walk again from
		// step 0.
		if(tutorial >= 0)
		{
			tutorial = 0;
			tutorialReady = false;
		}
		state = "countdown";
		ShowMenu("CountDown", false);
		// Invoke runs on scaled time, so the three-second countdown waits while timeScale is 0.
		Invoke("CountDownDone", 3);
	}
	
	void CountDownDone()
	{
		state = "playing";
		if(tutorial < 0)
		{
			// Without the tutorial, play starts with no menu over it.
			ShowMenu(null, true);
			return;
		}
		ShowMenu("Tutorial", true);
		// A pad has no controls to choose.
		if(eInput.controlType != "touch")
		{
			AdvanceTutorial();
		}
	}
	
	public void AdvanceTutorial()
	{
		ShowMenu(null, true);
		tutorialReady = true;
	}
	
	public void CollectItem(string id, int count, int points)
	{
		if(state != "playing")
		{
			return;
		}
		HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
		Level l = levels[level];
		
		// Collects within a second of each other raise the multiplier up to 5, and a longer gap
		// resets it: 100-point items at 0, 0.5 and 1.2 s score 100, 200 and 300.
		if(Time.time - lastCollect <= 1.0f)
		{
			multiplier = Mathf.Min(multiplier + 1, 5);
		}
		else
		{
			multiplier = 1;
		}
		lastCollect = Time.time;
		score += points*multiplier;
		if(hud)
		{
			hud.UpdateMult(multiplier);
			hud.AddScore(points*multiplier);
		}
		
		if(id == "token")
		{
			AddTokens(count);
		}
		if(id == l.goalIcon)
		{
			// goalLeft never goes below 0.
			goalLeft = Mathf.Max(goalLeft - count, 0);
			// Set before UpdateGoals, which celebrates a win.
			winner = winner || goalLeft == 0;
			if(hud)
			{
				hud.PulseGoal();
				hud.UpdateGoals(string.Empty+goalLeft);
			}
		}
		else if(l.goalIcon == "crash" && !winner && crashScoreStart > 0 && score - crashScoreStart >= l.goalCount)
		{
			// A crash goal is won by scoring goalCount points after the first tree: with the tree
			// at 150 and a goal of 300, the win comes at 450.
			winner = true;
			if(hud)
			{
				hud.UpdateGoals(string.Empty+goalLeft);
			}
		}
		
		if(tutorial >= 0)
		{
			// Each collect moves the tutorial to the next entry of tutorialSteps, 0, 1, 2, 30, 40,
			// 3 and then -1, which is saved so later runs skip it.
			tutorial = tutorialSteps[System.Array.IndexOf(tutorialSteps, tutorial) + 1];
			if(tutorial == -1)
			{
				SaveInt("tutorial", -1);
			}
		}
	}
	
	public void HitTree()
	{
		if(state != "playing")
		{
			return;
		}
		// Only the first tree of a crash level is forgiven: the crash score counts from it.
		if(levels[level].goalIcon == "crash" && crashScoreStart == 0)
		{
			// The run goes on, and the HUD shows its jump prompt.
			crashScoreStart = score;
			HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
			if(hud)
			{
				hud.CrashJump(true);
			}
		}
		else if(winner)
		{
			// A tree after the goal is met ends the run as a win.
			EndGame();
		}
		else
		{
			// Otherwise the run stops and a continue paid in tokens is offered.
			state = "gameOver";
			ShowMenu("Continue", true);
		}
	}
	
	void EndGame()
	{
		state = "gameOver";
		if(!winner)
		{
			LoseGame();
			return;
		}
		
		Level l = levels[level];
		// Every win counts and is saved, but only the first one unlocks anything.
		l.wins ++;
		SaveInt("wins"+l.name, l.wins);
		if(score > l.best)
		{
			l.best = score;
			SaveInt("best"+l.name, l.best);
		}
		if(l.wins == 1)
		{
			levelCompleted = l.name;
			foreach(Level next in levels)
			{
				// Only the first level in array order that names this one is unlocked; a level
				// naming itself is passed over.
				if(next.unlockedByLevel == l.name && next != l)
				{
					levelUnlocked = next.name;
					SaveInt("unlocked"+next.name, 1);
					break;
				}
			}
			RefreshUnlocks();
		}
		ShowMenu("Winner", true);
	}
	
	public void LoseGame()
	{
		state = "gameOver";
		// Losing costs one life, never going below 0.
		AddLives(-1);
		ShowMenu("Loser", true);
	}
	
	public void Retry()
	{
		if(lives <= 0)
		{
			ShowMenu("MoreLives", false);
			return;
		}
		RestartScene();
		StartPlaying();
	}
	
	// Every object of the scene that has a RestartGame puts itself back.
	void RestartScene()
	{
		// Every GameObject gets the message; those without a RestartGame method ignore it.
		foreach(GameObject go in FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage("RestartGame", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SpendTokens()
	{
		if(tokens < tokensRequired)
		{
			ShowMenu("MoreTokens", true);
			return;
		}
		// Continues cost 1, 2, 3 and so on within one run.
		AddTokens(-tokensRequired);
		tokensRequired ++;
		ShowMenu(null, true);
		RestartScene();
		// Unlike Retry, StartPlaying is not called, so score, clock and goal carry on.
		state = "playing";
	}
	
	public void PauseToggle()
	{
		HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
		if(state == "playing")
		{
			state = "pause";
			// timeScale 0 stops scaled time, while ButtonTimer, on real time, still runs.
			Time.timeScale = 0;
			if(hud)
			{
				hud.ShowPause(true);
			}
			ShowMenu("Pause", true);
		}
		else if(state == "pause")
		{
			state = "playing";
			Time.timeScale = 1;
			if(hud)
			{
				hud.ShowPause(false);
			}
			ShowMenu(null, true);
		}
	}
	
	public void PauseQuit()
	{
		Time.timeScale = 1;
		HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
		if(hud)
		{
			hud.ShowPause(false);
		}
		LoseGame();
	}
	
	public void CheatWin()
	{
		Time.timeScale = 1;
		score = Mathf.Max(score, levels[level].gold);
		goalLeft = 0;
		winner = true;
		EndGame();
	}
	
	public void AddLives(int howMany)
	{
		// Example: 4 lives plus 5 gives 5, and minus 1 at 0 stays 0.
		lives = Mathf.Clamp(lives + howMany, 0, maxLives);
		SaveInt("lives", lives);
		HUDLives hudLives = FindObjectOfType(typeof(HUDLives)) as HUDLives;
		if(hudLives)
		{
			hudLives.UpdateLives();
		}
		RefreshLabels();
	}
	
	public void AddTokens(int howMany)
	{
		tokens += howMany;
		SaveInt("tokens", tokens);
		RefreshLabels();
	}
	
	public string NextLevelDesc()
	{
		int id = GetLevelID(maxLevelUnlocked);
		return id == -1 ? string.Empty : levels[id].desc;
	}
	
	public void UpdateHeroWidget(bool show)
	{
		if(device2)
		{
			HomeWidget.Show(string.Empty+lives, string.Empty+tokens, NextLevelDesc());
		}
	}
	
	public void SoundActivate(bool on)
	{
		sound = on;
		SaveInt("sound", on ? 1 : 0);
	}
	
	public void MusicActivate(bool on)
	{
		music = on;
		musicSource.mute = !on;
		SaveInt("music", on ? 1 : 0);
	}
	
	public void CheatsActivate(bool on)
	{
		cheatsOn = on;
		SaveInt("cheats", on ? 1 : 0);
	}
	
	public void ChangeControls(string mode)
	{
		if(mode == "next")
		{
			// "next" cycles tilt, swipe, then head only with device2, and back to tilt.
			if(controls == "tilt")
			{
				mode = "swipe";
			}
			else if(controls == "swipe" && device2)
			{
				mode = "head";
			}
			else
			{
				mode = "tilt";
			}
		}
		controls = mode;
		PlayerPrefs.SetString("controls", controls);
		PlayerPrefs.Save();
	}
	
	public void PlaySound(AudioClip clip)
	{
		if(sound && clip != null)
		{
			soundSource.PlayOneShot(clip);
		}
	}
	
	public void QuitGame()
	{
		Application.Quit();
	}
	
	public void SocialShow()
	{
		Social.ShowLeaderboardUI();
	}
	
	public void ButtonTimer(float seconds)
	{
		buttonReady = false;
		buttonTime = Time.realtimeSinceStartup + seconds;
	}
	
	public string ShopItemPrice(string id)
	{
		return AppStore.Price(id);
	}
	
	public bool VideoReady()
	{
		return VideoAds.ready;
	}
	
	public void ShopBuy(string item)
	{
		// Free only where there is no store to ask.
		if(cheatsOn && !shop)
		{
			Award(item, true);
			return;
		}
		ShowMenu("PleaseWait", true);
		// The menu stays on PleaseWait until AppStore answers through the callback.
		AppStore.Purchase(item, paid => Award(item, paid));
	}
	
	public void PlayVideo(string menu)
	{
		ShowMenu("PleaseWait", true);
		VideoAds.Play(watched => Award(menu, watched));
	}
	
	/// <summary>
	/// Gives what was bought or watched and shows its award menu; an unpaid answer goes back to the
	/// menu under PleaseWait.
	/// </summary>
	void Award(string item, bool paid)
	{
		if(!paid)
		{
			MenuControl menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
			if(menuControl && menuControl.menuHistory.Count > 0)
			{
				ShowMenu(menuControl.menuHistory[menuControl.menuHistory.Count - 1], true);
			}
			return;
		}
		string menu = item;
		if(item.StartsWith("token"))
		{
			// "token1" gives 1 token and "token2" gives 2, read from the digits after "token".
			AddTokens(int.Parse(item.Substring(5)));
			menu = "AwardTokens";
		}
		else if(item == "sun1")
		{
			// sun1 adds maxLives, which the clamp turns into full lives.
			AddLives(maxLives);
			menu = "AwardLives";
		}
		else if(item == "AwardTokens")
		{
			// A video for AwardTokens gives one token and shows that menu.
			AddTokens(1);
		}
		else
		{
			// Any other item, such as a video for AwardLives, gives one life and shows the menu of
			// its own name.
			AddLives(1);
		}
		ShowMenu(menu, true);
	}
	
	/// <summary>
	/// Hides the current menu when asked, then shows the named one (none for null).
	/// </summary>
	void ShowMenu(string menuName, bool hideCurrent)
	{
		MenuControl menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
		if(!menuControl)
		{
			return;
		}
		if(hideCurrent)
		{
			menuControl.HideCurrent();
		}
		if(menuName != null)
		{
			menuControl.ShowMenu(menuName);
		}
	}
	
	void RefreshLabels()
	{
		MenuControl menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
		if(menuControl)
		{
			// Every object under the menus with an UpdateDisplayItems method is asked to refresh
			// from the current values.
			menuControl.BroadcastMessage("UpdateDisplayItems", SendMessageOptions.DontRequireReceiver);
		}
	}
}
