/*
 * Each time the object is enabled, one label text, sprite or visibility is refreshed from
 * GameControl state, and the string variable picks which one. Control hints depend on eInput's
 * control type and the GameControl scheme. Shop entries depend on shop and video availability.
 * Medal entries switch the whole object on or off against the current level's thresholds.
 * ShowExtras, called from outside, plays the optional sound and spawns the optional particle.
 */
using UnityEngine;

public class DisplayItem:MonoBehaviour {
	public string variable;
	public AudioClip sound;
	public Transform particle;
	GameControl gameControl;
	UILabel myLabel;
	UISprite mySprite;

	void Awake () {
		gameControl=FindObjectOfType(typeof(GameControl)) as GameControl;
		myLabel=GetComponent<UILabel>();
		mySprite=GetComponent<UISprite>();
	}
	
	void OnEnable () {
		// Awake has already run by now, so gameControl and the UI components are looked up.
		UpdateDisplayItems();
	}
	
	void UpdateDisplayItems () {
		// Without a GameControl nothing is changed, so the label keeps the text it was built with.
		if(!gameControl){
			return;
		}
		// A value matching no case leaves the display unchanged. Label cases need a UILabel on the
		// same object, and social and goalIcon need a UISprite.
		switch(variable){
		case "turnright":
			// A touch device using swipe controls gets the same text as a gamepad, built from
			// eInput's button names.
			if(eInput.controlType=="touch" && gameControl.controls!="swipe"){
				if(gameControl.controls=="head"){
					myLabel.text="Move Head Right To Turn Right";
				} else {
					myLabel.text="Tilt To Turn Right";
				}
			} else {
				myLabel.text=eInput.leftJoyName+" To Turn Right";
			}
			break;
		case "turnleft":
			if(eInput.controlType=="touch" && gameControl.controls!="swipe"){
				if(gameControl.controls=="head"){
					myLabel.text="Move Head Left To Turn Left";
				} else {
					myLabel.text="Tilt To Turn Left";
				}
			} else {
				myLabel.text=eInput.leftJoyName+" To Turn Left";
			}
			break;
		case "jump":
			if(eInput.controlType=="touch" && gameControl.controls!="swipe"){
				if(gameControl.controls=="head"){
					myLabel.text="Move Head Up or Touch To Jump";
				} else {
					myLabel.text="Flick or Touch To Jump";
				}
			} else {
				myLabel.text=eInput.jumpName+" To Jump";
			}
			break;
		case "buytokens":
			// The checks run in order: the shop wins over a ready video, and with neither the text
			// reads Continue.
			if(gameControl.shop){
				myLabel.text = ":T: Get More Tokens";
			} else if(gameControl.VideoReady()){
				myLabel.text = "1 x :T: Watch Video";
			} else {
				myLabel.text="Continue";
			}
			break;
		case "buysuns":
			if(gameControl.shop && gameControl.VideoReady()){
				myLabel.text=":S: Get More Suns";
			} else if(gameControl.shop) {
				// With a shop but no video, the price of the sun1 product is shown.
				myLabel.text="Fill :S: "+gameControl.ShopItemPrice("com.elvonia.SnowSpin.sun1");
			} else if(gameControl.VideoReady()){
				myLabel.text = "1 x :S: Watch Video";
			} else {
				myLabel.text="Continue";
			}
			break;
		case "social":
			if(gameControl.social=="none"){
				mySprite.enabled=false;
			} else {
				mySprite.enabled=true;
				mySprite.spriteName=gameControl.social;
			}
			break;
		case "promodesc":
			myLabel.text=PromoControl.offer;
			break;
		case "copyright":
			myLabel.text="Copyright 2013-2014 Elvonia PTY LTD v."+gameControl.version;
			break;
		case "token1":
		case "token2":
		case "sun1":
			// The case name itself completes the product id, so token1 looks up the id ending in
			// .token1.
			myLabel.text=gameControl.ShopItemPrice("com.elvonia.SnowSpin."+variable);
			break;
		case "startIntro":
			if(gameControl.startIntro){
				myLabel.text=" ";
			} else {
				myLabel.text=eInput.rightPadDownName+" to Start";
			}
			break;
		case "sound":
			if(gameControl.sound){
				myLabel.text="x";
			} else {
				myLabel.text=" ";
			}
			break;
		case "music":
			if(gameControl.music){
				myLabel.text="x";
			} else {
				myLabel.text=" ";
			}
			break;
		case "cheats":
			if(gameControl.cheatsOn){
				myLabel.text="Cheats are ON";
			} else {
				myLabel.text="Cheats are OFF";
			}
			break;
		case "controls":
			if(eInput.controlType=="touch"){
				if(gameControl.controls=="head"){
					myLabel.text="Controls - Head Tracking";
				} else {
					myLabel.text="Controls - "+gameControl.controls;
				}
			} else {
				myLabel.text="Controls - Gamepad";
			}
			break;
		case "lives":
			// Prepending string.Empty turns the number into text.
			myLabel.text=string.Empty+gameControl.lives;
			break;
		case "tokens":
			myLabel.text=string.Empty+gameControl.tokens;
			break;
		case "tokensNeeded":
			// For example, 5 required and 3 held gives "You need 2 more"; with 5 or more held it
			// reports the count instead.
			if(gameControl.tokensRequired>gameControl.tokens){
				myLabel.text="You need "+(gameControl.tokensRequired-gameControl.tokens)+" more";
			} else {
				myLabel.text="You have "+gameControl.tokens;
			}
			break;
		case "tokensToContinue":
			myLabel.text="Play On :T:x"+gameControl.tokensRequired;
			break;
		case "neededToWin":
			// Level data is indexed by gameControl.level. Crash goals show the target score, while
			// other goals show the remaining count.
			if(gameControl.levels[gameControl.level].goalIcon=="crash"){
				myLabel.text="You need a crash score of "+gameControl.levels[gameControl.level].goalCount;
			} else {
				myLabel.text="You need "+gameControl.goalLeft+" more to win!";
			}
			break;
		case "score":
			myLabel.text=string.Empty+gameControl.score;
			break;
		case "bestScore":
			// The label gets zero scale, so it starts invisible.
			transform.localScale=Vector3.zero;
			myLabel.text="Best: "+gameControl.levels[gameControl.level].best;
			break;
		case "desc":
			myLabel.text=string.Empty+gameControl.levels[gameControl.level].desc;
			break;
		case "hint":
			myLabel.text=string.Empty+gameControl.levels[gameControl.level].hint;
			break;
		case "title":
			myLabel.text=string.Empty+gameControl.levels[gameControl.level].title;
			break;
		case "level":
			myLabel.text=string.Empty+gameControl.levelName;
			break;
		case "goalIcon":
			mySprite.spriteName=gameControl.levels[gameControl.level].goalIcon;
			break;
		case "bronze":
			// A medal shows once the score reaches its threshold, e.g. bronze 100 and score 100
			// shows it. When the object is deactivated here, OnEnable cannot refresh it until
			// something else activates it again.
			if(gameControl.levels[gameControl.level].bronze<=gameControl.score){
				gameObject.SetActive(true);
				transform.localScale=Vector3.zero;
				// Show Bronze
			} else {
				gameObject.SetActive(false);
				// Hide Bronze
			}
			break;
		case "silver":
			if(gameControl.levels[gameControl.level].silver<=gameControl.score){
				gameObject.SetActive(true);
				transform.localScale=Vector3.zero;
				// Show Silver
			} else {
				gameObject.SetActive(false);
				// Hide SIlver
			}
			break;
		case "gold":
			if(gameControl.levels[gameControl.level].gold<=gameControl.score){
				gameObject.SetActive(true);
				transform.localScale=Vector3.zero;
				// Show Gold
			} else {
				gameObject.SetActive(false);
				// Hide Gold
			}
			break;
		}
	}

	public void ShowExtras(){

		if(sound!=null){
			gameControl.PlaySound(sound);
		}
		if(particle!=null){
			// The particle spawns at this object's position shifted -2 on z, with no rotation.
			Instantiate(particle,transform.position+new Vector3(0,0,-2),Quaternion.identity);
		}
	}
}
