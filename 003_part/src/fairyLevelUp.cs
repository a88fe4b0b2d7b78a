/*
 * Shows a fixed confirmation window for a fairy level-up, redrawn on every OnGUI call until its
 * button is pressed. recoverMapGUI.OpenGUI then restores the map GUI and destroys this object,
 * which ends the window.
 */
using UnityEngine;

// 妖精升級獎評判
[System.Serializable]
[RequireComponent(typeof(recoverMapGUI))]
public class fairyLevelUp : MonoBehaviour
{
    public int eqIndex;                                     // 道具格子位置

    private Rect windowRect = new Rect(330, 220, 300, 200); // 確認視窗
    private Rect buttonRect = new Rect(120, 155, 60, 40);   // 確認按鈕座標
    public int tempLv;                                      // 妖精

    public virtual void Start()
    {
        gameObject.name = "FairyLevelUP";
    }

    // 創建GUI視窗
    public virtual void OnGUI()
    {
        // The Rect coordinates are in a scaled virtual space, so the matrix must be set before
        // anything is drawn.
        GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();      // 套用新比例
        GUI.Window(0, windowRect, EventWindow, "精靈等級提升");
    }

    public virtual void EventWindow(int windowID)
    {
        GUI.Label(new Rect(10, 30, windowRect.width - 20, 30), "妖精升級!!! 越來越有魅力~", GlobalVariable.labelStyle);

        if (GUI.Button(buttonRect, "確認", GlobalVariable.buttonStyle)) {
            (gameObject.GetComponent(typeof(recoverMapGUI)) as recoverMapGUI).OpenGUI();
        }
    }
}
