/*
 * Builds the world-map zone selection screen for the player's current adventure map. Start looks
 * up the map's Stage, then creates one Zone object per area and the connecting line sprites
 * between area layers, and finally shows a tutorial prefab the first time. Every placement goes
 * through calculatePos, which turns an area's index into a position from the phpArea names of the
 * areas before it. createTerrain also sets the Slider's scroll bounds from the first and last
 * layer's positions. The stage field must be set before either builder runs, because both read
 * stage.areas.
 */
using UnityEngine;

[System.Serializable]
public partial class CreateZoneSelection : MonoBehaviour {
	
	//Map Index
	public int mapIndex;
	
	//Stage Struct
	public Stage stage;
	
	//Terrain Params
	public GameObject terrainObj;
	/// <summary>
	/// Position of area 0 and the origin that calculatePos starts from for every area; the d_
	/// fields are the steps it adds between layers and the side offsets of A and C branches.
	/// </summary>
	public Vector2 startPoint = new Vector2(-22f, -15f);
	//缩放地图的移动效果
	public Vector2 startPointShadow = new Vector2(-21.5f, -16.9f);
	/// <summary>
	/// Added only to the Zone objects; the slider bounds and connect lines use the raw calculatePos
	/// result.
	/// </summary>
	public Vector2 terrainOffset = new Vector2(0f, 1.2f);	
	public Vector2 d_1_3 = new Vector2(28.9f, 13.7f);
	public Vector2 d_3_1 = new Vector2(28.1f, 14.4f);
	public Vector2 d_1_1 = new Vector2(27.7f, 13.9f);
	public Vector2 d_L = new Vector2(-20.3f, 10);
	public Vector2 d_R = new Vector2(20.1f, -9.7f);
	
	//ConnectLine Params
	public GameObject connectObj_1;
	public GameObject connectObj_1_3;
	public GameObject connectObj_3_1;
	public GameObject connectObj_1_1;
	
	/// <summary>
	/// Offsets added to the position of the area a connect line starts from, one for each line
	/// shape.
	/// </summary>
	public Vector2 c_1_3 = new Vector2(25, 10);
	public Vector2 c_3_1 = new Vector2(9.6f, 4.1f);
	public Vector2 c_1_1 = new Vector2(19.7f, 8.4f);
	
	public Slider slider;
	
	private string tutorialKey = "Tutorial_05";
	
	public virtual void Start () {
		slider = GameObject.Find("Slider").GetComponent<Slider>();
		
		terrainObj = Resources.Load("Prefab/WorldMap/Zone", typeof(GameObject)) as GameObject;
		
		connectObj_1 = Resources.Load("Prefab/WorldMap/Zone_ConnectLine_1", typeof(GameObject)) as GameObject;
		connectObj_1_3 = Resources.Load("Prefab/WorldMap/Zone_ConnectLine_1_3", typeof(GameObject)) as GameObject;
		connectObj_3_1 = Resources.Load("Prefab/WorldMap/Zone_ConnectLine_3_1", typeof(GameObject)) as GameObject;
		connectObj_1_1 = Resources.Load("Prefab/WorldMap/Zone_ConnectLine_1_1", typeof(GameObject)) as GameObject;
		mapIndex = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
		stage = GlobalVariable.mapDatabase[mapIndex];
		// instantiate zone gameObject
		createTerrain();
		createConnectLine();
		// The key is written right after the prefab is created, so the tutorial appears only on
		// the first visit.
		if(!PlayerPrefs.HasKey(tutorialKey)){
			Instantiate(Resources.Load("Prefab/Tutorial/"+tutorialKey, typeof(GameObject)));
			PlayerPrefs.SetInt(tutorialKey,1);
		}
	}
	
	public virtual void createTerrain () {
		//instantiate being executed every creation
		GameObject tmp = null;
		Vector2 cell = new Vector2();
		int sub=0;
		for(int i=0;i<stage.areas.Length;i++){
			tmp = Instantiate(terrainObj) as GameObject;
			tmp.name = "Zone_" + stage.areas[i].phpArea;
			tmp.GetComponent<Zone>().zoneIndex = i; //hacky ( phpArea is 1-index, but zoneIndex is 0-index )
			cell = calculatePos(i);
			
			Vector3 tmpPos = tmp.transform.position;
			tmpPos.x = cell.x + terrainOffset.x;
			tmp.transform.position = tmpPos;
			tmpPos = tmp.transform.position;
			tmpPos.y = cell.y + terrainOffset.y;
			tmp.transform.position = tmpPos;
			tmp.transform.parent = this.transform;
		}
		
		//set slider param
		int last = stage.areas[stage.areas.Length-1].phpArea.Length;
		// The slider's far corner uses the last layer's middle area. For example, with areas
		// ending "3": last is 1, so sub is the last index. With areas ending "3A","3B","3C": last
		// is 2, so sub is Length-2, which is "3B" on the middle line. For any other name length
		// sub stays 0.
		if(last == 1)
			sub = stage.areas.Length-1;
		else if(last == 2)
			sub = stage.areas.Length-2;
		
		// Area 0 gives the left/bottom bound, so scrolling spans from the first layer to the last
		// one.
		cell = calculatePos(0);
		slider.leftBound = cell.x;
		slider.bottomBound = cell.y;
		cell = calculatePos(sub);
		slider.rightBound = cell.x;
		slider.topBound = cell.y;
	}
	
