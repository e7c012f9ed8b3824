/*
 * Destroys its object at Start when GameControl is in low-quality mode.
 */
using UnityEngine;

public class LowQualityHide : MonoBehaviour 
{
	GameControl gameControl;

	void Start()
	{
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if(gameControl && gameControl.lowQuality)
		{
			Destroy(gameObject);
		}
	}

}
