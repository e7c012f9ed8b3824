/*
 * Polls Unity's input once a frame into static fields that other scripts read, so notReady stays
 * true from Awake until the first Update has filled them. controlType becomes "gamepad" when any
 * joystick reports a non-empty name and falls back to "touch" otherwise. The on-screen names of
 * the steer and jump controls then follow that choice.
 */
using UnityEngine;

/// <summary>
/// Reads the pad, keys and axes once a frame into static fields that every script reads.
/// </summary>
public class eInput : MonoBehaviour 
{
	public static string controlType = "touch";
	public static float leftJoyX;
	public static float leftJoyY;
	public static float rightJoyX;
	public static float rightJoyY;
	public static bool leftPadLeft;
	public static bool leftPadRight;
	public static bool leftPadUp;
	public static bool leftPadDown;
	public static bool rightPadDown;
	public static bool L1;
	public static bool R1;
	public static string leftJoyName = "Swipe";
	public static string jumpName = "Tap";
	public static string rightPadDownName = "Tap";
	public static bool notReady = true;
	
	void Awake()
	{
		notReady = true;
	}
	
	void Update()
	{
		// Unplugged pads stay in the list with an empty name.
		controlType = "touch";
		foreach(string padName in Input.GetJoystickNames())
		{
			if(!string.IsNullOrEmpty(padName))
			{
				controlType = "gamepad";
			}
		}
		if(controlType == "gamepad")
		{
			leftJoyName = "Left Stick";
			jumpName = "A";
			rightPadDownName = "Press A";
		}
		else
		{
			leftJoyName = "Swipe";
			jumpName = "Tap";
			rightPadDownName = "Tap";
		}
		
		leftJoyX = Input.GetAxis("Horizontal");
		leftJoyY = Input.GetAxis("Vertical");
		rightJoyX = Input.GetAxis("RightStickX");
		rightJoyY = Input.GetAxis("RightStickY");
		leftPadLeft = Input.GetKey(KeyCode.LeftArrow);
		leftPadRight = Input.GetKey(KeyCode.RightArrow);
		leftPadUp = Input.GetKey(KeyCode.UpArrow);
		leftPadDown = Input.GetKey(KeyCode.DownArrow);
		// True only on the frame the first pad button or Return goes down, and PlayerControl takes
		// it as a jump.
		rightPadDown = Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Return);
		L1 = Input.GetKey(KeyCode.JoystickButton4);
		R1 = Input.GetKey(KeyCode.JoystickButton5);
		notReady = false;
	}
}
