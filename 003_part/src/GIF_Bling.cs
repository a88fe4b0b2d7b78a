/*
 * Blinks the material by moving its alpha at blingSpeed per second, flipping direction when alpha
 * reaches 1 or drops below 0.5; holding the left mouse button pins alpha at 0.5.
 */
using UnityEngine;

[System.Serializable]
public class GIF_Bling : MonoBehaviour
{
	public float blingSpeed = 0.25f;
	
	public virtual void Update()
	{
		var alpha = Mathf.Clamp(renderer.material.color.a + blingSpeed * Time.deltaTime, 0, 1);
		var tmp = renderer.material.color;
		tmp.a = alpha;
		renderer.material.color = tmp;

		if (renderer.material.color.a == 1)
			blingSpeed *= -1;
		else if  (renderer.material.color.a < 0.5f)
			blingSpeed *= -1;
		
		if (Input.GetMouseButton(0)) {
			var tmpp = 0.5f;
			var tmpp1 = renderer.material.color;
			tmpp1.a = tmpp;
			renderer.material.color = tmpp1;
		}
	}
}
