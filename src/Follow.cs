/*
 * Keeps the object at a fixed offset from the target, measured at Start and applied after
 * movement.
 */
using UnityEngine;

public class Follow:MonoBehaviour {
	public Transform target;
	private Vector3 offset;
	
	void Start () {
		offset=target.position-transform.position;
	}
	
	void LateUpdate () {
		transform.position = target.position-offset;
	}
}
