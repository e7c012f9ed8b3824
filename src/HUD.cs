/*
 * Drives the in-game heads-up display from the GameControl found in Awake. Each frame, Update
 * copies the score into its label, fills the score bar, lights a star as each bronze, silver and
 * gold threshold is passed, and shows or hides the countdown clock. The public methods handle
 * one-off events: score popups, multiplier text, goal text with a single win effect, and the pause
 * and crash widgets. Every method reads gameControl, so Awake must run first; if no GameControl
 * exists the HUD destroys itself.
 */
using UnityEngine;

public class HUD : MonoBehaviour 
{
	public UILabel score;
	public UILabel scoreAdd;
	public UILabel goal;
	public UISprite goalIcon;
	public UISprite clock;
	public UILabel scoreMult;
	public UISprite[] stars;
	public UISprite scoreBar;
	public UILabel crash;
	public GameObject pause;
	public GameObject crashJump;
	public Transform explosion;
	
	GameControl gameControl;
	UITweener clockTweener;
	/// <summary>
	/// Last whole second seen on the clock; ShowClock sets it to -1 so the next Update treats the
	/// current second as new.
	/// </summary>
	int lastSecond;
	/// <summary>
	/// Index of the next star to light, from 0 to 3.
	/// </summary>
	int starLevel;
	/// <summary>
	/// Cleared after the first win effect, so UpdateGoals plays the explosion and sound only once.
	/// </summary>
	bool showWin =true;
	
	public void Awake() 
	{
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if(!gameControl)
		{
			Destroy(gameObject);
			return;
		}			
		clock.gameObject.SetActive(false);
		showWin = true;
		ShowPause(false);
		if(goalIcon)
		{
			goalIcon.spriteName = gameControl.levels[gameControl.level].goalIcon;
		}
		if(scoreAdd)
		{
			scoreAdd.text = string.Empty;
		}
		
		if(clock)
		{
			clockTweener = clock.gameObject.GetComponent<UITweener>();
			clockTweener.enabled = false;
		}
		CrashJump(false);
		scoreBar.fillAmount = 0.0f;		
		starLevel = 0;
		stars[0].spriteName = "StarShadedMap";
		stars[1].spriteName = "StarShadedMap";
		stars[2].spriteName = "StarShadedMap";
		// Places the bronze and silver stars along a 200-unit bar in proportion to the gold score;
		// the defaults 10000 of 17000 put bronze at about 117.6.
		stars[0].transform.localPosition = new Vector3((gameControl.levels[gameControl.level].bronze*1.0f/gameControl.levels[gameControl.level].gold)*200.0f, 2.0f, 0.0f );
		stars[1].transform.localPosition = new Vector3((gameControl.levels[gameControl.level].silver*1.0f/gameControl.levels[gameControl.level].gold)*200.0f, 2.0f, 0.0f );
		CrashClear();
		UpdateMult(1);
	}
	
	public void CrashJump(bool turnOn)
	{
		if(!crashJump)
		{
			return;
		}
		// A crashScoreStart of zero means no crash run is active, so the widget stays hidden
		// whatever turnOn asks.
		if(gameControl.crashScoreStart == 0)
		{
			crashJump.SetActive(false);
			return;
		}
		crashJump.SetActive(turnOn);
	}
	
