/*
 * Keeps the camera following a target every frame in LateUpdate, in one of two modes chosen by
 * gameControl.cameraTiltSpeed. When it equals 1, the camera eases only along x, keeping its
 * starting height and depth, and smoothly pitches toward the target. Otherwise it eases toward a
 * point two units above the target at its own depth and snaps its pitch. Awake needs a GameControl
 * and Start needs a target, otherwise the object is destroyed. RestartGame snaps height and depth
 * back to the starting values.
 */
using UnityEngine;

public class CameraControl:MonoBehaviour {
	public Transform target;
	float angleX=35f;
	private float targetAngleX;
	private Vector3 origPos;
	private GameControl gameControl;
	private Vector3 actualPosition;

	void Awake(){
		// Without a GameControl the game returns to scene index 0, since LateUpdate reads
		// gameControl every frame.
		gameControl=FindObjectOfType(typeof(GameControl)) as GameControl;
		if(!gameControl){
			Application.LoadLevel(0);
			Destroy(gameObject);
		}
		origPos=transform.position;
	}

	void RestartGame(){
		// Only y and z are restored; x stays where the camera is, and the x easing in LateUpdate
		// then pulls it to the target.
		transform.position = new Vector3(transform.position.x,origPos.y,origPos.z);
	}

	void Start(){
		if(!target){
			Destroy(gameObject);
		}
		// The main camera's rendering path falls back to vertex lit on hardware without shadow
		// support.
		if(SystemInfo.supportsShadows){
			Camera.main.renderingPath=RenderingPath.UsePlayerSettings;
		} else {
			Camera.main.renderingPath=RenderingPath.VertexLit;
		}
	}

	void LateUpdate () {
		if(gameControl.cameraTiltSpeed==1){
			// Lock on player
			transform.position += (new Vector3(target.position.x,origPos.y,origPos.z)-transform.position)*Time.deltaTime*7;

			// The angles are saved first because LookAt overwrites the rotation. The look-at pitch
			// minus 10 degrees is then reached gradually, e.g. from 35 toward 25 with deltaTime
			// 0.02 gives 34.8. LerpAngle takes the short way across 0/360. Yaw and roll are forced
			// to 0.
			Vector3 localAngles=transform.localEulerAngles;
			transform.LookAt(target);
			targetAngleX=transform.localEulerAngles.x-10;
			angleX = Mathf.LerpAngle(localAngles.x,targetAngleX,Time.deltaTime*1);
			transform.localEulerAngles=new Vector3(angleX,0,0);	
		} else {
			// Lock on player
			transform.position += (new Vector3(target.position.x,target.position.y+2,transform.position.z)-transform.position)*Time.deltaTime*20;
			
			transform.LookAt(target);
			// Pitch is set at once to the look-at pitch plus 10 degrees, with no smoothing.
			transform.localEulerAngles=new Vector3(transform.localEulerAngles.x+10,0,0);
		}
	}


	void LateUpdateORIG () {
		if(gameControl.cameraTiltSpeed==1){
			// Lock on player
			print ("Player camera");
			transform.position = Vector3.Lerp(transform.position,new Vector3(target.position.x,origPos.y,origPos.z),Time.deltaTime*7);
			
			Vector3 localAngles=transform.localEulerAngles;
			transform.LookAt(target);
			targetAngleX=transform.localEulerAngles.x-10;
			angleX = Mathf.LerpAngle(localAngles.x,targetAngleX,Time.deltaTime*1);
			transform.localEulerAngles=new Vector3(angleX,0,0);	
		} else {
			// Lock on player
			print ("Move Camera");
			transform.position = Vector3.Lerp(transform.position,new Vector3(target.position.x,target.position.y+2,transform.position.z),Time.deltaTime*20);
			
			transform.LookAt(target);
			transform.localEulerAngles=new Vector3(transform.localEulerAngles.x+10f,0,0);
		}
	}
		
}
