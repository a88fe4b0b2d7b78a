/*
 * Accumulates seconds in timeCount. Once the count exceeds timeOut, it invokes doErrorProcess and
 * resets the count to zero. With no delegate assigned, the count keeps growing and nothing fires.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ErrorProcess : MonoBehaviour {
	public delegate IEnumerator errorProcessDelegate();
   
	public float timeCount;
	public float timeOut = 10;
	public errorProcessDelegate doErrorProcess = null;
	
	// Use this for initialization
	public void Start () {
		timeCount = 0;
	}
	
	// Update is called once per frame
	public void Update () {
		timeCount += Time.deltaTime;
		
		if(timeCount > timeOut){
			if(doErrorProcess!=null){
				process();
				timeCount = 0;
			}
		}
	}
	
	public void  process()
	{
		doErrorProcess();
	}
}
