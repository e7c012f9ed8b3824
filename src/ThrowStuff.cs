/*
 * Launches copies of random prefabs from throwFrom: four at once on Start, then one every 0.5 to 1
 * seconds, with each invoke scheduling the next. Each copy gets a Rigidbody, a downward
 * ConstantForce and an IntroDestroy component.
 */
using UnityEngine;

public class ThrowStuff : MonoBehaviour {
	
	public AudioClip bumpSound;
	public Transform throwFrom;
	public Transform[] prefabsToThrow;
	public Vector3 initialVelocity = new Vector3(10,50,-5);
	
	void Start () {
		Burst();
	}
	
	private void ThrowSomething(float xOffset) {
		int i = Random.Range(0, prefabsToThrow.Length);
		
		Transform myTrans = Instantiate(prefabsToThrow[i], throwFrom.position, Quaternion.identity) as Transform;
		myTrans.gameObject.AddComponent("Rigidbody");
		myTrans.gameObject.AddComponent("ConstantForce");
		myTrans.gameObject.AddComponent("IntroDestroy");
		// With xOffset 10 the velocity is (20, 55 to 57, -15 to -5): x adds the offset, y adds
		// half of it plus up to 2, and z adds up to 10 backwards.
		myTrans.gameObject.rigidbody.velocity = initialVelocity + new Vector3(xOffset, xOffset*0.5f + Random.Range(0f,2f), Random.Range(-10f,0f));
		myTrans.localEulerAngles = new Vector3(5,5,-5);
		myTrans.gameObject.rigidbody.angularVelocity = new Vector3(0,5,0);
		myTrans.gameObject.constantForce.force = Vector3.down * 60;
	}
	
	private void Burst() {
		for (int i = 0; i < 4; i++) ThrowSomething(i*5);
		Invoke("HitTurbulence", Random.Range(.5f,1f));
	}
	
	private void ThrowOne() {
		ThrowSomething(Random.Range(0f, 20f));
		Invoke("HitTurbulence", Random.Range(.5f,1f));
	}
	
	private void HitTurbulence() {
		ThrowOne();
	}
}
