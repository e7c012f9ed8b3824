// Stands in for the video-ads service: whether a video is ready, and playing it to the end.
using System;

public static class VideoAds
{
	public static bool ready;

	public static void Play(Action<bool> done)
	{
		Console.WriteLine("video ad played");
		done(true);
	}
}
