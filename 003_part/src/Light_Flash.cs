/*
 * Repeatedly sweeps the material's horizontal texture offset from 1 to -1 over one second, eased
 * by Move.easeInOutCubic. It then waits waitingTime seconds before the next sweep; flag alternates
 * between the two phases.
 */
using UnityEngine ;

[System.Serializable]

public class Light_Flash : MonoBehaviour {
	
	float start=1;
	float end=-1;
	float percent;
	float waitingTime = 1;
	bool flag = true;
	float timeCount = 0;


	// Use this for initializlation
	public void Start () {

	}
 
	// Update is called once per frame
	public void Update ()
	{
	if(flag){
		if(percent<1){	
		percent = Mathf.Clamp(percent+Time.deltaTime,0,1);
		gameObject.GetComponent<MeshRenderer>().material.mainTextureOffset=new Vector2(Move.easeInOutCubic(start, end, percent), 0);
		} else {flag = false; percent = 0;}
	} else {
		if(timeCount < waitingTime) timeCount += Time.deltaTime;
		else {flag = true; timeCount = 0;}
	}
	}
}
