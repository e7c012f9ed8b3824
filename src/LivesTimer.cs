/*
 * Refills lives every 1500 seconds measured from startTime, which is kept in PlayerPrefs so that
 * time away from the app counts. CheckTimer runs each second to update the countdown text or grant
 * a life. On resume, every whole interval that passed is granted and startTime moves forward by
 * just those intervals. On pause the time is saved and notifications are scheduled. Start sets
 * ready first, so pause events before it are ignored.
 */
using UnityEngine;
using System;

public class LivesTimer : MonoBehaviour 
{
	public DateTime startTime;
	
	public string status = "Full";
	int secondsPerLife = 1500;
	
	GameControl gameControl;
	Notify notify;
	bool ready;
	
	public int getMsecNextLifeTime()
	{
        TimeSpan timer = DateTime.Now - startTime;
		// Seconds are truncated before scaling, so the value moves in 1000 ms steps and goes
		// negative once the interval is overdue.
		return secondsPerLife*1000 - ((int)timer.TotalSeconds*1000);
	}
	
	public int getMsecsPerLife()
	{
		return secondsPerLife*1000;
	}
	
	void Start() 
	{
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		notify = FindObjectOfType(typeof(Notify)) as Notify;
		ready = true;
		OnApplicationPause(false);
		InvokeRepeating("CheckTimer", 0.5f, 1.0f);
	}

	 void ResetTimer()
	{
		startTime = DateTime.Now;
		SaveTimer();
	}	


	void CheckTimer() 
	{
		if(gameControl.lives == gameControl.maxLives)
		{
			status = "Full";
			// Kept at now while full, so the first refill after losing a life takes a whole interval.
			ResetTimer();
			return;
		}
		TimeSpan total = new TimeSpan(0, 0, secondsPerLife);
        TimeSpan timer = DateTime.Now - startTime;
                 
        if (timer.TotalSeconds < secondsPerLife) 
		{ 
     		TimeSpan sub = total.Subtract(timer);
            // Shows minutes:seconds remaining; 125 seconds elapsed gives 1375 left, shown as
            // 22:55.
            status = string.Format("{0:0}:{1:00}", sub.Minutes, sub.Seconds); 
        }
        else 
		{ 
             gameControl.AddLives(1);
             startTime = DateTime.Now;
			SaveTimer();
        } 
    }
	
	void SaveTimer()
	{
		PlayerPrefs.SetString("startTime", startTime.ToString());
	}

	void GetTimer()
	{
		string s =  PlayerPrefs.GetString("startTime");
		DateTime savedTime;
		if (DateTime.TryParse (s, out savedTime)) {
			startTime = savedTime;
		} 
		else 
		{
			ResetTimer();
		}
	}
	void AddLives(int livesToAdd) 
	{
		gameControl.AddLives(livesToAdd);
	}
	
	void OnApplicationPause(bool leftGame)
	{
		if(!ready)
		{
			return;
		}		
		if(!leftGame)
		{
			GetTimer();
			///compute time since startTime
			TimeSpan timer = DateTime.Now - startTime;
			// For example, 4000 seconds away grants 2 lives and moves startTime forward 3000
			// seconds, keeping 1000 toward the next life.
			int livesAdd = Mathf.FloorToInt((float)timer.TotalSeconds/secondsPerLife);
			int secondsToAdd = livesAdd*secondsPerLife; 
			if(livesAdd > 0)
			{
				startTime = startTime.AddSeconds(secondsToAdd);
				SaveTimer();
				AddLives(livesAdd);
			}			
		}
		else
		{
			SaveTimer();
			if(gameControl)
			{
				// Reminder scheduled one day (86400 seconds) ahead.
				notify.ScheduleIt(gameControl.NextLevelDesc(), 24*60*60);
			}	
			if(gameControl.lives < gameControl.maxLives)
			{
				TimeSpan timer = DateTime.Now - startTime;
				// Time until full is whole intervals for the lives after the next one, plus what
				// remains of the current one; 3 of 5 lives with 500 seconds elapsed gives 1500 +
				// 1000 = 2500.
				int secs = (gameControl.maxLives-1 - gameControl.lives)*secondsPerLife + (secondsPerLife - (int)timer.TotalSeconds);
				notify.ScheduleIt("Snow Spin is fully charged and ready to play!", secs);
			}
			gameControl.UpdateHeroWidget(false);
		}
	}
}
