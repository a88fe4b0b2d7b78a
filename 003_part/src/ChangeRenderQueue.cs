/*
 * Raises this renderer's material render queue by addValue once at start and keeps the previous
 * value in oldValue; for example, 3000 with addValue 10 becomes 3010.
 */
using UnityEngine;

[System.Serializable]

public class ChangeRenderQueue : MonoBehaviour
{
	int oldValue;
	public int addValue;
	
	// Use this for initialization
	public void Start ()
	{
		oldValue  = gameObject.GetComponent<Renderer>().material.renderQueue;
		
		gameObject.GetComponent<Renderer>().material.renderQueue = gameObject.GetComponent<Renderer>().material.renderQueue +addValue;
	}

	// Update is called once per frame
	public void Update ()
	{
		
	}
	
}
