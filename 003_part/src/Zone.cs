/*
 * Makes one map zone a clickable mesh button. Start finds the scene objects, places a small
 * introduction panel under the zone, and picks the texture and clickability from the map database
 * for the current chapter. Only 1.5 seconds later does Update react to clicks. A press on the
 * collider followed by a release selects the zone in WorldMap and shows the loading screen.
 * Leaving the collider or moving the mouse more than 10 pixels cancels the press.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]

public class Zone : MonoBehaviour
{
		public int zoneIndex;
		public Texture button_up;
		public Texture button_hover;
		public bool canPress = true;
		private bool clickCheck;
	
		private WorldMap worldMap;
		private Camera zoneCamera;
		private GameObject introduction;
		private Vector3 bufferMousePos;
		private bool startFlag;
		private AudioSource audioController;
		private AudioClip soundEffect;
	
		#region Main Function
		public IEnumerator Start (){
			worldMap = GameObject.Find("World Map").GetComponent<WorldMap>();
			zoneCamera = GameObject.Find("Unit Camera").GetComponent<Camera>();
			introduction = (GameObject)Instantiate(Resources.Load("Prefab/WorldMap/Zone Introduction Small",typeof(GameObject)));
			yield return new WaitForEndOfFrame();
			
			setTexture();
			setIntroduction();
			// Must follow setTexture, which sets the canPress value that the tint depends on.
			buttonStateChange();
			
			// Clicks are ignored until startFlag is set after this wait.
			yield return new WaitForSeconds(1.5f);
			
			startFlag = true;
			findAudioSource();
			soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
		}
	
		public void Update (){
			bool a = true;
			if (canPress && startFlag){
				Ray ray = zoneCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				// A press counts only when it starts on this zone's collider within 20 units along
				// the ray. Its screen position is saved so that dragging can be detected.
				if (collider.Raycast (ray,out hit, 20.0f) && Input.GetMouseButtonDown(0)){
					hover();
					bufferMousePos = Input.mousePosition;
				}
				if (Input.GetMouseButtonUp(0) && clickCheck == a){
					buttonUP();
					callFunction();
				}
				// Moving the pointer off the zone clears the press, so a later release does
				// nothing.
				if (collider.Raycast (ray,out hit, 20.0f) == false && clickCheck == a)
					buttonUP();
				// A drag of more than 10 pixels from the press point also cancels it. For example,
				// pressing at (100,100) and releasing at (115,100) gives a distance of 15 and
				// selects nothing.
				if (Vector3.Distance(bufferMousePos, Input.mousePosition) > 10)
					clickCheck = false;
			}
		}
	
		public void hover (){
			playSoundEffect();
			clickCheck = true;
			if (button_hover)
				renderer.material.mainTexture = button_hover;
		}
		public void buttonUP (){
			clickCheck = false;
			if (button_hover)
				renderer.material.mainTexture = button_up;
		}
		public void callFunction (){
			worldMap.selectZone(zoneIndex);
			// The loading prefab is renamed NowLoading so that this lookup finds it and only one
			// is created.
			if (GameObject.Find("NowLoading") == null)
				((GameObject)Instantiate(Resources.Load("Prefab/Common/NowLoading",typeof(GameObject)))).name = "NowLoading";
			canPress = false;
		}
		public void buttonStateChange (){
				if (canPress)
						renderer.material.color = new Color(1,1,1,1);
				else
						renderer.material.color = new Color(0.5f,0.5f,0.5f,1);
		}
		public void setTexture (){
			bool a = true;
				int chapterIndex = GlobalVariable.getMapIndex();
				int terrain = GlobalVariable.mapDatabase[chapterIndex].areas[zoneIndex].terrain;
				bool isOpen = GlobalVariable.mapDatabase[chapterIndex].areas[zoneIndex].isOpen;
					// Zone 0 is always open. Open zones get the texture for their terrain number
					// and can be pressed; locked zones get the texture numbered 0 and cannot.
					if (isOpen == a || zoneIndex == 0 ){
					button_up = (Texture)Resources.Load("Texture/WorldMap/MAP-Zone/MAP-S-" + terrain, typeof(Texture));
					renderer.material.mainTexture = button_up;
					canPress = true;
				}else{
					button_up = (Texture)Resources.Load("Texture/WorldMap/MAP-Zone/MAP-S-0", typeof(Texture));
					renderer.material.mainTexture = button_up;
					canPress = false;
				}
	
		}
		public void setIntroduction (){
			bool a = true;
				int index = GlobalVariable.getMapIndex();
				introduction.name = gameObject.name + " Introduction";
				// The panel sits 9 units below the zone and 0.2 lower in z.
				introduction.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 9, gameObject.transform.position.z - 0.2f);
					TextMesh[] textMeshs = introduction.GetComponentsInChildren<TextMesh>();
					foreach (TextMesh textMesh in textMeshs){
					textMesh.gameObject.renderer.material.color = Color.black;
					string str = textMesh.gameObject.name;
						// Each child text is filled according to its object name: the AP cost, the
						// zone name (or ? while locked), or the progress with a percent sign. Any
						// other name is only logged.
						if (str == "Zone CostAP")
							textMesh.text = GlobalVariable.mapDatabase[index].areas[zoneIndex].costAp.ToString();
						else if (str == "Zone Name")
							if (GlobalVariable.mapDatabase[index].areas[zoneIndex].isOpen == a || zoneIndex == 0)
								textMesh.text = GlobalVariable.mapDatabase[index].areas[zoneIndex].name;
							else
								textMesh.text = "?";
						else if (str == "Zone Progress")
							textMesh.text = GlobalVariable.mapDatabase[index].areas[zoneIndex].getProgress() + "%";
						else
							Debug.Log("QQ");
				}
		}
		public void findAudioSource (){
					AudioListener listener = null;
					listener = (AudioListener)FindObjectOfType(typeof(AudioListener));
					// If the listener's object has no AudioSource, audioController stays empty and
					// playSoundEffect returns without playing.
					audioController = listener.gameObject.GetComponent<AudioSource>();
		}
		public void playSoundEffect (){ 
				if (!audioController)
					return;
				audioController.clip = soundEffect;
				audioController.Play();
		}

		public void Main (){}
	#endregion 
}
