/*
 * Awake renames its object to "pShopManager", attaches a pShopManager_Android and removes this
 * component. Its other members load the PlatinumShopUI prefab on demand, run InitalBoard with
 * empty lists while a loading indicator shows, and destroy the UI when the shop is closed.
 */
using UnityEngine;
using System.Collections;

public class pShopManager : MonoBehaviour {
    #region gui
    pShopGUIManager pShopGUIScript;
    GameObject pShopGUI;
    #endregion

    void Awake() {
        gameObject.name = "pShopManager";
        gameObject.AddComponent<pShopManager_Android>();
        Destroy(this);
    }

    #region from mono
    //輸出物品是否可以購買
    public bool CanBuy() {
        return pShopGUI != null ? true : false;
    }

    public void ExitShop() {
    }

    public void PShop_Buy(int _index) {
    }
    #endregion

    #region gui
    public void ShopGUI_OnOff(bool opened) {
        if (opened) {
            StartCoroutine("load_ShopUI");
        } else {
            if (pShopGUI != null) {
                Destroy(pShopGUI);
            }
        }
    }

    IEnumerator load_ShopUI() {
        check_pShopGUI();
        pShopGUIScript.NowLoading_small(true);
        yield return StartCoroutine(pShopGUIScript.InitalBoard(new string[] {}, new string[] {}));
        // The indicator is hidden only if the UI object still exists once the board setup
        // finishes.
        if (pShopGUI != null) {
            pShopGUIScript.NowLoading_small(false);
        }
    }

    void check_pShopGUI() {
        if (pShopGUI == null) {
            pShopGUI = Instantiate(Resources.Load("galvorix/Prefab/PlatinumShopUI")) as GameObject;

            pShopGUIScript = pShopGUI.GetComponent<pShopGUIManager>();
        }
    }
    #endregion
}
