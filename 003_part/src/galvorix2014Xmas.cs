/*
 * Two components that, from Start, slide their object vertically through its starting local
 * position over keepTime seconds; they differ only in distance, 64 versus 256 units each way.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Xmas_MerryChristmas_fDown : MonoBehaviour
{
	public float keepTime = 0.3f;
	public Vector3 tempPosition;

	public void Start()
	{
		// The start position is captured so each frame offsets from it instead of accumulating.
		tempPosition = gameObject.transform.localPosition;
		StartCoroutine(show());
	}

	public IEnumerator show()
	{
		float timer = 0.0f;
		while (timer < keepTime)
		{
			// With keepTime 0.3, timer 0.15 gives t = 0.5 and zero offset; the loop ends without a
			// final assignment, just short of -64.
			gameObject.transform.localPosition = tempPosition + Vector3.Lerp(new Vector3(0.0f, 64.0f, 0.0f), new Vector3(0.0f, -64.0f, 0.0f), timer * (1 / keepTime));
			timer += Time.deltaTime;
			yield return null;
		}
	}
}

[System.Serializable]
public class Xmas_MerryChristmas_pDown : MonoBehaviour
{
	public float keepTime = 0.3f;
	public Vector3 tempPosition;

	public void Start()
	{
		tempPosition = gameObject.transform.localPosition;
		StartCoroutine(show());
	}

	public IEnumerator show()
	{
		float timer = 0.0f;
		while (timer < keepTime)
		{
			gameObject.transform.localPosition = tempPosition + Vector3.Lerp(new Vector3(0.0f, 256.0f, 0.0f), new Vector3(0.0f, -256.0f, 0.0f), timer * (1 / keepTime));
			timer += Time.deltaTime;
			yield return null;
		}
	}
}
