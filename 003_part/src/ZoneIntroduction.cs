/*
 * Slides the chapter introduction panel into place and then draws its name, description and
 * recommendation as GUI labels. Start sets the font sizes and runs transtion. transtion eases x
 * from -68 to -23.4 over about one second, creates the Cancel and Check buttons if they are
 * absent, and only then turns drawing on.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class ZoneIntroduction : MonoBehaviour
{
		public string mapName;	
		public string mapDescription;
		public string mapRecommend;
		/// <summary>
		/// These rectangles are in the scaled GUI space that OnGUI sets through ScreenAspectAdjust.
		/// </summary>
		private Rect nameRect = new Rect(73, 168, 334, 44);
		private Rect descriptionRect = new Rect(73, 230, 334, 185);
		private Rect mapRecommendRect = new Rect(73, 400, 334, 30);
		public GUIStyle styleTitle;
		public GUIStyle styleContent;
		private Vector2 startPoint = new Vector2(-68, -1.2f);
		private Vector2 stopPoint = new Vector2(-23.4f, -1.2f);
		private int speed = 200;
		private bool guiOnOff; 
	
		#region Main Function
		public IEnumerator Start (){
			yield return new WaitForEndOfFrame();
			styleTitle.fontSize = 36;
			styleContent.fontSize = 21;
			yield return StartCoroutine(transtion());
		}
	
		public void Update (){
		
		}
		public void OnGUI (){
				if (guiOnOff){
						GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();
							GUI.Label(nameRect, mapName, styleTitle);
							GUI.Label(descriptionRect, mapDescription, styleContent);
							GUI.Label(mapRecommendRect, mapRecommend, styleContent);
						
				}
		}
		public IEnumerator transtion (){
				float percent = 0;
				while (percent < 1){		
							float posX = Move.easeInOutCubic(startPoint.x, stopPoint.x, percent);
							transform.position = new Vector3 (posX, transform.position.y, (transform.position.z));
							
							percent = Mathf.Clamp(percent + Time.deltaTime, 0, 1);
					yield return null;
				}
				// Lookup by name keeps a single Cancel and a single Check button when the panel is
				// shown again.
				if (GameObject.Find("World Map Adventure Cancel")==null)
					((GameObject)Instantiate(Resources.Load("Prefab/WorldMap/World Map Adventure Cancel",typeof(GameObject)))).name = "World Map Adventure Cancel";
				if (GameObject.Find("World Map Adventure Check")==null)
					((GameObject)Instantiate(Resources.Load("Prefab/WorldMap/World Map Adventure Check",typeof(GameObject)))).name = "World Map Adventure Check";
				guiOnOff = true;
		}

		public void Main (){}
		#endregion
}
