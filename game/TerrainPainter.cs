/*
 * Raises or lowers terrain heights in a circular brush under the cursor and reapplies textures
 * after each stroke. Start caches the heightmap, then LoadHeights resets every cell to the
 * baseline 0.0661 and applies any per-cell values saved in PlayerPrefs. Each stroke edits the
 * cached array and writes it whole back to TerrainData. The SwitchTo methods set the direction and
 * the lowest height a lowering stroke may reach.
 */
using UnityEngine;

public class TerrainPainter : MonoBehaviour {

	/// <summary>
	/// Adds up deltaTime so that painting runs at most once per rayTimeInterval; at 0.1 that is ten
	/// strokes a second.
	/// </summary>
	float rayTimer = 0;
	Vector3 rayHitPoint;
	Vector3 heightmapPos;

	public bool EditTerrainEnabled = false;
	public int TerrainID = 1;
	public Terrain terrain;
	public int circleRadius = 12;
	public float paintWeight = 0.001f;
	public float rayTimeInterval = 0.1f;
	public float TerrainMinHeight = 0.0661f;
	public TerrainToolkit myTerrainToolkit;

	TerrainData terrainData;

	Vector3 terrainSize;
	int heightmapWidth, heightmapHeight;
	/// <summary>
	/// Cached heights indexed [row, column], edited in place and then pushed back whole.
	/// </summary>
	float[,] heightmapData;

	// Use this for initialization
	void Start () {
		GetTerrainData();
		LoadHeights ();
	}

	// Update is called once per frame
	void Update () {
		if (EditTerrainEnabled) {
			RaycastToTerrain ();

			rayTimer += Time.deltaTime;
			if (rayTimer < rayTimeInterval) {
				return;
			}
			rayTimer = 0;

			GetHeightmapPosition ();


			// The empty branch makes a right-button drag or a two-finger touch skip painting.
			if (Input.GetMouseButton (1) || Input.touchCount >= 2) {
			} else {
				// A zero hit point means the ray struck nothing tagged Ground, since
				// RaycastToTerrain clears it every frame.
				if (Input.GetMouseButton (0) && (rayHitPoint != Vector3.zero) && (CheckMousePosition ())) {
					PaintCircle (heightmapPos);
					AutoPaintTexture ();
				}
			}
		}
	}

	bool CheckMousePosition(){
		Vector3 pos = Input.mousePosition;
		Rect CameraRect = GUIHelper.screenRect (0.1f, 0f, 0.9f, 0.85f);

		if (Screen.width - pos.x < Screen.width - CameraRect.width) {
			return false;
		}
		if (pos.x < CameraRect.xMin) {
			return false;
		}
		return true;
	}

	void GetTerrainData()
	{
		if(!terrain)
			terrain = Terrain.activeTerrain;
		
		terrainData = terrain.terrainData;
		terrainSize = terrain.terrainData.size;
		heightmapWidth = terrain.terrainData.heightmapWidth;
		heightmapHeight = terrain.terrainData.heightmapHeight;
		Debug.Log ("Heightmap Width: " + heightmapWidth + " Heightmap Height" + heightmapHeight);
		heightmapData = terrainData.GetHeights(0, 0, heightmapWidth, heightmapHeight);
	}



	void AutoPaintTexture(){
		TerrainToolkit.TextureProgressDelegate TTK_delegate = new TerrainToolkit.TextureProgressDelegate(myTerrainToolkit.dummyTextureProgress);
		myTerrainToolkit.textureTerrain (TTK_delegate);
	}

	void RaycastToTerrain()
	{
		rayHitPoint = Vector3.zero;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		if ( Physics.Raycast( ray, out hit, Mathf.Infinity ) ) {
			if (hit.transform.gameObject.tag == "Ground") {
				rayHitPoint = hit.point;
			}
		}
	}

