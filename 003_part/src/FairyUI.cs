/*
 * Builds one fairy panel row for each filled equipped-fairy slot and stacks the rows downward
 * under this object.
 */
using UnityEngine;

[System.Serializable]
public class FairyUI : MonoBehaviour
{

	public float interval = -9.2f;
	public int count = 0;

	public virtual void Awake()
	{
		gameObject.name = "Fairy UI";
		gameObject.tag = "MainUI";
	}
	public virtual void Start ()
	{
		// Slots holding "0" or an empty string are skipped, and count grows only for filled slots,
		// so rows leave no gaps.
		for(int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
		{
			if(GlobalVariable.player.eqElf[i] != "0" && !string.IsNullOrEmpty(GlobalVariable.player.eqElf[i]))
			{
				createFairyUI(i);
				count++;
			}
		}
	}

	public virtual void createFairyUI(int index)
	{
		GameObject o = null;
		// A set that already exists by this name is not created again, though Start still advances
		// count.
		if(!GameObject.Find("Fairy UI Set "+index))
		{
			
			o = (GameObject)Instantiate(Resources.Load("Prefab/Common/Fairy UI Set "+index, typeof(GameObject)));
			o.name = "Fairy UI Set "+index;
			o.tag = "MainUI";
			
			// Rows step down by interval: count 0 gives y 0, count 1 gives -9.2, count 2 gives
			// -18.4.
			float height = interval*count;
			var pos =  o.transform.position;
			const int x = 0;
			pos.y = height;
			o.transform.position = pos;
			// Parenting after setting the world y keeps that height; x is then set locally to line
			// the row up with this panel.
			o.transform.parent=transform;
			
			var localPos = o.transform.localPosition;
			localPos.x = x;
			o.transform.localPosition = localPos;
		}
	}
	
	public virtual void Main () 
	{
		
	}
}