	void Update() 
	{
		score.text = string.Empty + gameControl.score;
		UpdateScoreBar();
		
		if(gameControl.crashScoreStart > 0)
		{
			if(crash)
			{
				crash.text = "Crash! "+(gameControl.score - gameControl.crashScoreStart);
			}
		}
		else if(gameControl.levels[gameControl.level].goalIcon == "crash")
		{
			if(crash)
			{
				crash.text = "Crash! 0";
			}
		}
	
		
		// Hides the clock when not playing, when time has run out, or while the clock still equals
		// startClock.
		if(gameControl.state != "playing" || gameControl.clock <= 0 || gameControl.clock == gameControl.startClock)
		{
			if(clock.gameObject.activeInHierarchy)
			{
				ShowClock(false);
			}
			return;
		}

		if(gameControl.startClock != 0)
		{
			if(!clock.gameObject.activeInHierarchy)
			{
				ShowClock(true);
			}
			// Fraction of time left; 15 of 30 seconds draws a half-filled clock.
			clock.fillAmount = gameControl.clock/gameControl.startClock;
			// Rounding up makes 4.2 seconds count as second 5, so the tick and the pulse fire once
			// per whole second rather than every frame.
			if(lastSecond != Mathf.CeilToInt(gameControl.clock))
			{
				lastSecond = Mathf.CeilToInt(gameControl.clock);
				if(lastSecond <= 5 && lastSecond > 0)
				{
					gameControl.PlaySound((AudioClip)Resources.Load(gameControl.gameName+"/tick"));
				}
				if(lastSecond == 0)
				{
					ShowClock(false);
				}
				else if(lastSecond == 5)
				{
					PulseClock();
				}
			}
		}
	}
	
	void UpdateScoreBar()
	{
		// Fill is score over gold, so 8500 of 17000 fills half the bar.
		scoreBar.fillAmount = gameControl.score*1.0f/gameControl.levels[gameControl.level].gold;
		// Only one star can advance per call, so a score that jumps past several thresholds lights
		// them over consecutive frames.
		switch(starLevel)
		{
			case 0:
			if(gameControl.score >= gameControl.levels[gameControl.level].bronze)
			{
				stars[0].spriteName = "StarGoldMap";
				// Reset then Play restarts any animation on the star that answers these messages;
				// a receiver is not required.
				stars[0].gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);				
				stars[0].gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);				
				starLevel ++;
			}
			break;
			case 1:
			if(gameControl.score >= gameControl.levels[gameControl.level].silver)
			{
				stars[1].spriteName = "StarGoldMap";
				stars[1].gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);								
				stars[1].gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);								
				starLevel ++;
			}
			break;
			case 2:
			if(gameControl.score >= gameControl.levels[gameControl.level].gold)
			{
				stars[2].spriteName = "StarGoldMap";
				stars[2].gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);												
				stars[2].gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);												
				starLevel ++;
			}
			break;
		}
	}
	
	public void ShowClock(bool show)
	{
		lastSecond = -1;
		// Restores the white, unscaled clock only while more than five seconds remain, so the red
		// pulse survives during the final countdown.
		if(gameControl.clock > 5.0f)
		{
			clock.color = new Color(1, 1, 1, clock.color.a);
			clockTweener.enabled = false;
			clock.transform.localScale = Vector3.one;
		}
		clock.gameObject.SetActive(show);
	}
	
	public void PulseGoal()
	{
		goal.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		goal.gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
	}
	
	public void UpdateGoals(string newText)
	{
		goal.text = newText;
		if(gameControl.winner && showWin)
		{
			if(explosion)
			{
				Instantiate(explosion, goal.transform.position, Quaternion.identity);
			}
			gameControl.PlaySound((AudioClip)Resources.Load(gameControl.gameName+"/goal"));
			showWin = false;
		}
	}

	public void HideGoals()
	{
		goal.gameObject.SetActive(false);
	}
	
	public void UpdateMult(int howMuch)
	{
		if(scoreMult == null)
		{
			return;
		}
		if(howMuch == 1)
		{
			scoreMult.text = string.Empty;
		}
		else
		{
			scoreMult.text = "x" + howMuch;
		}
	}
	
	public void PulseClock()
	{
		clock.color = new Color(1, 0, 0, clock.color.a);
		clockTweener.enabled = true;
		clockTweener.Reset();
	}
	
	public void ShowPause(bool turnOn)
	{
		if(turnOn)
		{
			pause.SetActive(true);
		}
		else
		{
			pause.SetActive(false);
		}
	}
	
	public void AddScore(int howMuch)
	{
		if(scoreAdd)
		{
			scoreAdd.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			scoreAdd.gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
			scoreAdd.text = string.Empty+howMuch;
		}
	}
	
	public void CrashClear()
	{
		if(crash)
		{
			crash.text = " ";
		}
	}
}
