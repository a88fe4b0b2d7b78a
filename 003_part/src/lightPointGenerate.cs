/*
 * Spawns bursts of light point prefabs while the player's anger is at least 300. A burst happens
 * on the first qualifying frame and then every intervalFrame+1 frames. Each point gets a random x,
 * a random y within the band, and a random uniform size.
 */
using UnityEngine;

[System.Serializable]
public class lightPointGenerate : MonoBehaviour {
	public int baseMassProduction = 5;									//大量発生の基本的な数
	public int intervalFrame = 180;									//発生の間隔
	public GameObject lightPoint;											//光の塊ながらのオブジェクト（Sphere）
	
	public int leftBound = 1;
	public int rightBound = 46;							//x軸の範囲
	public float upBound = -14;
	public float bottomBound = -16;						//y軸の範囲
	private GameObject obj;
	private int frameCount;												//フレームをカウントしたもの
	private int massProduction;
	private float reSize;
	
	public virtual void Start () {
		lightPoint = Resources.Load("Prefab/Town/LightPoint") as GameObject;
		// Starting at intervalFrame makes the first burst happen at once.
		frameCount = intervalFrame;
	}
	
	public virtual void Update () {
		// The early return also stops the frame counter, so the interval pauses while anger is
		// low.
		if (GlobalVariable.player.getAnger() < 300)
			return;
		
		if (frameCount == intervalFrame){
			massProduction = baseMassProduction + Random.Range(0, 1);
			
			for(int i = 0; i < massProduction; i++){
				obj = Instantiate(lightPoint) as GameObject;							//光体の出力
				// The integer overload excludes rightBound, so with the defaults x is 1 to 45.
				int lpX = Random.Range(leftBound, rightBound);
				Vector3 lpPos = obj.transform.position;
				lpPos.x = lpX;
				obj.transform.position = lpPos;
				float lpY = Random.Range(upBound, bottomBound);
				lpPos = obj.transform.position;
				lpPos.y = lpY;
				obj.transform.position = lpPos;
				
				// The same factor is used for x and y and z stays 1, so points scale evenly in the
				// plane.
				reSize = Random.Range(1f, 3f);
				obj.transform.localScale = new Vector3(reSize, reSize, 1);
			}
			frameCount =  0;
		}
		else
			frameCount += 1;									//次の発生までのカウント
	}
	
	public virtual void Main () {} // for UnityScript
}
