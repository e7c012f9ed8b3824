/*
 * Parents the object under the IntroControl holder so that it moves with the intro. With fallOff
 * set, it also gets physics, a randomized push, a strong downward force and removal after four
 * seconds.
 */
using UnityEngine;

public class IntroKeepAround : MonoBehaviour 
{
	public bool fallOff = false;
	public Vector3 initialVelocity = new Vector3(10, 20, -5);
	void Start()
	{
		IntroControl parent = FindObjectOfType(typeof(IntroControl)) as IntroControl;
		if(parent)
		{
			transform.parent = parent.transform;
		}
		if(fallOff)
		{
			gameObject.AddComponent("Rigidbody");
			gameObject.AddComponent("ConstantForce");
			gameObject.AddComponent("IntroDestroy");
			gameObject.rigidbody.velocity = initialVelocity + new Vector3(0, Random.Range(0.0f, 2.0f), Random.Range(-10.0f, 0.0f));
			transform.localEulerAngles = new Vector3(5, 5, -5);
			gameObject.rigidbody.angularVelocity = new Vector3(0, 5, 0);
			gameObject.constantForce.force = Vector3.down*60;
		}
	}
}
