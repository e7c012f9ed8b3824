/*
 * Shows the lives count and the refill countdown text from LivesTimer, refreshing both every
 * frame. UpdateLives also pulses the icon and spawns an explosion, at most once per second of real
 * time.
 */
using UnityEngine;

public class HUDLives : MonoBehaviour 
{
	
	GameControl gameControl;
	LivesTimer livesTimer;
	float timer;
	
	public UILabel status;
	public UILabel lives;
	public UISprite icon;
	public Transform explosion;
	
	void Awake() 
	{
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;		
		livesTimer = FindObjectOfType(typeof(LivesTimer)) as LivesTimer;		
		// Starting ten seconds in the past lets the first UpdateLives call pulse at once.
		timer = Time.realtimeSinceStartup-10;
	}
	
	void Update() 
	{
		if(status)
		{
			status.text = livesTimer.status;
		}
		if(lives)
		{
			lives.text = string.Empty+gameControl.lives;
		}
	}

	public void UpdateLives()
	{
		if(!lives)
		{
			return;
		}
		lives.text = string.Empty+gameControl.lives;
		if(Time.realtimeSinceStartup - timer > 1.0f)
		{
			timer = Time.realtimeSinceStartup ;
			icon.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			icon.gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
			if(explosion)
			{
				Instantiate(explosion, icon.transform.position, Quaternion.identity);
			}		
		}		
	}
	
	void OnEnable() 
	{
		if(lives)
		{
			lives.text = string.Empty+gameControl.lives;
		}		
	}
}
