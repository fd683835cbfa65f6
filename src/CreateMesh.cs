/*
 * Builds a ground strip procedurally just ahead of the camera. Update finds the z coordinate of
 * the camera's right viewport edge, using the camera's x position as the viewport depth, and calls
 * AddTile until the strip's end passes that edge by camHorizontalTolerance. Each tile is a
 * six-vertex mesh whose top starts at the height where the previous tile ended, so neighbouring
 * tiles join without a step. lastHorizontalPoint and lastTileEndHeight carry that join from one
 * AddTile call to the next, and Start must set the camera fields before Update runs.
 */
using UnityEngine;

public class CreateMesh : MonoBehaviour {
	
	public GameObject flagPrefab;
	public GameObject rockPrefab;
	
	public GameObject tilePrefab;
	
	public Vector2 tileWidthRange;
	public Vector2 tileDepthRange;
	
	public Vector2 yTopRange;
	public float yBottom;
	
	float lastTileEndHeight;
	
	float lastHorizontalPoint;
	
	int numTiles;
	
	//Don't let there be a gap at the edge of the camera
	public float camHorizontalTolerance;
	
	Vector3 camRightEdge;
	Camera cam;
	Transform camT;
	
	// Use this for initialization
	void Start () {
		cam = Camera.main;
		camT = cam.transform;
		// Tiling starts at the left viewport edge minus the tolerance, so the first tiles already
		// cover the left side of the view.
		lastHorizontalPoint =
			cam.ViewportToWorldPoint(new Vector3(0f,0f,camT.position.x)).z - camHorizontalTolerance;
		lastTileEndHeight = Random.Range(yTopRange.x,yTopRange.y);
	}
	
	void AddTile() {
		float width = Random.Range(tileWidthRange.x,tileWidthRange.y);
		Vector3 pos = new Vector3(camT.position.x - tileDepthRange.x,yBottom,lastHorizontalPoint);
		
		GameObject go = Instantiate(tilePrefab,pos,Quaternion.identity) as GameObject;
		
		float yTopEnd = Random.Range(yTopRange.x,yTopRange.y);
		float yTopStart = lastTileEndHeight;
		
		// Vertices 0 to 2 sit at local z 0 with the top at yTopStart, and vertices 3 to 5 sit at z
		// = width with the top at yTopEnd; x runs back by the depth range difference.
		Vector3[] myVerts = new Vector3[6] 
		{
			new Vector3(-(tileDepthRange.y - tileDepthRange.x),yTopStart,0f),//1
			new Vector3(0f,yTopStart,0f),//2
			new Vector3(0f,yBottom,0f),//3
			
			new Vector3(-(tileDepthRange.y - tileDepthRange.x),yTopEnd,width),
			new Vector3(0f,yTopEnd,width),
			new Vector3(0f,yBottom,width)
		};

		Vector2[] UVs = new Vector2[myVerts.Length];

		// The first two triangles span the top surface (0,1,3,4), and the last two span the
		// vertical face from the top down to yBottom (1,2,4,5).
		int[] tris = new int[12]
		{
			//front
			0, 3, 1,
			1, 3, 4,
			//side
			1, 4, 2,
			2, 4, 5
		};
		
		int i = 0;
		Vector3 v = Vector3.zero;
		while (i < myVerts.Length) {
			v = myVerts[i];
			// UVs come from local z and y divided by 100; a vertex at z 250 and y 30 gets (2.5,
			// 0.3).
			UVs[i] = new Vector2(v.z / 100, v.y / 100);
			i++;
		}

		Mesh m = new Mesh();
		m.vertices = myVerts;
		m.triangles = tris;

		m.uv = UVs;
		m.RecalculateNormals();
		
		MeshFilter mf = go.GetComponent<MeshFilter>();
		mf.mesh = m;
		
		MeshCollider mc = go.GetComponent<MeshCollider>();
		mc.sharedMesh = m;
		
		lastHorizontalPoint = pos.z + width;
		lastTileEndHeight = yTopEnd;
		
		numTiles++;
		
		// The integer Random.Range excludes 35, so the divisor is 15 to 34; at numTiles 30 a rock
		// spawns only if 15 or 30 is drawn.
		if(numTiles % Random.Range(15,35) == 0) {
			Vector3 rockPos = Vector3.zero;
			rockPos.x = pos.x - (tileDepthRange.y - tileDepthRange.x) + 4.9f;
			rockPos.y = (yTopStart + yTopEnd) / 2 + yBottom;
			rockPos.z = pos.z + width / 2;
			SpawnRock(rockPos);
		}
	}
	
	void Update() {
		camRightEdge = cam.ViewportToWorldPoint(new Vector3(1f,0f,camT.position.x));
		// One frame can add several tiles when the camera moves far.
		while(lastHorizontalPoint - camHorizontalTolerance < camRightEdge.z) {
				AddTile();
		}
	}
	
	void SpawnRock(Vector3 pos) {
		print("Rock spawned " + Time.time.ToString());
		Instantiate(rockPrefab,pos,rockPrefab.transform.rotation);
	}
}
