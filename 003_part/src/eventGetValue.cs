/*
 * Shows a floating value popup: Start takes the scene's Guide, White and Black objects, prefixes
 * each name with this object's name, colors the two text meshes and puts effectValue on both. It
 * then waits on autoDestroy, which lifts this object and fades all three each frame. Finally it
 * either hands off to the required recoverMapGUI or destroys itself.
 */
using UnityEngine;

// 主角或妖精在做數值變動的GUI
[System.Serializable]
[RequireComponent(typeof(recoverMapGUI))]
public class eventGetValue : MonoBehaviour
{
    public string effectValue;                                          // 數值文字
    public bool needRecoverGUI = true;                                  // 判定角色是否需要回到冒險模式

    private GameObject guide;                                           // 找引導畫面
    private TextMesh black_text;                                        // 後方黑色文字
    private TextMesh white_text;                                        // 前方白色文字
    private int speed = 10;                                             // 升降速度
    private float yStartPoint;                                          // Y軸起點
    private float yEndPoint = 10;                                       // Y軸終點
    private bool start = false;

    public virtual System.Collections.IEnumerator Start()
    {
        guide = GameObject.Find("Guide");                                   // 找到引導畫面

        // With this object's name as a prefix, later Find("Guide") calls no longer match this
        // object; White and Black below are renamed the same way.
        guide.name = gameObject.name + guide.name;

        white_text = GameObject.Find("White").GetComponent(typeof(TextMesh)) as TextMesh;   // 找TextMesh - 白色
        white_text.gameObject.name = gameObject.name + white_text.gameObject.name;          //設定物件名
        white_text.gameObject.renderer.material.color = Color.white;                        //設定物件字體顏色

        black_text = GameObject.Find("Black").GetComponent(typeof(TextMesh)) as TextMesh;   // 找TextMesh - 黑色
        black_text.gameObject.name = gameObject.name + black_text.gameObject.name;
        black_text.gameObject.renderer.material.color = Color.black;

        white_text.text = effectValue;
        black_text.text = white_text.text;

        yield return StartCoroutine(autoDestroy());                         // 執行並等待 - 自動刪除

        // OpenGUI also destroys this object, so both branches end the popup.
        if (needRecoverGUI == true) {
            gameObject.GetComponent<recoverMapGUI>().OpenGUI();
        }
        else {
            GameObject.Destroy(gameObject);
        }
    }

    // 自動刪除
    public virtual System.Collections.IEnumerator autoDestroy()
    {
        while (!start) {
            Vector3 pos = transform.position;
            // yStartPoint is never set, so y is clamped to the range 0 through 10; from y = 0 at
            // speed 10 the rise takes about one second.
            pos.y = Mathf.Clamp(transform.position.y + Time.deltaTime * speed,      // 等待Y軸逐步抬升
                                yStartPoint, yEndPoint);

            transform.position = pos;

            Color guideColor = guide.renderer.material.color;                                                  // 畫面逐漸透明化
            // Alpha falls by about one per second, so the guide and both texts fade out over that
            // same second.
            guideColor.a -= Time.deltaTime;
            guide.renderer.material.color = guideColor;

            Color whiteColor = white_text.gameObject.renderer.material.color;
            whiteColor.a -= Time.deltaTime;
            white_text.gameObject.renderer.material.color = whiteColor;

            Color blackColor = black_text.gameObject.renderer.material.color;
            blackColor.a -= Time.deltaTime;
            black_text.gameObject.renderer.material.color = blackColor;

            // 至上邊緣
            if (transform.position.y >= yEndPoint) {
                start = true;
            }

            yield return null;
        }
    }
}
