/*
 * Drives an NGUI menu button. A spring moves its scale toward a target set by its state, hover and
 * selection tint its sprite, and releasing after a press reports a click to MenuControl. state is
 * -1 while hidden, 0 idle, 1 selected, 2 pressed and 3 at the moment of a click. With a non-zero
 * showDelay, each enable starts the button at zero scale until Show lets it spring in. The
 * selected button moves selection to its neighbours on stick or d-pad input.
 */
using UnityEngine;

public class eUIButton : MonoBehaviour {
	
	public bool startsSelected;
	public eUIButton selectOnUp;
	public eUIButton selectOnDown;
	public eUIButton selectOnLeft;
	public eUIButton selectOnRight;
	
	int state = 0;
	UISprite buttonSprite;
	Color buttonColor;
	MenuControl menuControl;
	GameControl gameControl;
	float springVelocity, randomOffset, myDelta;
	
	public bool squishy = true;
	public float showDelay = 1;
	
	float targetScale = 1;
	float currentScale = 1;
	
	void Awake() {
		menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		
		buttonSprite = gameObject.GetComponent<UISprite>();
		if( buttonSprite ) buttonColor = buttonSprite.color;
		
		// Gives each button its own phase in the squish sine wave.
		randomOffset = Random.Range(0f,100f);
	}
	
	void OnEnable() {
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if( showDelay != 0 ) {
			springVelocity = 0;
			// Update returns at once in this state, so the button stays at zero scale until Show
			// runs.
			state = -1;		// not springing state
			
			currentScale = 0;
			targetScale = 0;
			transform.localScale = Vector3.zero;
			
			Invoke("Show",showDelay);
		} else {
			if( startsSelected ) {
				Invoke("SelectButton",0.25f);
			} else {
				state = 0;
				targetScale = 1;
				OnHover(false);
			}
		}
	}
	
	void Show() {
		state = 0;
		targetScale = 1;
		
		// Low quality skips the spring in Update, so the scale is set here directly.
		if( gameControl.lowQuality ) {
			transform.localScale = new Vector3(targetScale,targetScale,targetScale);
		}
		
		if( startsSelected ) {
			Invoke("SelectButton",0.25f);
		}
	}
	
	void SelectButton() {
		// With touch input no selection is shown; the button just goes back to idle.
		if( eInput.controlType == "touch" ) {
			OnHover(false);
			return;
		}
		
		// This only works if it is the very first button that gets enabled, hence the delayed Invoke
		UICamera.selectedObject = gameObject;
		OnHover(true);
	}
	
	void OnEnableBUTTONKEYS() {
		if( startsSelected ) {
			if (UICamera.selectedObject == null || !NGUITools.GetActive(UICamera.selectedObject))
			{
				UICamera.selectedObject = gameObject;
			}
			else
			{
				UICamera.Notify(gameObject, "OnHover", true);
			}
		}
	}
	
	void OnSelect(bool isOver) {
		if( eInput.controlType == "touch" ) return;
		if( enabled ) {
			if( isOver ) ChangeState(1);
			else ChangeState(0);
		}
	}
	
	void OnHover(bool isOver) {
		if( eInput.controlType == "touch" ) return;
		if( enabled ) {
			if( isOver ) ChangeState(1);
			else ChangeState(0);
		}
	}
	
	void OnPress(bool isPressed) {
		if( enabled ) {
			if( gameControl.buttonReady == true ) {
				if( isPressed ) {
					ChangeState(2);
					// Loads the clip by path from Resources on each press, under a folder named by
					// gameName.
					gameControl.PlaySound((AudioClip)Resources.Load(gameControl.gameName+"/button"));
				}
				else {
					ChangeState(3);	// Sends data on release
					// Returns to idle scale and colour right after the click is sent.
					ChangeState(0);
				}
			}
		}
	}
	
	void Update() {
		if( state == -1 ) return;
		
		// Only the selected button reads the stick and pad; low quality skips only the spring.
		if( UICamera.selectedObject == gameObject ) {
			CheckButtonChange();
		}
		if( gameControl.lowQuality ) return;
		
		float spring = 0.25f;
		float damping = 0.8f;
		
		// Damped spring: each frame the velocity gains a quarter of the gap and keeps 80 percent
		// of itself. Going from 1 toward 1.2, the first step gives velocity 0.04 and scale 1.04.
		springVelocity += (targetScale - currentScale)*spring;
		springVelocity *= damping;
		
		currentScale += springVelocity;
		
		// Adds up to ±0.04, widening x while narrowing y and the reverse, at about 0.8 cycles per
		// second.
		if( squishy == true ) myDelta = Mathf.Sin((Time.realtimeSinceStartup+randomOffset)*5)*0.04f;
		
		// Screenshot mode holds the button at its rest scale with no wobble.
		if( gameControl.screenshot ) {
			currentScale = 1;
			myDelta = 0;
		}
		transform.localScale = new Vector3(currentScale+myDelta,currentScale-myDelta,currentScale);
	}
	
