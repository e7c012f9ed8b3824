/*
 * Turns an obstacle into a breakable that can only be hit once. On HitByPlayer it spawns an
 * effect, plays sounds, swaps visible child objects, reports the score to GameControl and hands
 * the motion to a HitMove component added in Awake. A string state blocks repeat hits until
 * ResetSmash restores the stored local position, rotation, visibility and collider.
 * ObstacleSpawner gets the name of the owning ObstacleControl, so it can react to particular
 * obstacles.
 */
using UnityEngine;

public class Smash : MonoBehaviour {
	
	public string smashID;
	public int score = 100;
	public float heightOffset = 4;
	public bool endLevel;
	public Transform hitPrefab;
	public bool hitPrefabAttachToGround;
	public Vector3 hitRotation = new Vector3(-720,0,0);
	public Vector3 hitTranslate = new Vector3(2,30,30);
	public GameObject[] hideWhenHit;
	public GameObject[] showWhenHit;
	public AudioClip[] hitSounds;
	public AudioClip[] hitSounds2;
	
	string state = "ready";
	float hitRotMag;
	Vector3 origPos;
	Quaternion origRot;
	GameControl gameControl;
	ObstacleSpawner obstacleSpawner;
	HitMove hitMove;
	
	GameObject groundGO;
	
	string specialName;
	
	void Awake() {
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if( !gameControl ) {
			Destroy(gameObject);
		}
		groundGO = GameObject.Find("Ground");
		
		obstacleSpawner = FindObjectOfType(typeof(ObstacleSpawner)) as ObstacleSpawner;
		origPos = transform.localPosition;
		origRot = transform.rotation;
		
		// Splits the rotation into a unit axis and a length, and HitMove is given both. The
		// default (-720,0,0) becomes magnitude 720 and direction (-1,0,0).
		hitRotMag = hitRotation.magnitude;
		hitRotation = hitRotation.normalized;
		
		hitMove = gameObject.AddComponent("HitMove") as HitMove;
		hitMove.hitRotation = hitRotation;
		hitMove.hitTranslate = hitTranslate;
		hitMove.hitRotMag = hitRotMag;
		hitMove.heightOffset = heightOffset;
		hitMove.enabled = false;
	}
	
	void Start() {
		ObstacleControl oc = transform.GetComponent("ObstacleControl") as ObstacleControl;
		// Looks on this object first, then on the hierarchy root, so a Smash nested inside an
		// obstacle reports the obstacle's name.
		if( oc == null ) oc = transform.root.GetComponent("ObstacleControl") as ObstacleControl;
		if( oc )
			specialName = oc.transform.name;
		else
			specialName = transform.name;
	}
	
	void HitByPlayer( Vector3 hit ) {	
		// Ignores further hits while the object is in the hit state; only ResetSmash sets it back
		// to ready.
		if( state != "ready" ) return;
		state = "hit";
		
		if( hitPrefab ) {
			Transform spawn = Instantiate( hitPrefab, transform.position+transform.up*heightOffset, Quaternion.identity ) as Transform;
			if( hitPrefabAttachToGround && groundGO ) {
				spawn.parent = groundGO.transform;
			}
		}
		
		if( hitSounds.Length > 0 ) gameControl.PlaySound( hitSounds[Random.Range(0,hitSounds.Length)] );
		if( hitSounds2.Length > 0 ) gameControl.PlaySound( hitSounds2[Random.Range(0,hitSounds2.Length)] );
		
		foreach( GameObject go in hideWhenHit )
			go.SetActive(false);
		foreach( GameObject go in showWhenHit )
			go.SetActive(true);
		
		gameControl.CollectItem( smashID, 1, score );
		
		hitMove.enabled = true;
		
		// Turning the collider off stops any more collisions with this object until ResetSmash
		// turns it back on.
		if( collider )
			collider.enabled = false;
		
		if( obstacleSpawner ) {
			obstacleSpawner.CheckSpecial( specialName );
		}
		
		if( endLevel ) {
			gameControl.HitTree();
		}
	}
	
	
	void ResetSmash() {
		// Clears any pending invoke, so a scheduled reset cannot run again after a direct call.
		CancelInvoke("ResetSmash");
		
		foreach( GameObject go in hideWhenHit )
			go.SetActive(true);
		foreach( GameObject go in showWhenHit )
			go.SetActive(false);
		
		state = "ready";
		transform.localPosition = origPos;
		transform.rotation = origRot;
		
		hitMove.enabled = false;
		
		if( collider )
			collider.enabled = true;
	}
}
