/*
 * Destroys its object four seconds after Start.
 */
using UnityEngine;

public class IntroDestroy : MonoBehaviour 
{
	void Start()
	{
		Invoke("Remove", 4.0f);
	}
	
	void Remove()
	{
		Destroy(gameObject);
	}
}