	void CheckButtonChange() {
		if( gameControl.buttonReady == false ) return;
		if( eInput.controlType == "touch" ) return;
		if( eInput.notReady ) return;
		// Checks left, right, up and down in that order, so at most one move happens per call; the
		// 0.9 thresholds need the stick almost fully tilted.
		if( eInput.leftJoyX < -0.9f || eInput.leftPadLeft == true ) {
			if( selectOnLeft != null ) {
				UICamera.selectedObject = selectOnLeft.gameObject;
				// The timer starts only when a neighbour is set; otherwise the selection stays
				// where it is.
				gameControl.ButtonTimer(0.25f);
			}
		}
		else if( eInput.leftJoyX > .9f || eInput.leftPadRight == true ) {
			if( selectOnRight != null ) {
				UICamera.selectedObject = selectOnRight.gameObject;
				gameControl.ButtonTimer(0.25f);
			}
		}
		else if( eInput.leftJoyY > .9f || eInput.leftPadUp == true ) {
			if( selectOnUp != null ) {
				UICamera.selectedObject = selectOnUp.gameObject;
				gameControl.ButtonTimer(0.25f);
			}
		}
		else if( eInput.leftJoyY < -0.9f || eInput.leftPadDown == true ) {
			if( selectOnDown != null ) {
				UICamera.selectedObject = selectOnDown.gameObject;
				gameControl.ButtonTimer(0.25f);
			}
		}
		else if( eInput.rightPadDown == true ) {
			// The right pad's down button acts as a release, which sends a click through
			// ChangeState(3) when buttonReady is true.
			OnPress(false);
			gameControl.ButtonTimer(0.25f);
		}
	}
	
	
	void ChangeState(int newState) {
		state = newState;
		// Every state change starts its spring from rest.
		springVelocity = 0;
		switch( state ) {
			case 0:		// unselected state
				targetScale = 1;
				if( buttonSprite ) buttonSprite.color = buttonColor;
				break;
			case 1:		// selected state
				targetScale = 1.2f;
				currentScale = 1;
				// Subtracting (.5,.5,.5,-.25) lowers each colour channel by half and raises alpha
				// by a quarter.
				if( buttonSprite ) buttonSprite.color = buttonColor - new Color(.5f,.5f,.5f,-.25f);
				break;
			case 2:		// pressed
				targetScale = .9f;
				currentScale = 1;
				if( buttonSprite ) buttonSprite.color = buttonColor - new Color(.5f,.5f,.5f,-.25f);
				break;
			case 3:		// button has been clicked on release
				Send();
				break;
		}
	}
	
	void Send() {
		menuControl.ButtonClicked( gameObject );
	}
	
	void OnKeyNOTUSED (KeyCode key) {
		if( eInput.controlType == "touch" ) return;
		
		if( UICamera.selectedObject==gameObject) {
			switch( key ){
				case KeyCode.LeftArrow:
					if( selectOnLeft != null ) UICamera.selectedObject = selectOnLeft.gameObject;
					break;
				case KeyCode.RightArrow:
					if( selectOnRight != null ) UICamera.selectedObject = selectOnRight.gameObject;
					break;
				case KeyCode.UpArrow:
					if( selectOnUp != null ) UICamera.selectedObject = selectOnUp.gameObject;
					break;
				case KeyCode.DownArrow:
					if( selectOnDown != null ) UICamera.selectedObject = selectOnDown.gameObject;
					break;
				case KeyCode.Tab:
					// Shift+Tab tries left, up, down, then right; plain Tab tries right, down, up,
					// then left.
					if( Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ) {
						if( selectOnLeft != null ) UICamera.selectedObject = selectOnLeft.gameObject;
						else if( selectOnUp != null ) UICamera.selectedObject = selectOnUp.gameObject;
						else if( selectOnDown != null ) UICamera.selectedObject = selectOnDown.gameObject;
						else if( selectOnRight != null ) UICamera.selectedObject = selectOnRight.gameObject;
					} else {
						if( selectOnRight != null ) UICamera.selectedObject = selectOnRight.gameObject;
						else if( selectOnDown != null ) UICamera.selectedObject = selectOnDown.gameObject;
						else if( selectOnUp != null ) UICamera.selectedObject = selectOnUp.gameObject;
						else if( selectOnLeft != null ) UICamera.selectedObject = selectOnLeft.gameObject;
					}
				
					break;
			}
		}
	}
}
