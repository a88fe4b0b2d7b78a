/*
 * Returns control to whichever map is present by setting its GuiOnOff and eventDone flags, then
 * destroys the event object it is attached to; the event scripts call it as their last step.
 */
using UnityEngine;

// 事件結束後恢復地圖GUI
[System.Serializable]
public class recoverMapGUI : MonoBehaviour
{
    private GameObject obj;                                             // 地圖物件
    private float characterPosY = 7;                                    // 角色Y起點
    private float endPosY = 45;                                         // 角色Y終點
    private float characterScaleX = 1;                                  // 角色X縮放起點
    private float endScaleX = 25.6f;                                    // 角色X縮放終點
    private float percent;

    // 開啟地圖GUI並刪除自己
    public virtual void OpenGUI()
    {
        // The leading slash limits the search to a root-level Map, and the tutorial map is tried
        // only when none exists; with neither map present, the object is still destroyed.
        if (GameObject.Find("/Map")) {
            obj = GameObject.Find("/Map");
            obj.GetComponent<Map>().GuiOnOff = true;
            obj.GetComponent<Map>().eventDone = true;
        }
        else if (GameObject.Find("Tutorial Map")) {
            obj = GameObject.Find("Tutorial Map");
            obj.GetComponent<Tutorial_Map>().GuiOnOff = true;
            obj.GetComponent<Tutorial_Map>().eventDone = true;
        }

        GameObject.Destroy(gameObject);
    }

    // 角色回到地圖
    public virtual void characterArise()
    {
        OpenGUI();
    }
}
