/*
 * Each frame, rotates this object about its local x axis by gameSpeed degrees per second, in the
 * negative direction.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
	
	GameControl gameControl;
	
	void Start () {
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if( !gameControl ) {
			Destroy(gameObject);
		}
	}
	
	void Update () {
		transform.Rotate( new Vector3(-gameControl.gameSpeed*Time.deltaTime,0,0) );
	}
}
