/*
 * Bakuhatsu makes an instance of a prefab loaded from Resources under parent at bomb's local
 * position, then destroys bomb.
 */
using UnityEngine;

[System.Serializable]
public class BOMB_bakuhatu : MonoBehaviour {

	public GameObject parent ;
	public GameObject bomb ;
	
	public virtual void Bakuhatsu (){
		GameObject g = (GameObject) Instantiate(  (GameObject) Resources.Load("galvorix/Effect/Combin/Atk_death_3Combin_BOMB_bakuhatu", typeof(GameObject))  );
		g.transform.transform.parent = parent.transform;
		// Uses bomb's local coordinates inside parent's space.
		g.transform.localPosition = bomb.transform.localPosition ;
		Destroy (bomb);
		
	}
	
	public virtual void Main () {

	}
}
