/*
 * Each frame moves the object by hitTranslate per second and spins it about a point above it.
 */
using UnityEngine;

public class HitMove : MonoBehaviour 
{
	public Vector3 hitRotation = new Vector3(-720, 0, 0);
	public float hitRotMag = 0;
	public Vector3 hitTranslate = new Vector3(2, 30, 30);
	public float heightOffset = 4;
	void Update()
	{
		transform.position += hitTranslate*Time.deltaTime;
		transform.RotateAround(transform.position + transform.up*heightOffset, hitRotation, hitRotMag*Time.deltaTime);
	}
}
