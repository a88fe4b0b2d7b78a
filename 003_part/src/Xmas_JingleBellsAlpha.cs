/*
 * Fades the renderer's material alpha over about 0.1 seconds: one coroutine raises it from 60% to
 * full, the other lowers it to 50% and then hides the renderer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Xmas_JingleBellsAlpha : MonoBehaviour
{
	private float orgAlpah = 1;

	public IEnumerator alpha60to100()
	{
		float timer = 0;
		while (timer < 0.1f)
		{
			// timer * 10 maps the 0.1-second window onto Lerp's 0..1 range, so at timer 0.05 alpha
			// is 0.8.
			float a = orgAlpah * Mathf.Lerp(0.6f, 1.0f, timer * 10);
			Color col = gameObject.renderer.material.color;
			col.a = a;
			gameObject.renderer.material.color = col;

			timer += Time.deltaTime;
			yield return null;
		}
		Color endCol = gameObject.renderer.material.color;
		endCol.a = orgAlpah;
		gameObject.renderer.material.color = endCol;
	}

	public IEnumerator alpha100to50()
	{
		float timer = 0;
		while (timer < 0.1f)
		{
			float a = orgAlpah * Mathf.Lerp(1.0f, 0.5f, timer * 10);
			Color col = gameObject.renderer.material.color;
			col.a = a;
			gameObject.renderer.material.color = col;

			timer += Time.deltaTime;
			yield return null;
		}

		gameObject.renderer.enabled = false;
	}
}
