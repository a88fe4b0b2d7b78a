/*
 * Plays the level-up effect: Start calls the player's LevelUP once, then waits while autoDestroy
 * lifts this object to y = 10 and fades the scene's Guide object. After that,
 * recoverMapGUI.OpenGUI restores the map GUI and destroys this object.
 */
using UnityEngine;

// 升等畫面
[System.Serializable]
[RequireComponent(typeof(recoverMapGUI))]
public class levelUp : MonoBehaviour
{
	private Rect windowRect = new Rect(330, 220, 300, 200);     // 確認視窗
	private Rect buttonRect = new Rect(120, 155, 60, 40);       // 確認按鈕
	private GameObject guide;                                   // 找引導畫面

	private int speed = 10;                                     // 升降速度
	private bool start = false;
	private float yStartPoint;                                  // y軸起點
	private float yEndPoint = 10;                               // y軸終點

    // 開始執行 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator Start()
	{
		guide = GameObject.Find("Guide");                               // 找到引導畫面

		gameObject.name = "LevelUP";

		GlobalVariable.player.LevelUP();                                // 執行角色升等做的事

		yield return StartCoroutine(autoDestroy());                     // 執行並等待 - 自動刪除

		(gameObject.GetComponent(typeof(recoverMapGUI)) as recoverMapGUI).OpenGUI();            // 開啟GUI
    }

	// 自動刪除 system.Collections.IEnumerator
	public virtual System.Collections.IEnumerator autoDestroy()
    {
		while (!start) {
			Vector3 pos = transform.position;
			// y is clamped from 0 (yStartPoint is never set) to 10; at speed 10 a start at 0 takes
			// about one second, and only the guide fades, by roughly one alpha unit per second.
			pos.y = Mathf.Clamp(transform.position.y + Time.deltaTime * speed, yStartPoint, yEndPoint);

            transform.position = pos;

            Color guideColor = guide.renderer.material.color;          // 畫面漸漸淡出刪除
            guideColor.a -= Time.deltaTime;
            guide.renderer.material.color = guideColor;

            if (transform.position.y >= yEndPoint) {
                start = true;
            }
            yield return null;
        }
    }
}
