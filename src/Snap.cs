/*
 * Once a second, moves this object one snapDistance along x toward the main camera whenever it is
 * more than that far away.
 */
using UnityEngine;

public class Snap : MonoBehaviour {
	
	public float snapDistance = 22.30579f;
		
	void Start() {
		InvokeRepeating( "CheckSnap", 1, 1 );
	}
	
	void CheckSnap() {
		float dif = Camera.main.transform.position.x - transform.position.x;
		if( Mathf.Abs( dif ) > snapDistance ) {
			if( dif > 0 ) {
				transform.position += new Vector3(snapDistance,0,0);
			} else {
				transform.position -= new Vector3(snapDistance,0,0);
			}
		}
	}
}
