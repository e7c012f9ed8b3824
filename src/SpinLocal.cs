/*
 * Orbits this object around its parent's position about the world x axis, and stops while the game
 * is paused. With avoidObjects set, it also probes ahead every quarter second and eases sideways
 * along x toward targetX.
 */
using UnityEngine;

public class SpinLocal : MonoBehaviour {
	
	public float spinSpeed = 10;
	public bool avoidObjects;
	
	private GameControl gameControl;
	
	void Start () {
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		
		if( avoidObjects ) {
			InvokeRepeating("CheckObjects",0.5f,0.25f);
		}
	}
	
	float targetX;
	float speedAdjustment = 1;
	/// <summary>
	/// Layer mask of every layer except layer 9, so the raycasts ignore that layer.
	/// </summary>
	int noGroundLayer = ~(1<<9);
	
	void Update () {
		if( gameControl.state == "pause" ) return;
		if( transform.parent == null ) return;
		
		transform.RotateAround( transform.parent.position, Vector3.right, -spinSpeed*Time.deltaTime*speedAdjustment );
		if( avoidObjects ) {
			transform.position += (new Vector3(targetX,transform.position.y,transform.position.z)-transform.position)*Time.deltaTime*2;
			Debug.DrawLine( transform.position, transform.position+transform.forward*40, Color.green );
		}
	}
	
	void CheckObjects() {
		bool findNewTarget = false;
		speedAdjustment = 1;
		
		Ray ray = new Ray( transform.position, transform.forward );
		if( Physics.Raycast(ray,40,noGroundLayer) ) {
			findNewTarget = true;
			// Slows the orbit so that spinSpeed times this factor is 2 degrees per second in size;
			// for example, spinSpeed 10 gives a factor of 0.2.
			speedAdjustment = (2/Mathf.Abs(spinSpeed));
		} else if( Mathf.Abs(targetX-transform.position.x) > 20 ) {
			targetX = transform.position.x;
		}
		
		if( findNewTarget ) {
			targetX = transform.position.x + 10;
			
			// Tries 10 units to the right first, and falls back to 10 units to the left if that
			// lane is blocked too.
			ray = new Ray( transform.position+new Vector3(10,0,0), transform.forward );
			if( Physics.Raycast(ray,40,noGroundLayer) ) {
				targetX = transform.position.x - 10;
			}
		}	
	}
	
	void OnEnable() {
		speedAdjustment = 1;
		targetX = transform.position.x;
	}
}
