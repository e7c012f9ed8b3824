/*
 * Builds a per-level pool of obstacle instances from Resources and, every half second while the
 * game is playing, places a row of free pooled obstacles ahead of the player. Start parses the
 * level's obstacle list through CreateObstacle, which records each instance with its delay and
 * starts AddObstacleToPool; only pooled objects can be placed. NewLine picks a tutorial, easy or
 * normal row pattern, and each pattern calls ShowFromPool with x offsets; ShowFromPool then passes
 * a chosen object to ActivateTransform. RestartGame empties the pool and refills it from the
 * recorded instances and delays. CheckSpecial stops the level's special obstacle once one is
 * smashed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ObstacleSpawner : MonoBehaviour
{
	public List<Transform> preloadObjects;

	private int lineCount;

	public List<GameObject> pool;
	public List<int> obstacleTiming;
	public List<Transform> obstacles;

	public Transform tempTransform;

	private PlayerControl playerControl;
	private GameControl gameControl;
	private float playerX;
	public List<string> obstacleList;
	private TextAsset tempAsset;

	private string specialName;
	private int specialPercentage;
	private bool specialActive;

	private float xLimit;

	void Awake()
	{
		gameControl  = FindObjectOfType( typeof(GameControl) ) as GameControl;
		// Everything below reads the level data from gameControl, so without a GameControl the
		// spawner destroys its own GameObject and stops.
		if (!gameControl) { Destroy (gameObject); return; }

		string wall = gameControl.levels[gameControl.level].wall;
		if (wall != string.Empty )
		{
			Transform wallPrefab = Resources.Load( gameControl.gameName+"/Obstacles/"+wall, typeof(Transform)) as Transform;
			if (wallPrefab)
			{
				tempTransform  =  ( Instantiate(wallPrefab, new Vector3( 0,0,0 ), Quaternion.identity) as Transform );
				tempTransform.position = transform.position;
				tempTransform.parent = transform;

				// xLimit is set only when the wall prefab loads; if it stays 0, ShowFromPool skips
				// its x bound check.
				xLimit = gameControl.levels[gameControl.level].xLimit;
			}
			else
			{
				print ("HEY!! The wall prefab '"+wall+"' is missing!");
			}
		}

		foreach (Transform preloadTransform in preloadObjects)
		{ 
			// Preload copies are created at y 1000 and are not tracked; tempTransform is simply
			// overwritten on each pass.
			tempTransform = ( Instantiate(preloadTransform, new Vector3( 0,1000,0 ), Quaternion.identity) as Transform );
		}
	}

	void Start()
	{
		playerControl = FindObjectOfType( typeof(PlayerControl) ) as PlayerControl;

		specialActive = false;

		// Each comma-separated entry is a bare name, name:quantity:delay, or a four-part entry.
		// For example, Rock:3:10 creates three Rock instances that are pooled 10 seconds after
		// play begins, and a bare name gives five with no delay. int.Parse throws on a non-numeric
		// field.
		string[] obstacleArray = gameControl.levels[gameControl.level].obstacles.Split(","[0]);
		foreach (string ob in obstacleArray)
		{
			string myPrefabName = ob;
			int myQuantity = 5;
			int myHowSoon = 0;

			string[] ob2 = ob.Split(":"[0]);
			if (ob2.Length == 3)
			{
				myPrefabName = ob2[0];
				myQuantity = int.Parse( ob2[1] );
				myHowSoon = int.Parse( ob2[2] );
			}
			else if (ob2.Length == 4)
			{
				// A four-part entry marks the single special obstacle: field 1 is its per-slot
				// chance in percent, field 2 is its delay, and field 3 is not read. A later
				// four-part entry replaces the name.
				specialName = ob2[0]; 
				specialPercentage = int.Parse(ob2[1]);
				specialActive = true;

				myPrefabName = ob2[0];
				myQuantity = 1;
				myHowSoon = int.Parse( ob2[2] );
			}

			for (int i=0; i<myQuantity; i++)
			{
				CreateObstacle(myPrefabName, myHowSoon);
			}
		}

		// One TokenSmash instance is created when the level's token chance is positive; its
		// 5-second delay keeps it out of the pool during the tutorial.
		if (gameControl.levels[gameControl.level].tokenChance>0)
		{
			CreateObstacle("TokenSmash", 5);
		}

			InvokeRepeating("NewLine", 0.1f, 0.5f);
	}

	void CreateObstacle( string myPrefabName, int addAfterSecs)
	{
		// The prefab path is gameName/Obstacles/name; a missing prefab is printed and skipped, so
		// it never enters the obstacle lists.
		Transform myTransform = Resources.Load( gameControl.gameName+"/Obstacles/"+myPrefabName, typeof(Transform)) as Transform;

		if (myTransform)
		{
			// The new instance stays active at y -10000 until AddObstacleToPool deactivates it.
			tempTransform  =  ( Instantiate(myTransform, new Vector3( 0,-10000,0 ), Quaternion.identity) as Transform );
		}
		else
		{
			print ("HEY!! The obstacle prefab '"+myPrefabName+"' is missing!");
			return;
		}

		// During the tutorial only zero-delay obstacles are pooled; delayed ones are still
		// recorded below, and RestartGame applies the same rule.
		if (  (gameControl.tutorial>=0 && addAfterSecs==0) || gameControl.tutorial<0) { StartCoroutine ( AddObstacleToPool( tempTransform, addAfterSecs) ); }

		tempTransform.name = myPrefabName;
		// obstacles and obstacleTiming are parallel lists, with index i in each describing the
		// same instance; RestartGame relies on this.
		obstacles.Add( tempTransform );
		obstacleTiming.Add( addAfterSecs );
	}

	IEnumerator AddObstacleToPool( Transform addT, int addAfterSecs )
	{
		// The delay counts from when play starts, not from creation, so a 10-second obstacle
		// created beforehand appears 10 seconds into play.
		while (gameControl.state != "playing")
		{
			yield return null;
		}

		float done = Time.time + addAfterSecs;
		while (Time.time < done)
		{
			yield return null;
		}

		pool.Add ( addT.gameObject );
		// Pool members are deactivated, and ShowFromPool treats an inactive member as free.
		addT.gameObject.SetActive(false);
	}

	public void CheckSpecial( string smashedTransformName )
	{
			// After a smash with the special's name, specialActive stays false until RestartGame,
			// so ShowFromPool refuses the special.
			if ( specialName == smashedTransformName)
			{
				specialActive=false; 
			}

	}

	public void RestartGame()
	{
		// Delays still pending from the last run would pool their obstacles a second time.
		StopAllCoroutines();
		// Placed obstacles are sent Hide, which detaches and deactivates them, before the pool is
		// rebuilt.
		for (int i=0; i<pool.Count; i++)
		{
			if (pool[i].activeSelf ) pool[i].SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
		}

		pool.Clear();

		for (int i=0; i<obstacles.Count; i++)
		{
			Transform myT = obstacles[i];
			int myAddSecondsTime = obstacleTiming[i];

			if (  (gameControl.tutorial>=0 && myAddSecondsTime==0) || gameControl.tutorial<0) { StartCoroutine ( AddObstacleToPool( myT, myAddSecondsTime) ); }
		}

		if (specialName!=string.Empty)
		{
			specialActive=true; 
		}
	}

	void NewLineTutorial()
	{
		// Nothing is placed until GameControl reports the tutorial as ready.
		if (!gameControl.tutorialReady) { return; } 

		if (playerControl) { playerX = playerControl.transform.position.x; }
		float x;
		// Each tutorial step places a named obstacle 50 units right or left of the player, or at
		// the player, mostly as a 50/50 pick between two prefabs; nothing appears if no free
		// instance with that name is pooled.
		switch (gameControl.tutorial)
		{
			case 0: 
						x = playerX + 50;	 
						ShowFromPool ("PenguinIceSmash", x );
						break;
			case 1: 
						x = playerX + 50;	
						if (Random.Range(0,100)<50) { ShowFromPool ("PenguinIceSmash", x ); }
						else { ShowFromPool ("GroundSnowDoubleLow", x ); }
						break;
			case 2: 
						x = playerX - 50;	
						if (Random.Range(0,100)<50) { ShowFromPool ("PenguinIceSmash", x ); }
						else { ShowFromPool ("GroundSnowDoubleLow", x  ); }
						break;
			case 30: 
						x = playerX + 50;	
						if (Random.Range(0,100)<50) { ShowFromPool ("PenguinIceSmash", x ); }
						else { ShowFromPool ("GroundSnowDoubleLow", x ); }
						break;
			case 40: 
						x = playerX - 50;	
						if (Random.Range(0,100)<50) { ShowFromPool ("PenguinIceSmash", x ); }
						else { ShowFromPool ("GroundSnowDoubleLow", x  ); }
						break;
			case 3: 
						x = playerX;	
						if (Random.Range(0,100)<50) { ShowFromPool ("PenguinIceBalloonSmash", x ); }
						else { ShowFromPool ("GroundSnowDoubleLow", x ); }
						break;

			// Random.Range(-1,1) returns -1 or 0, so this row puts one obstacle 25 units left of
			// the player or at the player's x.
			default: x = playerX + 25 * Random.Range(-1,1);
					ShowFromPool ( x );
				break;
		}
	}

	void NewLine()
	{
		if (gameControl.state != "playing") { return; }

		// A tutorial value of 0 or more routes to the tutorial rows; ShowFromPool and
		// ActivateTransform treat -1 as normal play.
		if (gameControl.tutorial>=0)
		{
			NewLineTutorial();
		}
		else if (gameControl.levels[gameControl.level].spacing=="easy")
		{
			NewLineEasy();
		}
		else
		{
			NewLineNormal();
		}
	}

		void NewLineEasy()
		{
			lineCount ++;
			if (playerControl) { playerX = playerControl.transform.position.x; }

			float x;
			// The row starts at the player's x or 25 units left of it, then steps 25 or 50 units
			// while below playerX+50; for example, -25, 0 and 25 relative to the player, with each
			// slot filled 75% of the time.
			for (x = playerX - 25*Random.Range(0,2); x<playerX+50; x+=25*Random.Range (1,3))
			{
				if (Random.Range(0,100)<75) 
				{
					ShowFromPool( x );
				}
			}
		}

		void NewLineNormal()
		{
			lineCount ++;
			if (playerControl) { playerX = playerControl.transform.position.x; }

			float x;
			int startAt = Mathf.Clamp( 6-gameControl.difficulty, 2, 5 );
			// With startAt at 2, each Random.Range(startAt,startAt+2) below gives a 20 or 30 unit
			// step, and startAt+4 gives 20 to 50.
			startAt = 2;
			
			// Random.Range(0,10) gives 0 to 9, so at difficulty 3 the spread row is chosen 60% of
			// the time; at difficulty 9 or higher the centred row is always chosen.
			if (Random.Range(0,10) > gameControl.difficulty)
			{
				// The spread row begins 20 or 30 units left of the player and fills rightward in
				// 20 to 50 unit steps while below 60 units right, with no slot guaranteed at the
				// player's x.
				x = playerX - 10 * Random.Range(startAt,startAt+2);
				while ( x<playerX+60)
				{
					ShowFromPool ( x );
					x+= 10 * Random.Range(startAt,startAt+4);
				}
				
			}
			else 
			{
				// The centred row puts one obstacle at the player's x, then adds slots outward on
				// both sides in 20 or 30 unit steps while within 50 units.
				ShowFromPool ( playerX );
				
				
				x = playerX + 10 * Random.Range(startAt,startAt+2);
				while (x<playerX+50)
				{
					ShowFromPool ( x );
					x+= 10 * Random.Range(startAt,startAt+2);
				}
				
				x = playerX - 10 * Random.Range(startAt,startAt+2);
				while (x>playerX-50)
				{
					ShowFromPool ( x );
					x-= 10 * Random.Range(startAt,startAt+2);
				}
				
			}
		
		}
			/// <summary>
			/// These are the same two row patterns over a band of 100 units each way, with spacing
			/// from difficulty: 6 minus difficulty clamped to 2..5, so difficulty 1 gives steps of
			/// 50 to 100 and difficulty 5 gives 20 to 70.
			/// </summary>
			void NewLineNormalORIG()
			{
					lineCount ++;
					if (playerControl) { playerX = playerControl.transform.position.x; }


					float x;

					int startAt = Mathf.Clamp( 6-gameControl.difficulty, 2,5 );
					if (Random.Range(0,10) > gameControl.difficulty)
					{

						// The spread row here starts 70 to 100 units left of the player.
						x = playerX + 10 * Random.Range(-10,-6);
						while ( x<playerX+100)
						{
							ShowFromPool ( x );

							x+= 10 * Random.Range(startAt,startAt+6);
						}

				}
						else 
						{
								ShowFromPool ( playerX );


								x = playerX + 10 * Random.Range(startAt,startAt+3);
								while (x<playerX+100)
								{
									ShowFromPool ( x ); 



									x+= 10 * Random.Range(startAt,startAt+6);
								}

								x = playerX - 10 * Random.Range(startAt,startAt+3);
								while (x>playerX-100)
								{
									ShowFromPool ( x );


									x-= 10 * Random.Range(startAt,startAt+6);
								}

						}
			}


	void ShowFromPool( float xOffset)
	{
		if (xLimit != 0)
		{
			// The bound is tested in world x, spawner position plus offset; for example, a spawner
			// at 0 with xLimit 40 rejects an offset of 45.
			float testLimit = transform.position.x + xOffset;

			if (testLimit < -xLimit || testLimit > xLimit) { return; }
		}


		bool havSpecialThisTime = false;
		if (specialActive) 
		{
			// For example, a specialPercentage of 20 lets the special through on Range values 0 to
			// 19.
			if (Random.Range(0,100) < specialPercentage || gameControl.clock < 5) //- GIVING THEM ONE IN THE FIRST 5 SECONDS
			{ 
				havSpecialThisTime = true; 
			}
		}

		bool havTokenThisTime = false;
		// The float Range includes both ends, so a tokenChance of 100 always passes.
		if (Random.Range(0f,100f) <= gameControl.levels[gameControl.level].tokenChance)
		{
			havTokenThisTime = true; 
		}


		bool allowShow = true;

		int maxPool = pool.Count;

		// The scan starts one past a random index and wraps around, so free objects come in random
		// rotation; an empty pool makes the loop do nothing.
		int i = Random.Range (0, pool.Count);	
		for (int x=0; x<pool.Count; x++)
		{
			i++;
			if (i >= pool.Count) { i =0; }
			// Only the first free object reached is considered: if it is the special or the token
			// and this slot did not roll it, the slot stays empty.
			if (pool[i].activeSelf == false)
			{
				if (pool[i].transform.name == specialName)
				{
					if (havSpecialThisTime == false) { allowShow = false; }
				}
				else if (pool[i].transform.name == "TokenSmash")
				{
					if (havTokenThisTime == false) { allowShow = false; }
				}

				if (allowShow) 
				{ 
					// In normal play a pool of fewer than 20 fills each slot with chance pool size
					// out of 20, so 10 pooled objects give 50%.
					if (maxPool<20 && gameControl.tutorial == -1)
					{ 
						if (Random.Range (0,20) < maxPool) 
						{
							ActivateTransform (pool[i], xOffset);
						} 
					}
					else
					{
						ActivateTransform (pool[i], xOffset);
					}
				}

				break;
			}	
		}
	}

	void ShowFromPool( string prefabName, float xOffset)
	{
		if (xLimit != 0)
		{
			float testLimit = transform.position.x + xOffset;
			if (testLimit < -xLimit || testLimit > xLimit) { return; }
		}


		int i = Random.Range (0, pool.Count);	
		for (int x=0; x<pool.Count; x++)
		{
			i++;
			if (i >= pool.Count) { i =0; }
			// Takes the first free instance with exactly that name, starting from a random index;
			// if none is found, nothing is placed.
			if (pool[i].activeSelf == false && pool[i].transform.name==prefabName)
			{
				ActivateTransform (pool[i], xOffset);
				break;
			}	
		}
	}

	void ActivateTransform( GameObject whichGO, float xOffset )
	{
		// Children are activated one by one too, and the StartRemoveTimer sent below then re-rolls
		// the obstacle's optional items.
		SetActiveRecursivelyLegacy (whichGO, true);

		tempTransform = whichGO.transform;
		// Detaching and zeroing the pose first gives a clean world start before the tilt and
		// offset are applied.
		tempTransform.parent = null;

		tempTransform.position = new Vector3(0,0,0);
		tempTransform.rotation = Quaternion.identity;
		
		// ResetSmash reaches every component in the hierarchy, while StartRemoveTimer reaches only
		// the root's components, which starts ObstacleControl's z check.
		whichGO.BroadcastMessage("ResetSmash", SendMessageOptions.DontRequireReceiver);
		whichGO.SendMessage("StartRemoveTimer", SendMessageOptions.DontRequireReceiver);

		// Normal play tilts the up axis to (0,0.4,1) normalised, and the tutorial uses (0,0.5,1).
		if (gameControl.tutorial == -1)
		{
			tempTransform.up = (new Vector3(0,0.4f,1)).normalized;
		}
		else
		{
			tempTransform.up = (new Vector3(0,0.5f,1)).normalized;
		}

		
		tempTransform.position = transform.position;
		// Translate reads its vector in the object's local axes, so this 99-unit move happens in
		// that rotated frame before the world x offset is added.
		tempTransform.Translate(tempTransform.up*99);
		tempTransform.position += new Vector3(xOffset,0,0);
		// Reparenting keeps the world position; the object follows the spawner until
		// ObstacleControl detaches it.
		tempTransform.parent = transform;
	}

		/// <summary>
		/// Recursion walks the whole hierarchy depth first, giving every descendant the same state.
		/// </summary>
		public static void SetActiveRecursivelyLegacy(GameObject go, bool active)
		{
		    go.SetActive(active);
		     
		    foreach (Transform child in go.transform)
		    { 
		        SetActiveRecursivelyLegacy(child.gameObject, active);
		    }
		}

}                                         //ObstacleSpawner
