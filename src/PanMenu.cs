/*
 * Moves this object every frame: in the editor from eInput stick values at 100 units per second
 * per full deflection, and on device from touch drags scaled by screen dpi.
 */
using UnityEngine;

public class PanMenu : MonoBehaviour
{
    void Start()
	{

	
	}

    void Update()
	{
		if (Application.isEditor)
		{
			transform.position += new Vector3(eInput.leftJoyX * Time.deltaTime * 100 , eInput.rightJoyY * Time.deltaTime * 100, eInput.leftJoyY * Time.deltaTime * 100);
			return;
		}

		foreach ( Touch myTouch in  Input.touches )
		{
			if (myTouch.phase == TouchPhase.Moved)
			{
				// Drag deltas are negated and scaled by dpi/150, so at 300 dpi each pixel of drag
				// moves 2×deltaTime units opposite the finger on x and z.
				transform.position += new Vector3(-myTouch.deltaPosition.x * Time.deltaTime * Screen.dpi/150, 0 ,-myTouch.deltaPosition.y* Time.deltaTime * Screen.dpi/150);
			}
		}

	}
}