	public virtual void createConnectLine () {
		int tmp = 0;
		GameObject obj = null;
		Vector2 cell = new Vector2();
		Vector3 objPos;
		// This first line only depends on startPointShadow, not on any area.
		obj = Instantiate(connectObj_1) as GameObject;
		obj.name = "Zone_ConnectLine_1";
		
		objPos = obj.transform.position;
		objPos.x = startPointShadow.x;
		obj.transform.position = objPos;
		objPos = obj.transform.position;
		objPos.y = startPointShadow.y;
		obj.transform.position = objPos;
		int i = 0;
		// i walks layer by layer. With "1","2A","2B","2C","3": at i=0 area "1" has 3 next areas,
		// so a 1_3 line is placed and i becomes 2. Area "2B" has a two-character name, so a 3_1
		// line is placed and i becomes 4. Area "3" has no next area, so the method ends.
		while(i<stage.areas.Length){
			tmp = stage.areas[i].phpArea.Length;
			cell = calculatePos(i);
			if(stage.areas[i].nextArea.Length==0)
				return;
						
			switch(tmp){
			case 1:
				switch (stage.areas[i].nextArea.Length){
					case 1:
						obj = Instantiate(connectObj_1_1) as GameObject;
						obj.name = "Zone_ConnectLine_1_1";
						
						objPos = obj.transform.position;
						objPos.x = cell.x + c_1_1.x;
						obj.transform.position = objPos;
						objPos = obj.transform.position;
						objPos.y = cell.y + c_1_1.y;
						obj.transform.position = objPos;
						
						obj.transform.parent = this.transform;
						i = i + 1;
						break;
					
					case 3:
						obj = Instantiate(connectObj_1_3) as GameObject;
						obj.name = "Zone_ConnectLine_1_3";
						
						objPos = obj.transform.position;
						objPos.x = cell.x + c_1_3.x;
						obj.transform.position = objPos;
						objPos = obj.transform.position;
						objPos.y = cell.y + c_1_3.y;
						obj.transform.position = objPos;
						
						obj.transform.parent = this.transform;
						// Skipping two lands on the B branch, the middle one, which lies on the
						// line the next layer continues from.
						i = i + 2;
						break;
				}
			break;
			
			case 2:
				obj = Instantiate(connectObj_3_1) as GameObject;
				obj.name = "Zone_ConnectLine_3_1";
				
				objPos = obj.transform.position;
				objPos.x = cell.x + c_3_1.x;
				obj.transform.position = objPos;
				objPos = obj.transform.position;
				objPos.y = cell.y + c_3_1.y;
				obj.transform.position = objPos;
				
				obj.transform.parent = this.transform;
				// From the middle B branch, skipping two passes C and reaches the next layer's
				// first area.
				i = i + 2;
				break;
			}
		}
	}
	
	/// <summary>
	/// Position of area index's zone. From startPoint (area 0) each layer steps along the map's
	/// middle line: d_1_1 between two single areas, d_1_3 from a single area into a branch layer,
	/// d_3_1 out of it; the branches of one layer (the same digit in phpArea) share the step.
	/// Branch A then lies off the line by d_L and C by d_R, B on it. E.g. "1", "2A", "2B", "2C",
	/// "3": "2A" is startPoint + d_1_3 + d_L, "3" is startPoint + d_1_3 + d_3_1.
	/// </summary>
	public virtual Vector2 calculatePos (int index) {
		Vector2 pos = startPoint;
		string pre = null;
		string now = null;
		// Each call walks from area 1 up to index, so positions depend on the names of all earlier
		// areas; now[0] needs every phpArea to be non-empty.
		for(int i=1;i<=index;i++){
			pre = stage.areas[i-1].phpArea;
			now = stage.areas[i].phpArea;
			if(now[0] == pre[0])
				continue;
			if(pre.Length == 1 && now.Length == 1)
				pos += d_1_1;
			else if(pre.Length == 1)
				pos += d_1_3;
			else
				pos += d_3_1;
		}
		// The side offset applies only to the requested area itself; earlier A/C branches never
		// move the running position.
		now = stage.areas[index].phpArea;
		if(now.EndsWith("A"))
			pos += d_L;
		else if(now.EndsWith("C"))
			pos += d_R;
		return pos;
	}
	
	public virtual void Main () {} // for UnityScript
}
