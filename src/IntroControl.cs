/*
 * Plays an intro as a sequence of stage objects, one active at a time, while the holder bobs,
 * sways and shakes. Each NextStage advances one stage and schedules another advance a second
 * later. Reaching the last stage launches the holder, disables any CameraHeadtrack and calls
 * IntroDone two seconds later.
 */
using UnityEngine;

public class IntroControl : MonoBehaviour 
{
	GameControl gameControl;
	float startTime;
	bool done;
	public GameObject[] stages;
	int stageID = -1;
	float shakeAmount;
	Vector3 speed = Vector3.zero;
	
	void Awake()
	{
		startTime = Time.realtimeSinceStartup;
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		foreach(GameObject stage in stages)
		{
			stage.SetActive(false);
		}
		stageID = 0;	
		stages[stageID].SetActive(true);
	}
	
	void Update()
	{
		transform.position += new Vector3(Mathf.Sin(Time.realtimeSinceStartup - startTime)*0.1f, Mathf.Cos(Time.realtimeSinceStartup - startTime)*0.1f, 0);
		transform.position += speed*Time.deltaTime;
		transform.Rotate(new Vector3(Mathf.Sin(Time.realtimeSinceStartup - startTime)*0.2f, 0, 0));
		if(speed != Vector3.zero)
		{
			// After the launch, speed gains 50 units per second of downward pull.
			speed += new Vector3(0, -50*Time.deltaTime, 0);
			transform.Rotate(new Vector3(0, 0, Time.deltaTime*10));
		}
		// Shake decays by 2% per frame, so a kick of 2 falls to about 0.27 after 100 frames.
		shakeAmount *= 0.98f;
		transform.localPosition += new Vector3(Random.Range(-1.0f, 1.0f)*shakeAmount, Random.Range(-1.0f, 1.0f)*shakeAmount, Random.Range(-1.0f, 1.0f)*shakeAmount);
	}
	
	public void NextStage()
	{
		// Drops any pending timed advance so that an extra call does not advance twice.
		CancelInvoke("NextStage");
		if(done)
		{
			return;
		}
		shakeAmount = 2.0f;
		if(stageID < stages.Length - 1)
		{
			stages[stageID].SetActive(false);
			stageID ++ ;
			stages[stageID].SetActive(true);
			if(stageID == stages.Length - 1)
			{
				done = true;
				speed = new Vector3(-40, -10, 0);
				CameraHeadtrack headtracker = FindObjectOfType<CameraHeadtrack>();
				if(headtracker)
				{
					print("Found the headtracker");
					headtracker.enabled = false;	
				}
				Invoke("Finished", 2.0f);
			}
			else
			{
				NextAuto();
			}
		}
	}
	
	void NextAuto()
	{
		Invoke("NextStage", 1.0f);
	}
	
	void Finished()
	{
		gameControl.IntroDone();
	}
}
