/*
 * Holds one int index per buy button; SetIndex overwrites it and GetIndex returns it.
 */
using UnityEngine;

public class pShop_BuyIndex : MonoBehaviour {
    int buyIndex; //鎖定資訊ID index
	
    // >> (For等商品註冊個數BtnBuy)
    public void SetIndex (int _id)
    {
        buyIndex = _id; // == pShopManager_Android.skus[_index]
    }
    public int GetIndex ()
    {
        return buyIndex;
    }
}
