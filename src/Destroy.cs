/*
 * Removes its own game object two seconds after Start.
 */
using UnityEngine;

public class Destroy:MonoBehaviour {
	void Start () {
		Invoke("Remove",2);
	}
	
	void Remove () {
		Destroy(gameObject);
	}
}
