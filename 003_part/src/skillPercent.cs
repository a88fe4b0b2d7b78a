/*
 * Moves this object along local x by the digit count of the anger number, so it follows the
 * number's width. Update uses anger mod 100 and moves the object only when the width changes.
 */
using UnityEngine;

[System.Serializable]
public class skillPercent : MonoBehaviour {
		public int width;
		public int tempValue = -1;						//whether need reset position;
		
	    public virtual void Start () {
			// This count uses the full anger value, so for anger 150 it gives 3 and Update
			// corrects it to 2 on the first frame.
			width = GlobalVariable.player.getAnger().ToString().Length;//how long the number is.
			
			setPosition();
		}

		public virtual void Update () {
			width =	Mathf.Repeat(GlobalVariable.player.getAnger(), 100).ToString().Length;
			if(tempValue != width)
				setPosition();
		}
		public virtual void setPosition () {
			tempValue = width;
			int pms = width + 1;
			Vector3 localPos = this.gameObject.transform.localPosition;
			// Example: anger 7 or 107 gives width 1, so x is 2.
			localPos.x = pms;
			this.gameObject.transform.localPosition = localPos;
		}

		public virtual void Main () {} // for UnityScript
}
