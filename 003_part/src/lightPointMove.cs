/*
 * Moves one light point upward at upSpeed while it drifts sideways by a random step that changes
 * every intervalFrame+1 frames. Once above fadePoint it loses alpha at fadeSpeed per second. Once
 * above disappearPoint it destroys itself. Both moves are scaled by Time.deltaTime.
 */
using UnityEngine;

[System.Serializable]
public class lightPointMove : MonoBehaviour {
	public float upSpeed = 1;											//上方向の速さ
	public float moveSpeed = 1;										//x軸方向の速さ
	public int intervalFrame = 12;									//横移動方向を変えるまでのフレーム数
	
	public float disappearPoint = -9.5f;									//オブジェクトを消す位置
	public float fadePoint = -12;									//フェードアウトを始める位置
	public float fadeSpeed = 1;									//フェードアウトの速さ
	private int frameCount;
	private int randomValue;
	private float deltaTime;
	
	private MeshRenderer mesh;
	
	public virtual void Awake () {
		mesh = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		
		this.gameObject.name = "LightPoint";
		// The first drift value is -4 to 3; later values from Update are only -2 to 1.
		randomValue = Random.Range(0, 8) - 4;
	}  
	
	public virtual void Update () {
		deltaTime = Time.deltaTime;										//前のフレームからの差
		
		if(frameCount == intervalFrame){
			randomValue = Random.Range(0, 4) - 2;
			frameCount = 0;
		}else
			frameCount += 1;
		
		Vector3 upPos = this.transform.position;
		upPos.y = transform.position.y + deltaTime * upSpeed;
		this.transform.position = upPos;
		Vector3 sidePos = this.transform.position;
		sidePos.x = transform.position.x + randomValue * deltaTime * moveSpeed;
		this.transform.position = sidePos;
		// With the defaults, fading starts at y -12 and the object is removed above -9.5, so it
		// fades over 2.5 units of rise.
		if(transform.position.y > fadePoint){
			// Reading mesh.material gives this renderer its own material, so fading one point does
			// not affect the others.
			Color fadeColor = mesh.material.color;
			fadeColor.a = mesh.material.color.a - fadeSpeed * deltaTime;
			mesh.material.color = fadeColor;
		}
		if(transform.position.y > disappearPoint)
		Destroy(this.gameObject);
	}
	
	public virtual void Main () {} // for UnityScript
}
