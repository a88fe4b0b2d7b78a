/*
 * Connects a Slider to the world map camera: Start points the slider at the Second Camera, gives
 * it fixed plane bounds and registers a callback that refreshes the map. pause and recover switch
 * the slider's activity, and ZoneButton pauses it once a chapter is chosen.
 */
using UnityEngine;

[System.Serializable]

public class WorldMapSlider : MonoBehaviour
{
		public Slider slider;
		public WorldMap world;
		private float top = 108.8f;
		private float bottom = -83.2f;
		private float left = -92.8f;
		private float right = 220.8f;
	
		#region Main Function
		public void Start (){
			world = (WorldMap)FindObjectOfType(typeof(WorldMap));
				slider = GetComponent<Slider>();
				slider.controlObj = GameObject.Find("Second Camera");
				slider.setBound(top,bottom,left,right,SliderType.plane);
				slider.doSomething = doSomething;
		}
	
		public void Update (){
		
		}
		public void doSomething (){
				world.settingMap();
		}
		public void pause (){
				slider.activity  = false;
		}
		public void recover (){
				slider.activity  = true;				
		}
	
		public void Main (){}
	#endregion
}
