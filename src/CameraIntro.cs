/*
 * Sways the camera slowly, reversing the sway every 5 seconds from 2.5 seconds on.
 */
using UnityEngine;

public class CameraIntro:MonoBehaviour {
	private float tilt=-1;
	
	void Start () {
		InvokeRepeating("ChangeTilt",2.5f,5);
	}
	
	void Update () {
		transform.Rotate(new Vector3(0,tilt*Time.deltaTime*5,-tilt*Time.deltaTime*3));
	}
	
	void ChangeTilt (){
		tilt=-tilt;
	}
}
