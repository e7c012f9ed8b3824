/*
 * Spawns rows from a fixed pool of 30 instances, 20 trees, 5 rocks and 5 logs, all created
 * inactive in Start. Every 0.5 seconds, unless the state is gameOver, it lays a row around the
 * player's target x. AddTree chooses a type and activates the first free instance whose name
 * contains it.
 */
using UnityEngine;


public class ObstacleSpawnerOLD : MonoBehaviour 
{
	public Transform treePrefab;
	public Transform rockPrefab;
	public Transform logPrefab;

	private Transform tempTree;
	
	GameObject[] treePool = new GameObject [30];
	
	int lineCount;
	bool showLog;

	PlayerControl playerControl;
	GameControl gameControl;
	float playerX;
	
	void Start () 
	{

		gameControl = FindObjectOfType( typeof(GameControl) ) as GameControl;

		playerControl = FindObjectOfType( typeof(PlayerControl) ) as PlayerControl;

		for (int i=0; i<treePool.Length; i++)
		{
			if (i<20)
			{
				tempTree  =  ( Instantiate(treePrefab, new Vector3( 0,0,0 ), Quaternion.identity) as Transform );		
			}
			else if (i<25)
			{
				tempTree  =  ( Instantiate(rockPrefab, new Vector3( 0,0,0 ), Quaternion.identity) as Transform );		 		
			}
			else
			{
				tempTree  =  ( Instantiate(logPrefab, new Vector3( 0,0,0 ), Quaternion.identity) as Transform );		 		
			}

			treePool[i] = tempTree.gameObject;
			treePool[i].SetActive(false);
		}

		InvokeRepeating("NewLine", 0.1f, 0.5f);

		
	}

	public void RestartGame()
	{
		for (int i=0; i<treePool.Length; i++)
		{
			if (treePool[i].activeSelf ) treePool[i].SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void NewLine()
	{
		if (gameControl.state == "gameOver") { return; }

		lineCount ++;
		// showLog flips on every row, so logs can only appear on alternate rows.
		showLog = !showLog;

		if (playerControl) { playerX = playerControl.targetX; }
		
		float i;

		// 6 minus difficulty is held to 2..5; for example, difficulty 4 gives 2, making steps of
		// 20 to 70 units.
		int startAt = Mathf.Clamp( 6-gameControl.difficulty, 2,5 );
		if (Random.Range(0,10) > gameControl.difficulty)
		{

			i = playerX + 10 * Random.Range(-10,-6);
			while ( i<playerX+100)
			{
				AddTree ( i );

				i+= 10 * Random.Range(startAt,startAt+6);
			}

		}
		else 
		{
			AddTree ( playerX );


			i = playerX + 10 * Random.Range(startAt,startAt+3);
			while (i<playerX+100)
			{
				AddTree ( i );



				i+= 10 * Random.Range(startAt,startAt+6);
			}

			i = playerX - 10 * Random.Range(startAt,startAt+3);
			while (i>playerX-100)
			{
				AddTree ( i );


				i-= 10 * Random.Range(startAt,startAt+6);
			}
		}

	}	

	void AddTree( float xOffset)
	{
		string treeType = "Tree";
		// A Rock gets a 10% roll once difficulty exceeds 7; the later log roll overrides it, with
		// chance difficulty/20 on log rows above difficulty 3, so difficulty 10 gives 50%.
		if (Random.Range(0,10)<1 && gameControl.difficulty>7) { treeType = "Rock"; }

		if (Random.Range(0,20) < gameControl.difficulty && showLog && gameControl.difficulty>3) { treeType = "Log"; }

		for (int i=0; i<treePool.Length; i++)
		{
			// Names match by substring, so instance names with Unity's (Clone) suffix still match;
			// if every instance of the type is active, the slot is skipped.
			if (treePool[i].activeSelf == false && treePool[i].name.IndexOf ( treeType ) != -1)
			{
				treePool[i].SetActive(true);
				treePool[i].SendMessage("StartRemoveTimer", SendMessageOptions.DontRequireReceiver);
				tempTree = treePool[i].transform;
				tempTree.parent = null;

				tempTree.up = (new Vector3(0,0.5f,1)).normalized;
				tempTree.position = transform.position;
				tempTree.Translate(tempTree.up*99);
				tempTree.position += new Vector3(xOffset,0,0);
				tempTree.parent = transform;

				break;
			}
		}

	}

}
