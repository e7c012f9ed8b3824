// Stands in for the head-tracking device SDK: the last event it received. The host sets it.
public class HeadTrackingEvent
{
	public float x;
	public float y;
	public float z;
	public bool isTracking;
}

public static class HeadTrackingReceiver
{
	public static HeadTrackingEvent lastEvent;
}
