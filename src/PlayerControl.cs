/*
 * Moves the player sideways toward targetX and jumps it in a sine arc, but only while the
 * GameControl found in Awake reports the state "playing". Each frame takes one control path. When
 * eInput.controlType is not "touch", the pad or keys steer. Otherwise GameControl.controls picks
 * swipe, head tracking or tilt, and outside swipe a tap also jumps. Every path only moves targetX,
 * and Update then eases the real x toward it and records turnVelocity. Taking off broadcasts
 * StopTrail and landing broadcasts StartTrail, and RestartGame resets the position, the target and
 * the swipe state.
 */
using UnityEngine;

/// <summary>
/// The player on the slope: steers sideways by the chosen controls, jumps, and smashes what it
/// touches.
/// </summary>
public class PlayerControl : MonoBehaviour 
{
	public float targetX;
	public float turnVelocity;
	public float steerSpeed = 60.0f;
	public float followSpeed = 8.0f;
	public float swipeScale = 0.1f;
	public float headScale = 200.0f;
	public float headJumpHeight = 0.05f;
	public float jumpHeight = 4.0f;
	public float jumpTime = 1.0f;
	
	GameControl gameControl;
	Vector3 startPosition;
	bool jumping;
	float jumpClock;
	bool pressed;
	bool dragged;
	float pressX;
	float lastMouseX;
	float lastHeadY;
	
	void Awake()
	{
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		startPosition = transform.position;
		targetX = startPosition.x;
	}
	
	void Update()
	{
		if(!gameControl || gameControl.state != "playing")
		{
			return;
		}
		
		bool jump = false;
		if(eInput.controlType != "touch")
		{
			targetX += eInput.leftJoyX*steerSpeed*Time.deltaTime;
			jump = eInput.rightPadDown;
		}
		else if(gameControl.controls == "swipe")
		{
			jump = Swipe();
		}
		else
		{
			if(gameControl.controls == "head")
			{
				jump = Head();
			}
			else
			{
				targetX += Input.acceleration.x*steerSpeed*Time.deltaTime;
			}
			jump = jump || Input.GetMouseButtonDown(0);
		}
		
		float x = transform.position.x;
		// Closes a share of the remaining gap each frame, capped at 1 so a long frame never
		// overshoots: with x 0, targetX 2, deltaTime 0.05 and followSpeed 8, the share is 0.4, so
		// newX is 0.8.
		float newX = x + (targetX - x)*Mathf.Min(1.0f, Time.deltaTime*followSpeed);
		// A zero deltaTime would divide by zero, so turnVelocity keeps its last value on such
		// frames.
		if(Time.deltaTime > 0)
		{
			turnVelocity = (newX - x)/Time.deltaTime;
		}
		
		// A jump request while already in the air is ignored rather than restarting the arc.
		if(jump && !jumping)
		{
			jumping = true;
			jumpClock = 0;
			BroadcastMessage("StopTrail", SendMessageOptions.DontRequireReceiver);
		}
		float y = startPosition.y;
		if(jumping)
		{
			jumpClock += Time.deltaTime;
			if(jumpClock >= jumpTime)
			{
				Land();
			}
			else
			{
				// Half a sine wave, so height is 0 at take-off and landing and peaks at
				// jumpTime/2: with jumpClock 0.5 and jumpTime 1, y rises by sin(π/2)*4 = 4.
				y += Mathf.Sin(jumpClock/jumpTime*Mathf.PI)*jumpHeight;
			}
		}
		transform.position = new Vector3(newX, y, transform.position.z);
	}
	
	/// <summary>
	/// Sideways drag moves targetX; a press released without a drag is a tap, which jumps.
	/// </summary>
	bool Swipe()
	{
		float mouseX = Input.mousePosition.x;
		if(Input.GetMouseButtonDown(0))
		{
			pressed = true;
			dragged = false;
			pressX = mouseX;
			lastMouseX = mouseX;
		}
		else if(pressed && Input.GetMouseButton(0))
		{
			targetX += (mouseX - lastMouseX)*swipeScale;
			lastMouseX = mouseX;
			// A few pixels of wobble still count as a tap.
			if(Mathf.Abs(mouseX - pressX) > 10.0f)
			{
				dragged = true;
			}
		}
		else if(pressed && Input.GetMouseButtonUp(0))
		{
			pressed = false;
			// Releasing after more than 10 pixels of drag gives no jump.
			return !dragged;
		}
		return false;
	}
	
	/// <summary>
	/// The head's x places the player; the head rising past headJumpHeight jumps.
	/// </summary>
	bool Head()
	{
		HeadTrackingEvent head = HeadTrackingReceiver.lastEvent;
		if(head == null || !head.isTracking)
		{
			return false;
		}
		targetX = startPosition.x + head.x*headScale;
		// Only the frame the head crosses above the threshold counts, so holding the head up does
		// not jump again.
		bool rising = lastHeadY <= headJumpHeight && head.y > headJumpHeight;
		lastHeadY = head.y;
		return rising;
	}
	
	void Land()
	{
		jumping = false;
		BroadcastMessage("StartTrail", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(gameControl && gameControl.state == "playing")
		{
			other.gameObject.SendMessage("HitByPlayer", transform.position, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void RestartGame()
	{
		if(jumping)
		{
			Land();
		}
		transform.position = startPosition;
		targetX = startPosition.x;
		turnVelocity = 0;
		pressed = false;
	}
}
