/*
 * Moves the camera from the latest head-tracking event, scaling its x and y while z keeps its
 * start value, and aims at trackTransform. Nothing moves while tracking is off.
 */
using UnityEngine;

public class CameraHeadtrack:MonoBehaviour {
	private static readonly float HEAD_MOVEMENT_SCALE=200f;
	public Transform trackTransform;

	private Vector3 cameraPosition;

	void Start(){
		cameraPosition=transform.position;
	}
	
	void Update(){
		if(HeadTrackingReceiver.lastEvent!=null && HeadTrackingReceiver.lastEvent.isTracking){
			cameraPosition.x=HeadTrackingReceiver.lastEvent.x*HEAD_MOVEMENT_SCALE;
			// Vertical movement gets half the horizontal scale, e.g. an event y of 0.1 gives 10
			// units against 20 for x.
			cameraPosition.y=HeadTrackingReceiver.lastEvent.y*HEAD_MOVEMENT_SCALE*0.5f;
			transform.position=cameraPosition;
			transform.LookAt(trackTransform.position);
		}
	}
}
