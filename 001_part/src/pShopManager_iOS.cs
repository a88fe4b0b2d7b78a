/*
 * Keeps a pShopStep and mode_GUI with the same CanBuy and ExitShop rules as the Android manager;
 * only ExitShop writes mode_GUI, and only false, so CanBuy returns false.
 */
using UnityEngine;

//處理事件
public class pShopManager_iOS : MonoBehaviour
{
    //處理事件Step
    public enum pShopStep {
        none,
        playerSelecetTime, // 玩家可以挑選購買時間 state
        waitFor_ProcessOfPurchasing, // 等待購買處理
        lastTransaction, // 等待舊交易的處理
        wait,
        wwwTimeOut
    }
    
    #region 變數定義

    //處理事件Step
    public pShopStep pStep;

    //GUI是否顯示模式
    private bool mode_GUI;

    #endregion

    #region 方法集 Method

    #region 外部方法 Public Method

    // 方法內外部呼叫
    public bool CanBuy()
    {
        return pStep == pShopStep.playerSelecetTime && mode_GUI;
    }

    // 方法外部呼叫
    // >> Update()
    public void ExitShop()
    {
        mode_GUI=false;
    }
    
    // IPA3版才支援
    public void PShop_Buy (int _index)
    {
        
    }

    #endregion

    #endregion
}