	void GetHeightmapPosition()
	{
		Vector3 pos = terrain.transform.position;
		// The hit's share of the terrain size is scaled to the heightmap's last index; a hit at x 250
		// on a 500-wide terrain at the origin with heightmapWidth 513 gives 256.
		heightmapPos.x = (rayHitPoint.x - pos.x) / terrain.terrainData.size.x * (heightmapWidth - 1);
		heightmapPos.z = (rayHitPoint.z - pos.z) / terrain.terrainData.size.z * (heightmapHeight - 1);
	}

	public void SwitchToUp(){
		paintWeight = 0.001f;
		TerrainMinHeight = 0.0661f;
	}

	public void SwitchToDown(){
		paintWeight = -0.001f;
		TerrainMinHeight = 0.0661f;
	}

	public void SwitchToDownMore(){
		paintWeight = -0.001f;
		TerrainMinHeight = 0.000f;
	}

	public void PaintCircle(Vector3 point)
	{
		for(int yy = -circleRadius; yy <= circleRadius; yy++)
		{
			for(int xx = -circleRadius; xx <= circleRadius; xx++)
			{
				if(new Vector2(xx, yy).magnitude <= circleRadius)
				{

					int realX = (int)(point.x + xx);
					int realY = (int)(point.z + yy);

					//check bounds
					if(realX >= 0 && realX < heightmapWidth && realY >= 0 && realY < heightmapHeight)
					{
						float height = heightmapData[realY, realX];
						height += paintWeight;
						// Raising always applies; lowering stops at the floor, so a cell at 0.0665
						// with weight -0.001 would drop to 0.0655, below 0.0661, and stays
						// unchanged.
						if (height >= TerrainMinHeight || (paintWeight>0)) {
							heightmapData [realY, realX] = height;
						}
					}
				}
			}
		}
		terrainData.SetHeights(0, 0, heightmapData); 
	}

	public void ResetHeights()
	{
		for(int yy = 0 ; yy < heightmapHeight ; yy++)
		{
			for(int xx =  0 ; xx < heightmapWidth ; xx++)
			{
				heightmapData[yy,xx] = 0.0661f;
			}
		}

		if (!terrainData) {
			Debug.Log ("Missing Terrain Data");
			terrainData = terrain.terrainData;
		}

		terrainData.SetHeights(0, 0, heightmapData); 
		AutoPaintTexture ();
	}

	public void SaveHeights(){

		int iteratorFound=0;
		for (int yy = 0; yy < heightmapHeight; yy++) {
			for (int xx = 0; xx < heightmapWidth; xx++) {
				
				// Every cell key is deleted first so that cells back at the baseline leave no
				// stale value; only cells that differ are stored, for example TER1-10-20 for
				// TerrainID 1, row 10, column 20.
				PlayerPrefs.DeleteKey("TER" + TerrainID + "-" + yy + "-" + xx);
									
				if (heightmapData [yy, xx] != 0.0661f) {
					iteratorFound++;
					PlayerPrefs.SetFloat ("TER" + TerrainID + "-" + yy + "-" + xx, heightmapData [yy, xx]);
				}
			}
		}

		Debug.Log ("Heightmap to save:"+iteratorFound);
	}

	public void LoadHeights(){

		// Resetting first leaves cells that have no saved key at the baseline.
		ResetHeights ();
		for (int yy = 0; yy < heightmapHeight; yy++) {
			for (int xx = 0; xx < heightmapWidth; xx++) {
				if (PlayerPrefs.HasKey ("TER" + TerrainID + "-" + yy + "-" + xx)
				    && PlayerPrefs.GetFloat ("TER" + TerrainID + "-" + yy + "-" + xx) != 0.0661f) {
						heightmapData [yy, xx] = PlayerPrefs.GetFloat ("TER" + TerrainID + "-" + yy + "-" + xx);
			    	}

			}
		}

		terrainData.SetHeights(0, 0, heightmapData); 
		AutoPaintTexture ();
	}
}
