/*
 * Schedules delayed local notifications on the device, and removes every pending and delivered one
 * at start-up and whenever the app resumes.
 */
using UnityEngine;

public class Notify : MonoBehaviour
{

	// Called during initialization time.
	void Start()
	{
		// Start reuses the resume path, so a fresh launch clears notifications as well.
		OnApplicationPause(false);
	}

	void OnApplicationPause (bool pauseState)
	{
		if (!pauseState)
		{
			Clear();
		}
	}
	public void ScheduleIt( string message, int afterHowManySeconds )
	{
		LocalNotification notification = new LocalNotification();
		// The fire time is the local clock plus the delay, so 60 fires one minute from now.
		notification.fireDate = System.DateTime.Now.AddSeconds(afterHowManySeconds);
		notification.alertBody = message;
		NotificationServices.ScheduleLocalNotification(notification);
	}

	void Clear()
	{
		NotificationServices.CancelAllLocalNotifications();
		NotificationServices.ClearLocalNotifications();
	}
}
