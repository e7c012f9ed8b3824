/*
 * Draws a ribbon behind this object from up to 30 recorded poses. Each unpaused frame it rebuilds
 * a quad strip from them into a mesh on an unparented "Trail" object. insertPoint moves older
 * points by the world scroll along -z and puts the current pose at the front. While paused, the
 * newest point copies the one before it; StartTrail clears the trail. The width narrows as
 * PlayerControl's turnVelocity grows.
 */
using UnityEngine;

public class TrailTimeBased : MonoBehaviour {
	public Transform leftSide;
	public Transform rightSide;
	public float width = 2f;
	public Material material;
	
	/// <summary>
	/// Index 0 holds the newest pose; insertPoint writes points[pointCnt], so pointCnt must be
	/// below 30 before each insert.
	/// </summary>
	private Point[] points = new Point[30];
	private Material instanceMaterial;
	private GameObject trailObj;
	private Mesh mesh;
	private int pointCnt;
	private bool paused;
	private GameControl gameControl;
	private PlayerControl playerControl;
	
	void Start () {
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		if( !gameControl ) {
			Destroy(gameObject);
			return;
		}
		
		playerControl = FindObjectOfType(typeof(PlayerControl)) as PlayerControl;
		trailObj = new GameObject("Trail");
		trailObj.transform.parent = null;
		trailObj.transform.position = Vector3.zero;
		trailObj.transform.rotation = Quaternion.identity;
		trailObj.transform.localScale = Vector3.one;
		MeshFilter meshFilter = trailObj.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = meshFilter.mesh;
		trailObj.AddComponent(typeof(MeshRenderer));
		
		instanceMaterial = new Material(material);
		trailObj.renderer.material = instanceMaterial;
		trailObj.renderer.castShadows = false;
	}
	
	void StopTrail() {
		paused = true;
	}
	void StartTrail() {
		if( !paused ) return;
		pointCnt = 0;
		points = new Point[30];
		paused = false;
	}

	void Update () {
		if( gameControl.state == "pause" ) return;
		
		// 1st point
		if( pointCnt == 0 ) {
			points[pointCnt++] = new Point(transform);
			points[pointCnt++] = new Point(transform);
		}
		if( pointCnt == 1 ) insertPoint();
		
		// Clamping to 29 lets the next insert overwrite the oldest pose, so a full trail holds 30
		// points.
		if( pointCnt >= points.Length ) pointCnt = points.Length-1;		// don't go over limit
		
		insertPoint();
		
		if( pointCnt < 2 ) {
			trailObj.renderer.enabled = false;
			return;
		}
		trailObj.renderer.enabled = true;
		
		// 2 points on each side create a square
		Vector3[] vertices = new Vector3[pointCnt*2];
		Vector3[] normals = new Vector3[pointCnt*2];
		Vector2[] uvs = new Vector2[pointCnt*2];
		// Two triangles fill each gap between neighbouring points; with pointCnt 3 that is 6
		// vertices and 12 indices.
		int[] indices = new int[(pointCnt-1)*6];
		Color[] colors = new Color[pointCnt*2];
		
		float uvIndex = 1.0f/pointCnt;
		for(int i = 0; i < pointCnt; i++ ) {
			Point p = points[i];
			
			colors[i*2] = Color.white;
			colors[i*2+1] = Color.white;
			
			// Ranges from 1.4 when not turning down to the 0.5 floor once turnVelocity's size
			// reaches 54.
			width = Mathf.Clamp( 1.4f - Mathf.Abs(playerControl.turnVelocity)/60f, 0.5f, 1.4f);
			
			// build square
			trailObj.transform.position = p.position;
			// The Trail object is placed at each pose only so that TransformPoint gives that
			// pose's left and right edges.
			trailObj.transform.rotation = p.rotation;
			
			vertices[i*2] = trailObj.transform.TransformPoint(-width*0.5f,0,0);
			vertices[i*2+1] = trailObj.transform.TransformPoint(width*0.5f,0,0);
			
			normals[i*2] = new Vector3(0,1,0);
			normals[i*2+1] = new Vector3(0,1,0);
			
			float uvIndex2 = i*uvIndex;
			uvs[i*2] = new Vector2(uvIndex2,0f);
			uvs[i*2+1] = new Vector2(uvIndex2,1f);
			
			if( i > 0 ) {
				int triangleStart = (i-1)*6;
				int index = i*2;
				
				indices[triangleStart + 0] = index-2;
				indices[triangleStart + 1] = index-1;
				indices[triangleStart + 2] = index;
				
				indices[triangleStart + 3] = index+1;
				indices[triangleStart + 4] = index;
				indices[triangleStart + 5] = index-1;
			}
		}
		
		// insertPoint relies on this reset: at the origin, unrotated and unscaled, TransformPoint
		// returns its argument as a plain offset.
		trailObj.transform.position = Vector3.zero;
		trailObj.transform.rotation = Quaternion.identity;
		
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = indices;
		TangentSolver.calculateMeshTangents(mesh);
	}
	
	private class Point {
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		
		public Point(Transform trans) {
			position = trans.position;
			rotation = trans.rotation;
		}
		public void update(Transform trans) {
			position = trans.position;
			rotation = trans.rotation;
		}
	}
	
	private void insertPoint() {
		for(int i = pointCnt; i>0; i-- ) {
			points[i] = points[i-1];
			// match direction of last segment
			points[i].position += trailObj.transform.TransformPoint(0,0,-gameControl.gameSpeed*Time.deltaTime);
		}
		points[0] = new Point(transform);
		
		// while paused - 0'th point melts in from current positiion to none
		if( paused ) {
			points[0].position = points[1].position;
		}
		pointCnt ++;
	}
}
