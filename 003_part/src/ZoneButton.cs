/*
 * Turns a world map chapter into a clickable mesh button. Start reads the chapter's name,
 * description, level range and boss from the map database and writes the name into the child
 * texts. Update shows or hides the button whenever WorldMap's zone selection changes; while
 * nothing is selected, it turns a press and release into firstClick. firstClick locks the other
 * buttons, eases the camera toward this button, places a boss shadow, fills the shared
 * introduction panel and pauses the map slider. removeIntroduction undoes the selection.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]

public class ZoneButton : MonoBehaviour
{
		public ZoneKind zoneKind;
		public Texture button_up;
		public Texture button_hover;
		public bool canPress = true;
		public bool buffer = false;
		public Camera secondCamera;
		public string zoneName;
		public string description;
		public string recommend;
		public int boss;
		
		private WorldMap worldMap;
		private GameObject zoneBuffer;
		private ZoneIntroduction zoneIntroduction;
		private TextMesh[] nameText;
		private bool clickCheck ;
		private stateType condition = stateType.worldMap;
		private AudioSource audioController;
		private AudioClip soundEffect;
		
		#region Function 
		public void Start (){
				secondCamera = GameObject.Find("Second Camera").GetComponent<Camera>();	
				worldMap = GameObject.Find("World Map").GetComponent<WorldMap>();
				buttonStateChange();
				zoneName = GlobalVariable.mapDatabase[GlobalVariable.getMapIndex((int)zoneKind)].name;
				// The #name# placeholder in the description is replaced by the player's name.
				description = GlobalVariable.mapDatabase[GlobalVariable.getMapIndex((int)zoneKind)].description.Replace("#name#",GlobalVariable.player.name);
				// The recommendation shows the monster levels of the first and last areas.
				recommend = "攻略等級 : " + GlobalVariable.mapDatabase[GlobalVariable.getMapIndex((int)zoneKind)].getFirstAreaMonsterLevel() + " ~ " + GlobalVariable.mapDatabase[GlobalVariable.getMapIndex((int)zoneKind)].getLastAreaMonsterLevel();
				boss = GlobalVariable.mapDatabase[GlobalVariable.getMapIndex((int)zoneKind)].boss;
				
				nameText = GetComponentsInChildren<TextMesh>();
				foreach (TextMesh str in nameText)
						str.text = zoneName;		
							
				findAudioSource();
				soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
		}
		#endregion 

		#region Main Function
		public void Update (){
			bool a = true; 
					// Nothing reacts while WorldMap is in its show time.
					if (worldMap.isShowTime == a)
							return;
					if (worldMap.isSelectZone == false){
							// buffer keeps the last seen selection state, so renderers are
							// switched only on the frame that state changes, not every frame.
							if (buffer != worldMap.isSelectZone){
									buffer = worldMap.isSelectZone;
									renderer.enabled = true;
								// All child renderers come back on, except the MapClear_Flag
								// child, which is shown only when this map has been cleared.
								foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
										if (r.gameObject.name != "MapClear_Flag")
											r.enabled = true;
										else
											r.enabled = GlobalVariable.compareMapClear(GlobalVariable.mapDatabase[(int)zoneKind].nr);
							}
							if (canPress == true){
									Ray ray = secondCamera.ScreenPointToRay(Input.mousePosition);
									RaycastHit hit = new RaycastHit();
										// Presses count only when no other zone button has locked
										// input and the game is in the world map state.
										if (collider.Raycast (ray,out hit, 20.0f) && Input.GetMouseButtonDown(0) && !worldMap.zoneButtonLocked && GlobalVariable.state == condition)
												hover();
										// A release anywhere completes a press that began on this
										// button.
										if (Input.GetMouseButtonUp(0) && clickCheck == a){
												buttonUP();
												callFunction();
										}
										
							}
					}else
							if (buffer != worldMap.isSelectZone){
									// Once a zone is selected, this button and all its child
									// renderers are hidden.
									buffer = worldMap.isSelectZone;
									renderer.enabled = false;
								foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
									r.enabled = false;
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
			StartCoroutine(firstClick());
		}
		public IEnumerator firstClick (){
				// Locking first stops other buttons from accepting presses while the camera moves
				// and the panel opens.
				worldMap.zoneButtonLocked = true;
				yield return StartCoroutine(cameraMove());
				// Runs only after the camera move has finished.
				createShadow();
					// An existing Zone Introduction panel is reused, so all buttons share one
					// panel.
					if (GameObject.Find("Zone Introduction"))
							zoneBuffer = GameObject.Find("Zone Introduction");
					else
							zoneBuffer = (GameObject)Instantiate(Resources.Load("Prefab/WorldMap/Zone Introduction", typeof(GameObject)));
					zoneBuffer.name = "Zone Introduction";
					zoneIntroduction = zoneBuffer.GetComponent(typeof(ZoneIntroduction)) as ZoneIntroduction;
					zoneIntroduction.mapName = zoneName;
					zoneIntroduction.mapDescription= description;
					zoneIntroduction.mapRecommend= recommend;
					// adventureMap records the chosen chapter; removeIntroduction sets it back to
					// -1.
					GlobalVariable.player.adventureMap = (int)zoneKind;
					((WorldMapSlider)FindObjectOfType(typeof(WorldMapSlider))).pause();
		}
		public IEnumerator cameraMove (){
				// The zoom goes from orthographic size 32 to 24 while the camera moves to 16 units
				// left of and 7 units above the button.
				int zoomOriginal = 32;
				int zoomTarget = 24;
				float percent = 0;
				// The starting position is also stored in WorldMap before the move begins.
				float startPosX = secondCamera.transform.localPosition.x;
				float startPosY = secondCamera.transform.localPosition.y;
				float endPosX = transform.localPosition.x - 16;
				float endPosY = transform.localPosition.y + 7;
				((WorldMap)FindObjectOfType(typeof(WorldMap))).secondCameraPosBuffer = secondCamera.transform.localPosition;

				while (percent < 1){
						float posX = Move.easeInOutCubic(startPosX, endPosX, percent);
						secondCamera.transform.localPosition = new Vector3 (posX, secondCamera.transform.localPosition.y, secondCamera.transform.localPosition.z);
						float posY = Move.easeInOutCubic(startPosY, endPosY, percent);
						secondCamera.transform.localPosition = new Vector3 (secondCamera.transform.localPosition.x, posY, secondCamera.transform.localPosition.z);
						secondCamera.orthographicSize = Move.easeInOutCubic(zoomOriginal, zoomTarget, percent);
						
						// percent grows by frame time, so the move takes about one second; at 60
						// frames per second it rises about 0.0167 each frame.
						percent = Mathf.Clamp(percent + Time.deltaTime, 0, 1);
						yield return null;
				}
		}
		public void createShadow (){
					GameObject shadow = GameObject.Find("Shadow");
					if (shadow==null)
						shadow = (GameObject)Instantiate(Resources.Load("Prefab/Common/Shadow", typeof(GameObject)));
					// The name Shadow lets later calls find and reuse this same object.
					shadow.name = "Shadow";
					shadow.layer = 10; 
					// The shadow is placed at the button's x, 6.5 units above it and 2 units lower
					// in z.
					shadow.transform.position = new Vector3 (transform.position.x, shadow.transform.position.y, shadow.transform.position.z);
					shadow.transform.position = new Vector3 (shadow.transform.position.x, (transform.position.y + 6.5f), shadow.transform.position.z);
					shadow.transform.position = new Vector3 (shadow.transform.position.x, shadow.transform.position.y, (transform.position.z - 2));
					// The texture is chosen by boss number, with a fallback image when none loads.
					shadow.renderer.material.mainTexture = (Texture)Resources.Load("Texture/WorldMap/Boss/" + boss, typeof(Texture));
					if (!shadow.renderer.material.mainTexture)
						shadow.renderer.material.mainTexture = (Texture)Resources.Load("Texture/UI/Common/none", typeof(Texture));
		}
		public void removeIntroduction (){
			// Nothing is undone while WorldMap holds selectZoneLocked.
			if (worldMap.selectZoneLocked == false){
					Destroy (zoneBuffer);
					GlobalVariable.player.adventureMap = -1;
					worldMap.isSelectZone = false;
			}
		}
		public void buttonStateChange (){
				if (canPress)
						renderer.material.color = new Color(1,1,1,1);
				else
						renderer.material.color = new Color(0.5f,0.5f,0.5f,1);
		}
		public void findAudioSource (){
					AudioListener listener =  null;
					listener = (AudioListener)FindObjectOfType(typeof(AudioListener));
					// If no AudioSource is on the listener's object, playSoundEffect stays silent.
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
