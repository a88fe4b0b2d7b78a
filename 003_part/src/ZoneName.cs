/*
 * Tints this object's material with the inspector-set textColor once at start.
 */
using UnityEngine;

[System.Serializable]
public class ZoneName : MonoBehaviour
{
		public Color textColor;

		#region Main Function
		public void Start (){
				renderer.material.color = textColor;
		}
	
		public void Update (){
		
		}

		public void Main (){}
		#endregion
}
