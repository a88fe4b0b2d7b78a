/*
 * Draws this object after others in its shader's queue, offset by layer.
 */
using UnityEngine;

[System.Serializable]
public class rendererQueueAdjust : MonoBehaviour
{
	public int layer = 1;

	public void Start()
	{
		gameObject.renderer.material.renderQueue = gameObject.renderer.material.shader.renderQueue + layer;
	}
}
