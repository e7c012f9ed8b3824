using UnityEngine;

public class Notify : MonoBehaviour
{

	// Called during initialization time.
	void Start()
	{
		// Runs the resume path once at startup, as if the app were unpausing.
		OnApplicationPause(false);
	}

	void OnApplicationPause (bool pauseState)
	{
	}
	public void ScheduleIt( string message, int afterHowManySeconds )
	{
	}

	void Clear()
	{
	}
}
