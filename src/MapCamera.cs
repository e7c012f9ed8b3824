/*
 * Controls the level-map camera. actualPosition and actualForward hold its logical pose: each
 * frame Update restores them and applies input (drag with inertia, pinch or wheel zoom, gamepad
 * pan and shoulder zoom). It then eases toward the player when following and stores the result
 * back. Head tracking only offsets the rendered position afterwards, so its offset never builds up
 * in the logical pose. Presses are ray-cast against layer 8 to highlight and trigger map buttons
 * by message, and double taps against layer 9 walk the player. In the unlock state the camera
 * glides toward gameControl.mapTarget instead.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour 
{
	public Vector3 lowerLimit = new Vector3(-200, 15, -100);
	public Vector3 upperLimit = new Vector3(220, 100, 550);
	float distanceMultiplier = 0.0015f;
	/// <summary>
	/// The layer 8 mask is used for button hits and the layer 9 mask for ground hits.
	/// </summary>
	LayerMask layerMaskUI = 1 << 8;
	LayerMask layerMaskGround = 1 << 9;
	GameControl gameControl;
	float resolutionMultiplier = 1.0f;
	float hitDistance;
	float distScale;
	Transform activeButton;
	Vector3 lastPos;
	Vector3 startPos;
	float lastTouchDistance;
	Vector3 deltaPos;
	bool movingView;	
	/// <summary>
	/// Camera offset from the Level 1 marker; it is reused as the follow offset, scaled by current
	/// height over the starting height offsetY.
	/// </summary>
	Vector3 targetOffset;
	MapPlayer mapPlayer;
	bool followPlayer = true;
	
	Vector3 actualForward;
	Vector3 actualPosition;
	Vector3 cameraPosition;
	Vector3 groundPoint;
	float offsetY;
	Vector3 headtrackLastEvent;
	float trackMultiplier = 100;

	void Awake()
	{
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if(!gameControl)
		{
			Application.LoadLevel(0);
		}		
		mapPlayer = FindObjectOfType(typeof(MapPlayer)) as MapPlayer;
		float dpi = Mathf.Clamp(Screen.dpi, 100.0f, 320.0f);
		dpi = Screen.dpi * 0.5f;
		if(dpi >= 260.0f)
		{
			// Drag speed grows linearly at high density; a screen dpi of 600 gives 300/120 - 1.42
			// = 1.08.
			resolutionMultiplier = (1/120.0f)*dpi-1.42f;
		}
		actualForward = transform.forward;
		groundPoint = mapPlayer.transform.position;
	}

	
	void Start()
	{
		GameObject mapTarget = GameObject.Find("Level 1");
		Vector3 finalOffset = mapTarget.transform.position;
		
		// Offsets are measured from Level 1, then the camera and the player both shift by the
		// vector from Level 1 to the current level, keeping the same framing.
		targetOffset = transform.position - mapTarget.transform.position;
		offsetY = transform.position.y;
		
		mapTarget = GameObject.Find(gameControl.levelName);
		if(mapTarget)
		{
			finalOffset = mapTarget.transform.position - finalOffset;
		}
		else
		{
			print("HEY!! Need to add a prefab for '"+gameControl.levelName+"' on the Map scene!");
		}
		
		transform.position += finalOffset;
		mapPlayer.transform.position += finalOffset;
		actualPosition = transform.position;
	}


	
	float panSpeed = 1.0f;
	
	void Update () 
	{

		if(gameControl.state == "unlock")
		{
			transform.position = actualPosition;
			transform.forward = actualForward;
			float yStart = transform.position.y;
			// Each frame covers 2*deltaTime of the remaining gap, an exponential ease with height
			// held fixed; the target offset shrinks as the camera goes lower.
			transform.position += (gameControl.mapTarget.position + targetOffset*transform.position.y/offsetY - transform.position)*Time.deltaTime*2;
			transform.position = new Vector3(transform.position.x, yStart, transform.position.z);
		}
		else
		{
			AdjustView();
			transform.position = actualPosition;
			transform.forward = actualForward;
			if(eInput.controlType != "touch")
			{
				if(Mathf.Abs(eInput.rightJoyX) > 0.75f  || Mathf.Abs(eInput.rightJoyY) > 0.75f)
				{
					followPlayer = false;
					// Pan speed grows 3% per frame while the stick is held, up to 3, and resets to
					// 0.5 on release; the step also scales with height, so zoomed-out pans cover
					// more ground.
					panSpeed *= 1.03f;
					if(panSpeed > 3.0f)
					{
						panSpeed = 3.0f;
					}
					transform.position += new Vector3(eInput.rightJoyX*transform.position.y*panSpeed*Time.deltaTime, 0, -eInput.rightJoyY*transform.position.y*panSpeed*Time.deltaTime);
					actualPosition = transform.position;
					AdjustLimit();
				}
				else
				{
					panSpeed = 0.5f;
				}
				if(eInput.L1)
				{
					// The zoom step scales with height, so zooming feels proportional at any
					// altitude.
					ZoomIn(-transform.position.y*Time.deltaTime);
				}
				if(eInput.R1)
				{
					ZoomIn(transform.position.y*Time.deltaTime);
				}
				// Reapplies actualPosition so that shoulder zoom shows before following eases from
				// it.
				transform.position = actualPosition;
				if(Mathf.Abs(eInput.leftJoyX) > 0.75f  || Mathf.Abs(eInput.leftJoyY) > 0.75f)
				{
					followPlayer = true;
				}
				if(followPlayer)
				{
					float yStart = transform.position.y;
					transform.position += (mapPlayer.transform.position + targetOffset*transform.position.y/offsetY - transform.position)*Time.deltaTime*2;
					transform.position = new Vector3(transform.position.x, yStart, transform.position.z);
				}
			}
		}
		actualPosition = transform.position;
		if(gameControl.device2)
		{
			if(HeadTrackingReceiver.lastEvent != null && HeadTrackingReceiver.lastEvent.isTracking)
			{
				headtrackLastEvent = new Vector3(HeadTrackingReceiver.lastEvent.x, HeadTrackingReceiver.lastEvent.y, HeadTrackingReceiver.lastEvent.z);
				RaycastHit hit;
				if(Physics.Raycast(actualPosition, actualForward, out hit, 500, layerMaskGround))
				{
					groundPoint = hit.point;
					// Tracking offsets are scaled by the distance to the ground hit, so the same
					// head movement sways the view more when the camera is farther away.
					trackMultiplier = hit.distance;
				}
				transform.position += new Vector3(headtrackLastEvent.x*trackMultiplier, headtrackLastEvent.y*trackMultiplier, 0);
				transform.LookAt(groundPoint);			
			}
			else
			{
				transform.LookAt(groundPoint);
			}
		}
	}
	
	void AdjustLimit()
	{
		Vector3 newPos = actualPosition;
		if(actualPosition.x > upperLimit.x)
		{
			newPos.x = upperLimit.x;
		}
		if(actualPosition.x < lowerLimit.x)
		{
			newPos.x = lowerLimit.x;
		}
		if(actualPosition.z > upperLimit.z)
		{
			newPos.z = upperLimit.z;
		}
		if(actualPosition.z < lowerLimit.z)
		{
			newPos.z = lowerLimit.z;
		}
		// Moves 10*deltaTime of the overshoot per frame, springing back over several frames; at 60
		// fps that is about 17% per frame.
		actualPosition += (newPos-actualPosition)*Time.deltaTime*10.0f;
	}
	
	void ZoomIn(float howMuch)
	{
		// A step that would leave the band from lowerLimit.y to upperLimit.y is undone entirely
		// rather than clamped.
		Vector3 curPos = actualPosition;
		actualPosition += actualForward*howMuch;
		if(actualPosition.y < lowerLimit.y)
		{
			actualPosition = curPos;
		}
		if(actualPosition.y > upperLimit.y)
		{
			actualPosition = curPos;
		}
	}
	
	void MaxHeight()
	{
		transform.Translate(-actualForward*(upperLimit.y - actualPosition.y)*0.9f);
	}
	
	
	void AdjustView()
	{
		
		// Buttons are picked only when not dragging and with fewer than two touches; a release
		// over a highlighted button sends DoAction.
		if(!movingView && Input.touchCount < 2)
		{
			if(Input.GetMouseButtonUp(0) && activeButton)
			{
				activeButton.SendMessage("DoAction", SendMessageOptions.DontRequireReceiver);	
			}
			else
			{
				CheckLevel();
			}
		}
		
		// Without mapActive no drag, zoom or inertia is applied, though button picking above still
		// runs.
		if(!gameControl.mapActive)
		{
			return;
		}
		if(movingView)
		{
			followPlayer = false;
		}
		if(Input.GetAxis("Mouse ScrollWheel") != 0)
		{
			ZoomIn(Input.GetAxis("Mouse ScrollWheel")*Time.deltaTime*1000);
		}
		
		if(Input.touchCount >= 2)
		{
			if(activeButton)
			{
				activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);	
			}
			activeButton = null;
			//*** Adjust zoom level
			Vector2 touchZero = Input.GetTouch(0).position;
			Vector2 touchOne = Input.GetTouch(1).position;	
			float touchDistance = Vector2.Distance(touchZero, touchOne);
				
			// A zero distance marks the first pinch frame, which only records the distance.
			if(lastTouchDistance != 0)
			{
				ZoomIn((touchDistance - lastTouchDistance)*Time.deltaTime*10.0f);
			}
			
			lastTouchDistance = touchDistance;
			deltaPos = Vector3.zero;
			lastPos = Vector3.zero;
			movingView = true;
		
		}
		else if(activeButton == null)
		{
			lastTouchDistance = 0;
			if(Input.GetMouseButton(0))
			{
				// A zero lastPos marks the first drag frame, so no jump is applied from a stale
				// position.
				if(lastPos != Vector3.zero)
				{
					float realMultiplier = distanceMultiplier*actualPosition.y;		
					// The step scales with height and screen density; the screen y delta later
					// moves the camera along world z.
					deltaPos = (lastPos - Input.mousePosition)*realMultiplier*resolutionMultiplier;
				}
				lastPos = Input.mousePosition;
				movingView = true;
				CheckMapPlayer();
			}
			else
			{
				movingView = false;
				lastPos = Vector3.zero;		
			}
		}
		else
		{
			lastPos = Vector3.zero;		
		}
		actualPosition += new Vector3(deltaPos.x, 0, deltaPos.y);
		// Drag velocity decays 10% per frame, giving inertia after release.
		deltaPos *= 0.9f;
		// Limits apply only after dragging stops, so the view can overscroll and spring back.
		if(!movingView)
		{
			AdjustLimit();
		}
		
	}
		
	void CheckMapPlayer()
	{
		if(Input.touchCount == 1)
		{
			// Checked on the touch's first frame, so a double tap walks the player once.
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				//if it's a double tap
				if(Input.GetTouch(0).tapCount == 2)
				{
					Ray ray =  Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, 500, layerMaskGround))
					{
						mapPlayer.WalkToPoint(hit.point);
					}
				}
			}
		}
	}
	
	void CheckLevel()
	{
		if(!Input.GetMouseButton(0))
		{
			if(activeButton)
			{
				activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);	
			}
			activeButton = null;
			return;
		}
		Ray ray =  Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 500, layerMaskUI))
		{
			// Holding on the same button sends nothing more; moving to another button returns the
			// previous one to Normal first.
			if(activeButton == hit.transform)
			{
				return;
			}
			if(activeButton)
			{
				activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);	
			}
			activeButton = hit.transform;
			activeButton.SendMessage("Hilite",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if(activeButton)
			{
				activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);
			}
			activeButton = null;
		}
	}
}
