/*
 * Slides its object along x from startPoint to the right at speed units per second. It clears flag
 * once x passes stopPoint and destroys the object once x stands beyond endPoint.
 */
using System;
using UnityEngine;

[Serializable]
public class transitions : MonoBehaviour
{
	private int speed;
	private int startPoint;
	public int stopPoint;
	private int endPoint;
	public bool flag;
	
	public transitions()
	{
		speed = 400;
		startPoint = -123;
		endPoint = 123;
		flag = true;
	}
	
	public virtual void Start()
	{
		gameObject.name = "Transitions";
		int num = startPoint;
		Vector3 position = base.transform.position;
		position.x = num;
		base.transform.position = position;
	}
	
	public virtual void Update()
	{
		float num;
		Vector3 position;
		if (!(base.transform.position.x >= (float)endPoint))
		{
			num = base.transform.position.x + Time.deltaTime * (float)speed;
			position = base.transform.position;
			position.x = num;
			base.transform.position = position;
			// flag stays true while x is at or left of stopPoint, a public field.
			if (!(base.transform.position.x <= (float)stopPoint))
			{
				flag = false;
			}
		}
		else if (!(base.transform.position.x <= (float)endPoint))
		{
			// Destruction needs x strictly past endPoint, one frame after the move that crosses
			// it.
			UnityEngine.Object.Destroy(gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}
