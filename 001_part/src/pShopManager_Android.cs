/*
 * Runs the Android in-app purchase flow as a state machine kept in pStep. At start it downloads
 * the product id list from the server, and a successful download initializes GoogleIAB billing.
 * The public methods that receive IAB results then drive the flow. A purchase runs PShop_Buy →
 * purchaseProduct → Purchase_Successful → serverCheckReceipt → queryInventory → UpdateProductList
 * → toConsumePurchase → serverCheckReceipt2 → consumeProduct → ConsumePurchase_Successful, which
 * reloads user data and products. The coroutines waitForSeconds and waitForBuyTimeout_Seconds are
 * started and stopped by name as watchdogs, and the second one forces wwwTimeOut when it runs out.
 * mode_GUI records whether the shop UI is open, and many branches differ on it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//處理事件
public class pShopManager_Android : MonoBehaviour
{
    //處理事件Step
    public enum pShopStep {
        /// <summary>
        /// none and wait are the idle steps; changeStep sets wait before every transition, and
        /// load_ShopUI returns to playerSelecetTime only from one of these two.
        /// </summary>
        none,
        playerSelecetTime, // 玩家可以挑選購買時間 state
        waitFor_ProcessOfPurchasing, // 等待購買處理
        lastTransaction, // 等待舊交易的處理
        wait,
        /// <summary>
        /// Entering wwwTimeOut through changeStep shows the network error and then loads the OP
        /// scene.
        /// </summary>
        wwwTimeOut
    }
    //是否SD遠端讀取步驟，狀態條件
    public enum wwwState {
        /// <summary>
        /// toLoad is only passed as a request to check_SD_state; the state fields themselves hold
        /// none, loading, loaded_OK or loaded_NG, and checkProductID waits for loaded_OK or
        /// loaded_NG.
        /// </summary>
        none,
        toLoad,
        loading,
        loaded_OK,
        loaded_NG,
        retryAgain,
        wait, // 間隔時間
    }

    #region 變數定義

    public pShopStep pStep; //處理事件Step
    /// <summary>
    /// True while the shop UI is open; ShopGUI_OnOff sets it and ExitShop clears it. When it is
    /// false, failures show no shop UI and billing is unbound once pending purchases are handled.
    /// </summary>
    private bool mode_GUI; //GUI模式

    // >> IAB V3-GoogleIAB.cs <<
    public wwwState load_SD_state; // loading 豚鼠管理系統(SD)
    public wwwState load_Store_state; // loading Android Store
    /// <summary>
    /// Sent with every purchase request; Start replaces this default with GlobalVariable.version.
    /// </summary>
    string googleDeveloperPayload = "galvorixTest";

    /// <summary>
    /// Product ids kept by initAllProductList from the server list; queryInventory asks the store
    /// about these ids.
    /// </summary>
    string[] allProductInfo;
    List<GooglePurchase> purchases;
    /// <summary>
    /// Both lists are replaced whole by UpdateProductList; positions in skus are what selectedIndex
    /// and the UI entries refer to.
    /// </summary>
    List<GoogleSkuInfo> skus;
    /// <summary>
    /// Holds the value last passed to gooleIAB_ConsumeProduct, a product id, which
    /// ConsumePurchase_Failed hands to InvalidPurchase.
    /// </summary>
    string presentPurchasesOrderID = string.Empty;
    /// <summary>
    /// Order ids rejected in this session; toConsumePurchase skips them, so a rejected purchase is
    /// not verified again on every inventory query.
    /// </summary>
    List<string> errorPurchasesOrderID;
    /// <summary>
    /// -1 means no selection; isAtSelectedRange rejects any value outside 0..skus.Count-1.
    /// </summary>
    int selectedIndex = -1;
    /// <summary>
    /// True only after verify_an2 answered OK or RETRY; ConsumePurchase_Failed uses it to decide
    /// whether to blacklist the purchase.
    /// </summary>
    bool isVerify_an2OK=false;

    private bool overSeconds; // 計數是否超過時間 
    /// <summary>
    /// Each flag is set false when its watchdog starts and true when it expires; callers test
    /// buyTimoutSeconds before StopCoroutine so they only stop a watchdog that is still running.
    /// </summary>
    private bool buyTimoutSeconds; // 購買計時
    /// <summary>
    /// Saved by pauseAGUN_Control(true) and restored by pauseAGUN_Control(false).
    /// </summary>
    private stateType oldState; //AGUN Control User State

    //Shop Script
    private pShopGUIManager pShopGUIScript;
    /// <summary>
    /// Created when first needed by check_pShopGUI and destroyed when the shop closes;
    /// pShopGUIScript is its pShopGUIManager component.
    /// </summary>
    private GameObject pShopGUI;

    #endregion

    void Awake()
    {
        this.name = "pShopManager";
        this.gameObject.AddComponent<GoogleIABEventListener> ();
    }

    // 初始化
    void Start ()
    {
        // mode_GUI is still false here, so if this download fails, check_SD_state only records
        // loaded_NG and shows nothing.
        check_SD_state(wwwState.toLoad);
        googleDeveloperPayload = GlobalVariable.version;
        errorPurchasesOrderID = new List<string>();
    }

    // 離開程式時關閉服務
    void OnApplicationQuit()
    {
        gooleIAB_ShutsDownBillingService();
    }

    #region 方法集 Method

    #region IEnumerator
    //載入user data PHP
    private IEnumerator serverReLoadUserData()
    {
        // The whole query string is Triple_DES-encoded: user id, local time as yyyy/MM/dd
        // HH:mm:ss, and token.
        string desText = encode("user_id=" + GlobalVariable.id +
            "&time=" + GlobalVariable.localTime.ToString("yyyy/MM/dd HH:mm:ss") +
            "&token=" + GlobalVariable.token);
        WWW loadingPhp = new WWW(GlobalVariable.serverDomainName + "user_data.php?str=" + desText);
        yield return loadingPhp;
        
        // A transport error becomes wwwTimeOut, which shows the network error and leaves for the
        // OP scene.
        if(!string.IsNullOrEmpty(loadingPhp.error)) 
        {
            Debug.LogWarning("serverReLoadUserData error : "+loadingPhp.error);
            changeStep(pShopStep.wwwTimeOut);
        } 
        else 
        {
            // kick is matched against the full text before the two-character prefix is tested.
            switch (loadingPhp.text) 
            {
            case "kick":
                GameObject.Find("Network").SendMessage("kickPlayer");
                yield break;
            }
            
            // A2 sends backOP to the Network object; any other reply is decoded and sent to its
            // load.
            switch (loadingPhp.text.Substring (0, 2)) 
            {
            case "A2":
                Debug.Log("未傳入user_id"); //GM 3
                GameObject.Find("Network").SendMessage("backOP");//返回大廳
                break;
            default:
                GameObject.Find("Network").SendMessage("load", Triple_DES.DecodeFunction(loadingPhp.text));
                break;
            }
        }
    }

    //校對收據
    private IEnumerator serverCheckReceipt (GooglePurchase  _purchase)
    {
        // Posts the encoded user id, original purchase JSON and signature to verify_an.php.
        string phpPath = GlobalVariable.serverDomainName + "verify_an.php";
        
        WWWForm form = new WWWForm();
        form.AddField("user_id",encode(GlobalVariable.id.ToString()));
        form.AddField("data",encode(_purchase.originalJson));
        form.AddField("signature",encode(_purchase.signature));

        WWW sendServer_VerifyReceipt_php = new WWW(phpPath, form);
        yield return sendServer_VerifyReceipt_php;

        if(!string.IsNullOrEmpty(sendServer_VerifyReceipt_php.error)) {
            Debug.LogWarning("sendServer_VerifyReceipt_php error : "+sendServer_VerifyReceipt_php.error);
            changeStep(pShopStep.wwwTimeOut);
        } else {
            
            Debug.Log("verify_an : "+sendServer_VerifyReceipt_php.text);
            // 中斷同步等待
            if(!buyTimoutSeconds) StopCoroutine("waitForBuyTimeout_Seconds");
            // Before this switch the purchase watchdog is stopped if it has not yet expired. OK
            // restarts it for 30 s and queries inventory, so UpdateProductList finds the purchase
            // that is still unconsumed and passes it to toConsumePurchase.
            switch (sendServer_VerifyReceipt_php.text) {
            case "OK":
                // 交易情況未確認 再次同步等待
                StartCoroutine("waitForBuyTimeout_Seconds",30);
                gooleIAB_QueryInventory();
                break;
            // Any other reply counts as a rejection: the loading object is removed and the
            // VerifyReceiptNG message shows the order id.
            default:
                Destroy(GameObject.Find("NowLoading2"));
                StartCoroutine(load_UI_VerifyReceiptNG(_purchase.orderId));
                break;
            }
        }
    }

    // 核對2次不成功要結束-delete 消耗物品
    private IEnumerator serverCheckReceipt2 (GooglePurchase  _purchase)
    {
        // Cleared on each call so ConsumePurchase_Failed only sees the outcome of this
        // verification.
        isVerify_an2OK=false;
        // Unlike verify_an, this request carries the user id and original JSON but no signature.
        string phpPath = GlobalVariable.serverDomainName + "verify_an2.php";
        
        WWWForm form = new WWWForm();
        form.AddField("user_id",encode(GlobalVariable.id.ToString()));
        form.AddField("data",encode(_purchase.originalJson));
        
        WWW sendServer_VerifyReceipt_php = new WWW(phpPath, form);
        yield return sendServer_VerifyReceipt_php;

        if(!string.IsNullOrEmpty(sendServer_VerifyReceipt_php.error)) {
            Debug.LogWarning("sendServer_VerifyReceipt_php2 error : "+sendServer_VerifyReceipt_php.error);
            changeStep(pShopStep.wwwTimeOut);
        } else {
            
            Debug.Log("verify_an2 : "+sendServer_VerifyReceipt_php.text);
            // OK and RETRY both mark verification passed and consume the product. NODATA falls
            // back to the full verify_an check. Any other reply blacklists the order and shows
            // VerifyReceiptNG.
            switch (sendServer_VerifyReceipt_php.text) {
            case "OK":
                isVerify_an2OK=true;
                gooleIAB_ConsumeProduct(_purchase.productId);
                break;
            case "NODATA":
                // 中斷同步等待
                if(!buyTimoutSeconds) StopCoroutine("waitForBuyTimeout_Seconds");
                    // 交易情況未確認 再次同步等待
                    StartCoroutine("waitForBuyTimeout_Seconds",30);
                    // Waits for serverCheckReceipt to finish. StopCoroutine by name then ends
                    // every toConsumePurchase on this component, including the one waiting on this
                    // verification.
                    yield return StartCoroutine (serverCheckReceipt (_purchase));
                StopCoroutine("toConsumePurchase");
                break;
            case "RETRY":
                isVerify_an2OK=true;
                gooleIAB_ConsumeProduct(_purchase.productId);
                break;
            default:
                // Blacklists the order, removes the loading object and sets the step to none
                // before the error message appears.
                InvalidPurchase(_purchase.orderId);
                StartCoroutine(load_UI_VerifyReceiptNG(_purchase.orderId));
                break;
            }
        }
    }

    // 等待秒數直到；結束
    private IEnumerator waitForSeconds (float _waitTimes)
    {
        // checkProductID starts this by name with 15 s and polls overSeconds so that it stops
        // waiting on slow loads.
        overSeconds = false; // 沒結束
        yield return new WaitForSeconds (_waitTimes); // 等待秒數直到；
        overSeconds = true; // 結束
    }
    // buy完成等待秒數直到；結束
    private IEnumerator waitForBuyTimeout_Seconds (float _waitTimes)
    {
        // Started by name with 30 s at each purchase or verification step; stopping it by name
        // cancels the timeout.
        buyTimoutSeconds=false;
        yield return new WaitForSeconds (_waitTimes); // 等待秒數直到；
        buyTimoutSeconds = true; // 結束
        // Reaching expiry always ends in the network error and a move to the OP scene, whatever
        // step was active.
        changeStep(pShopStep.wwwTimeOut);
    }

    #endregion

    #region 內部方法 Private Method

    // Initial all product SKU
    private string[] initAllProductList(string  _source)
    {
        // The source is split on ';', the prefix is removed from each entry, and only entries
        // containing iabv3 are kept. Example: "productIdentifiers=a.iabv3.x;b" → ["a.iabv3.x"].
        string[] array1 = _source.Split (';');
        List<string> L2 = new List<string>();
        // 2013.7.2修改驗證code，將不相干的字串replace為空白
        for (int i=0; i<array1.Length; i++) {
            array1[i]= array1[i].Replace("productIdentifiers=",string.Empty);
            if (array1[i].Contains("iabv3"))
                L2.Add(array1[i]);
        }
        return L2.ToArray();
    }

    // 取商品標題
    private string[] getProductListTitle( List<GoogleSkuInfo>  _skus)
    {
        // A null list gives an empty array, so the board gets no entries when the store never
        // answered.
        if (_skus == null) return new string[0];
        string[] array = new string[_skus.Count];
        for (int i=0;i<array.Length;i++) 
        {
            array[i] = _skus[i].description;
        }
        return array;
    }

    // 取商品價格
    private string[] getProductListPrice( List<GoogleSkuInfo>  _skus)
    {
        // Built the same way as the title array, so index i of both arrays is skus[i], matching
        // the UI entry index to selectedIndex.
        if (_skus == null) return new string[0];
        string[] array = new string[_skus.Count];
        for (int i=0; i<array.Length; i++) 
        {
            array[i]= _skus[i].formattedPrice;
        }
        return array;
    }

    // Check all Info From Server or Store
    private IEnumerator checkProductID ()
    {
        // Stops any server download in flight and resets both states to none, so the waits below
        // begin fresh. check_SD_state(toLoad) then restarts the chain: server list, billing init,
        // inventory.
        StopCoroutine ("load_ProductID_FromServer"); // 停止 SD 遠端讀取
        load_SD_state = wwwState.none;
        load_Store_state = wwwState.none;

        pShopGUIScript.NowLoading_small(true);

        // One 15 s budget covers both waits; once overSeconds turns true, both loops fall through
        // even if a state is still loading.
        StartCoroutine ("waitForSeconds",15f); // 等待秒數直到； 15sec
        check_SD_state (wwwState.toLoad); // 檢查原由

        // 等待遠端處理或 > 對方嚴重回應遲緩，切斷連線
        while (load_SD_state != wwwState.loaded_OK && load_SD_state != wwwState.loaded_NG&& !overSeconds) 
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

         // 等待 Android Store 處理或 > 對方嚴重回應遲緩，切斷連線
        while (load_Store_state != wwwState.loaded_OK && load_Store_state != wwwState.loaded_NG && !overSeconds) 
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        
        // StopCoroutine by name ends every waitForSeconds on this component.
        StopCoroutine ("waitForSeconds"); // 停止等待倒數
        pShopGUIScript.NowLoading_small(false);
    }

    // 隔開關閉購物後重新進購物
    private void resetToPlayerSelection()
    {
        // With the selection cleared, later purchase results fail isAtSelectedRange and take their
        // non-selection branches.
        selectedIndex = -1;
        
        changeStep(pShopStep.playerSelecetTime);
        // The GUI script is only used when the UI object exists.
        if (pShopGUI!=null)
            pShopGUIScript.NowLoading_small(false);
    }

    // 重讀資訊
    private IEnumerator resetAllInfo ()
    {
        // Reloads the server and store lists, then resumes control and returns to selection;
        // load_UI_VerifyReceiptNG uses it while the shop is open.
        yield return StartCoroutine (checkProductID ());
        pauseAGUN_Control (false);
        // Next : Player Selection Mode
        resetToPlayerSelection ();
    }

    // ---- 暫停AGUN控制器 狀態 ----
    // 切換為 stateType.暫停
    private void pauseAGUN_Control (bool _bool)
    {
        // A second pause keeps the first saved state, because the state is saved only when not
        // already paused; resuming restores whatever oldState holds.
        if (_bool) {
            if (GlobalVariable.state != stateType.暫停) {
                oldState = GlobalVariable.state;
                GlobalVariable.state = stateType.暫停;
            }
        } else {
            GlobalVariable.state = oldState;
        }
    }

    // 選擇範圍內
    private bool isAtSelectedRange()
    {
        // A null skus list means no product data has arrived, so nothing is in range. Example:
        // with 3 skus, indices 0..2 pass, while -1 and 3 fail.
        int length;
        if (skus == null) 
        {
            length = -1;
        }
        else 
        {
            length = skus.Count;
        }

        if (length == -1) return false;
        
        return (selectedIndex >= 0 && selectedIndex < length);
    }

    //從JSON取出OrderID
    private string getOrderIDFromJson (string  _json)
    {
        // Splits on commas, then on colons, and strips the first and last characters of the value.
        // Example: "orderId":"ABC.1" → "ABC.1". Returns empty if no field contains orderId.
        string[] array1 = _json.Split (',');
        string id = string.Empty;
        foreach (string str in array1) {
            if (str.Contains("orderId")) {
                string[] array2 = str.Split (':');
                id = array2[1].Substring (1, array2[1].Length-2);
                break;
            }
        }
        
        return id;
    }

    // 從List移除Invalid Purchase,多的當次fake purchase orderId List
    private void InvalidPurchase (string  _orderID)
    {
        // Adds the id only if it is not already listed, then removes the loading object, resumes
        // control and drops the step to none.
        if(!errorPurchasesOrderID.Contains(_orderID)) errorPurchasesOrderID.Add(_orderID);
        del_NowLoading();
        changeStep(pShopStep.none);
    }
    #endregion

    #region encode/decode
    // 編碼
    private string encode(string _data)
    {
        // Both helpers turn null into an empty string before the Triple_DES call.
        return Triple_DES.EncodeFunction (_data == null ? string.Empty : _data);
    }
    // 解碼
    private string decode(string _data)
    {
        return Triple_DES.DecodeFunction (_data == null ? string.Empty : _data);
    }
    #endregion
    #region  GoogleIAB段
    // Initial billing
    private void gooleIAB_InitBilling ()
    {
        // The seven parts are joined in order bm1 to bm7, and the joined string is passed to
        // GoogleIAB.init.
        string bm1 = "GOOGLE_PLAY_PUBLIC_KEY_PART_1";
        string bm2 = "GOOGLE_PLAY_PUBLIC_KEY_PART_2";
        string bm3 = "GOOGLE_PLAY_PUBLIC_KEY_PART_3";
        string bm4 = "GOOGLE_PLAY_PUBLIC_KEY_PART_4";
        string bm5 = "GOOGLE_PLAY_PUBLIC_KEY_PART_5";
        string bm6 = "GOOGLE_PLAY_PUBLIC_KEY_PART_6";
        string bm7 = "GOOGLE_PLAY_PUBLIC_KEY_PART_7";
        GoogleIAB.init(bm1+bm2+bm3+bm4+bm5+bm6+bm7);
    }

    // 離開關閉服務
    private void gooleIAB_ShutsDownBillingService ()
    {
        GoogleIAB.unbindService ();
    }

    // QueryInventory From Google IAB v3.現在買了哪些服務
    private void gooleIAB_QueryInventory()
    {
        // Asks the store about the ids in allProductInfo; UpdateProductList is the entry point for
        // the result.
        GoogleIAB.queryInventory (allProductInfo);
    }

    // 購買物
    private void gooleIAB_PurchaseProduct (string  _productId)
    {
        GoogleIAB.purchaseProduct (_productId, googleDeveloperPayload);
    }

    // CunsumeProdct -> 完成訂單停止交易
    private void gooleIAB_ConsumeProduct (string  _productId)
    {
        // Recorded before consuming so ConsumePurchase_Failed knows which id to blacklist.
        presentPurchasesOrderID = _productId;
        GoogleIAB.consumeProduct (_productId);
    }

    // 預防 Android Store 無法連線,搜尋option 還是有舊的GooglePlayStore Connect
    private void IABSupported()
    {
        // Once billing is available, inventory is queried at once; this is what moves
        // load_Store_state out of loading.
        gooleIAB_QueryInventory();
    }

    // 預防 Android Store 無法連線
    private void IABNotSupported (string error)
    {
        // Only while the shop UI is open: both loads are marked failed so checkProductID stops
        // waiting, billing is unbound and the Unavailable message is shown. With the UI closed
        // nothing happens.
        if (mode_GUI) {
            load_SD_state=load_Store_state=wwwState.loaded_NG;
            gooleIAB_ShutsDownBillingService ();
            StartCoroutine (load_IAB_V3_Unavailable ());
        }
        
    }

    // 更新 Product List,入口
    public void UpdateProductList(Hashtable _productList)
    {
        // The Hashtable must hold a List<GooglePurchase> under purchases and a List<GoogleSkuInfo>
        // under skus; the casts throw for other types.
        purchases = (List<GooglePurchase>)_productList["purchases"];
        skus = (List<GoogleSkuInfo>)_productList["skus"];

        // Only a load that is still pending is marked done; later inventory queries from the
        // purchase flow leave the state unchanged.
        if(load_Store_state==wwwState.loading)	load_Store_state=wwwState.loaded_OK;
        
        //購買程序只會執行QueryInventory方法
        if(!buyTimoutSeconds) StopCoroutine("waitForBuyTimeout_Seconds");
        // Any owned, unconsumed purchase starts toConsumePurchase. With none and the shop closed,
        // billing is unbound.
        if(purchases.Count>0)
        {
            StartCoroutine("toConsumePurchase");
        }
        else if(!mode_GUI)
	    {
            gooleIAB_ShutsDownBillingService();
	    } 
    }
	
    // OBB等待Error
    public void GetProductListRequestFailed()
    {
        // An empty list instead of null gives the UI no products, and loaded_NG releases the wait
        // in checkProductID.
        skus = new List<GoogleSkuInfo>();
        load_Store_state = wwwState.loaded_NG;
    }

    // 消費物品Successful
    public IEnumerator ConsumePurchase_Successful(GooglePurchase _purchase)
    {
        // A valid selection means the consume completed a purchase made in this shop session: user
        // data and the product list are reloaded and selection resumes. Otherwise, during
        // lastTransaction, it completed a pending purchase: the UI closes if the shop is not open
        // and the step returns to none.
        if (isAtSelectedRange()) {
            // 中斷同步等待
            if(!buyTimoutSeconds) StopCoroutine("waitForBuyTimeout_Seconds");
            // 交易情況未確認 再次同步等待
            StartCoroutine("waitForBuyTimeout_Seconds",30);
            // 抓使用者資料
            yield return StartCoroutine(serverReLoadUserData());
            // >> UI 重塑數字
            pShopGUIScript.ReShow_OwnedPCoins ();
            // >> 就緒
            yield return StartCoroutine(checkProductID()); // 2013.7.9 每次購買後更改為上下架同步
            //更新
            resetToPlayerSelection(); 
        } 
        else if (pStep == pShopStep.lastTransaction) {
            // 關閉購物視窗
            if (!mode_GUI && pShopGUI!=null) Destroy(pShopGUI);
            del_NowLoading();
            // 沒有進行交易
            changeStep(pShopStep.none);
        }
    }

    // 消費物品fail
    public void ConsumePurchase_Failed()
    {
        // If verify_an2 passed, the failure only ends the step; otherwise the consumed id is
        // blacklisted first.
        if(isVerify_an2OK)
        {
            changeStep(pShopStep.none);
        }
        else
        {
            //>> 無法驗證的購買或已退款的購買請求。
            InvalidPurchase(presentPurchasesOrderID);
            changeStep(pShopStep.none);
        }
        // 中斷同步等待
        if(!buyTimoutSeconds) StopCoroutine("waitForBuyTimeout_Seconds");
    }

    // 購買Successful
    public void Purchase_Successful(GooglePurchase purchase)
    {
        // 中斷同步等待
        if (!buyTimoutSeconds) StopCoroutine ("waitForBuyTimeout_Seconds");
        // The returned product must match the selected sku; a mismatch or a lost selection shows
        // message 4, which then resets selection.
        if (isAtSelectedRange()) {
            if (string.Equals (purchase.productId, skus [selectedIndex].productId)) {
                // 交易情況未確認 再次同步等待
                StartCoroutine ("waitForBuyTimeout_Seconds", 30);
                // The server checks the receipt before any consume, under a fresh 30 s watchdog.
                StartCoroutine(serverCheckReceipt(purchase)); // 由server 判斷是否正確收據後consume
            } else {
                StartCoroutine(load_UI_ShowMessage(4)); // 購買故障請重購
            }
        } else {
            StartCoroutine(load_UI_ShowMessage(4)); // 購買故障請重購
        }
    }

    // 購買Unsuccessful
    public void Purchase_Unsuccessful (string  error)
    {
        // 中斷同步等待
        if(!buyTimoutSeconds) StopCoroutine("waitForBuyTimeout_Seconds");
        // Message 8 is chosen only when the error text contains "User canceled".
        if (error.Contains ("User canceled"))
            StartCoroutine (load_UI_ShowMessage (8)); // 使用者取消
        else
            StartCoroutine (load_UI_ShowMessage (4)); // 購買故障請重購
    }

    // 消費物品 <<  buyProduct -> ID check -> serverVerifyReceipt+
    private IEnumerator toConsumePurchase ()
    {
        // Handles at most one purchase per run: the first order not blacklisted is verified, and
        // the loop then breaks.
        bool isCheckReceipt = false;
        foreach (GooglePurchase unConsumePurchas in purchases) {
            if(!errorPurchasesOrderID.Contains(unConsumePurchas.orderId))
            {
                isCheckReceipt = true;
                Debug.Log("To Validate unfinish Purchases :" + unConsumePurchas.orderId);
                // lastTransaction shows the pending-transaction message and is the step the wait
                // loop below watches.
                changeStep(pShopStep.lastTransaction);
                // 交易情況未確認 再次同步等待
                StartCoroutine("waitForBuyTimeout_Seconds",30);
                StartCoroutine (serverCheckReceipt2 (unConsumePurchas));
                // Waits until verification or consume moves the step off lastTransaction, or until
                // the 30 s watchdog expires.
                while(pStep == pShopStep.lastTransaction && !buyTimoutSeconds)
                {
                    yield return null;
                }
                yield return new WaitForEndOfFrame();
                StopCoroutine("waitForBuyTimeout_Seconds");
                // 不在購物介面時重新查詢，處理下一筆未完成交易
                if (!mode_GUI) gooleIAB_QueryInventory();
                break;
            }
        }
        // No order was verified (the list was empty or all were blacklisted) and the shop is
        // closed, so billing is unbound.
        if (!isCheckReceipt && !mode_GUI) gooleIAB_ShutsDownBillingService ();
    }
    #endregion

    #region 外部方法 Public Method

    // 方法內外部呼叫
    public bool CanBuy()
    {
        // Buying is allowed only while the shop is open and waiting for the player's choice.
        return pStep == pShopStep.playerSelecetTime && mode_GUI;
    }

    // 方法外部呼叫
    public void ExitShop()
    {
        mode_GUI = false;
    }

    // 購買指定商品
    public void PShop_Buy (int _index)
    {
        // changeStep starts the 30 s purchase watchdog before the index is checked.
        changeStep(pShopStep.waitFor_ProcessOfPurchasing);
        selectedIndex = _index;
        // An index outside skus shows message 4 instead of sending a purchase request.
        if (isAtSelectedRange())
            gooleIAB_PurchaseProduct(skus[selectedIndex].productId);
        else
            StartCoroutine(load_UI_ShowMessage(4)); // 購買故障請重購
    }

    // 方法外部呼叫
    // >> Update()
    public IEnumerator ShopGUI_OnOff(bool opened)
    {
        // Opening reloads user data before building the UI. Closing sets the step to wait, clears
        // the selection, unbinds billing and destroys the UI after the frame ends.
        mode_GUI = opened;
        if (opened) {
            yield return StartCoroutine(serverReLoadUserData());
            StartCoroutine("load_ShopUI");
        } else {
            changeStep(pShopStep.wait);
            selectedIndex = -1;
            gooleIAB_ShutsDownBillingService();
            yield return new WaitForEndOfFrame();
            if (pShopGUI != null) Destroy(pShopGUI);
        }
    }
    #endregion

    #region 【IEnumerator】GUI顯示讀取處理
    // 初始購物畫面
    private IEnumerator load_ShopUI ()
    {
        // The UI must exist before NowLoading_small is called; the board is filled only after
        // checkProductID finishes or times out.
        check_pShopGUI ();
        pShopGUIScript.NowLoading_small(true);
        // 讀取資訊be
        yield return StartCoroutine(checkProductID());
        // 初始畫面
        yield return StartCoroutine (pShopGUIScript.InitalBoard (getProductListTitle (skus), getProductListPrice (skus)));

        // 尚未進入其他步驟時回到玩家選擇
        if (pStep == pShopStep.wait || pStep == pShopStep.none) resetToPlayerSelection ();
    }

    // NG ex.NetworkError
    private IEnumerator load_UI_NetworkErrorMessage ()
    {
        // Pauses control, shows the error, then always loads the OP scene.
        pauseAGUN_Control (true);
        check_pShopGUI ();

        // 顯示錯誤行為
        yield return StartCoroutine(pShopGUIScript.NetworkErrorMessage (string.Empty, string.Empty));

        // 自動離開
        Application.LoadLevel("OP");
    }
    // Verify Receipt NG
    private IEnumerator load_UI_VerifyReceiptNG (string  _orderID)
    {
        // After the message, an open shop reloads everything; a closed shop resumes control and
        // retries remaining pending purchases.
        pauseAGUN_Control (true);
        check_pShopGUI ();

        // 顯示錯誤行為
        yield return StartCoroutine(pShopGUIScript.NetworkErrorMessage ("VerifyReceiptNG",_orderID));

        // Next : Exit Shop
        if (mode_GUI) {
            StartCoroutine(resetAllInfo());
        } else {
            pauseAGUN_Control (false);
            // 未完成的交易處理
            if (pStep == pShopStep.lastTransaction) {
                // Set directly instead of through changeStep, so no step coroutine starts.
                pStep = pShopStep.none;
                // 再執行一次把未完成的交易做掉
                gooleIAB_QueryInventory();
            }
        }
    }
    // GoogleV3Unavailable
    private IEnumerator load_IAB_V3_Unavailable ()
    {
        check_pShopGUI ();
        // 顯示錯誤行為
        yield return StartCoroutine(pShopGUIScript.NetworkErrorMessage ("Unavailable",string.Empty));
    }
    // lastTransaction
    private IEnumerator load_UI_FinishLastTransaction ()
    {
        // Passes message 2 when the shop is open and 1 when it is closed.
        pauseAGUN_Control (true);
        check_pShopGUI ();
        // > 最後交易執行中
        yield return StartCoroutine(pShopGUIScript.LoadingAndShowMessage(mode_GUI?(byte)2 : (byte)1));
    }

    // 顯示文字行為 Show Message
    private IEnumerator load_UI_ShowMessage (byte _type)
    {
        check_pShopGUI ();
        // > 顯示狀況
        yield return StartCoroutine(pShopGUIScript.LoadingAndShowMessage(_type));
        // Every message shown through here returns to player selection afterwards.
        resetToPlayerSelection ();
    }

    // 確認商店，如果為空就會載入
    private void check_pShopGUI ()
    {
        // Loads the PlatinumShopUI prefab only when no instance exists, so repeated calls reuse
        // one UI.
        if (pShopGUI == null) {
            pShopGUI = Instantiate(Resources.Load("galvorix/Prefab/PlatinumShopUI")) as GameObject;
            pShopGUIScript = pShopGUI.GetComponent<pShopGUIManager>();
        }
    }
    // 刪除 no loading
    private void del_NowLoading()
    {
        // Removes the NowLoading2 object by name and restores the saved controller state.
        Destroy(GameObject.Find("NowLoading2"));
        pauseAGUN_Control(false);
    }
    #endregion

    #region 切換步驟
    private void changeStep(pShopStep _next) 
    {
        // pStep becomes wait first and each case then sets the target. Example: changeStep(none) →
        // wait → none, with no coroutine started.
        pStep = pShopStep.wait;
        
        switch (_next) 
        {
        case pShopStep.waitFor_ProcessOfPurchasing :
            pStep = pShopStep.waitFor_ProcessOfPurchasing;
            // 等待秒數直到；
            StartCoroutine("waitForBuyTimeout_Seconds",30); 
            break;
        case pShopStep.wwwTimeOut:
            StartCoroutine(load_UI_NetworkErrorMessage());
            pStep=_next;
            break;
        case pShopStep.lastTransaction :
            StartCoroutine(load_UI_FinishLastTransaction());
            pStep = _next;
            break;
        default :
            pStep = _next;
            break;
        }
    }
    #endregion
    #endregion

    #region  全球時間，是否SD遠端讀取
    // 載入權限 [自定義值進行判斷]，遠端讀取SD卡，之前沒用隱藏商品會出錯(2013.7.26 改善Utility.php)
    private void check_SD_state(wwwState _next)
    {
        // toLoad starts the download. loaded_OK puts the store load into loading and initializes
        // billing. loaded_NG also ends the store load and times out, but only while the shop UI is
        // open. Other values do nothing.
        switch (_next)
        {
            case wwwState.toLoad:
                load_SD_state = wwwState.loading;
                StartCoroutine("load_ProductID_FromServer");
                break;
            case wwwState.loaded_OK:
                load_SD_state = wwwState.loaded_OK;
                load_Store_state = wwwState.loading;
                gooleIAB_InitBilling(); // 顯示Android 付費商店
                break;
            case wwwState.loaded_NG:
                load_SD_state = wwwState.loaded_NG;
                if (mode_GUI)
                {
                    StopCoroutine("waitForSeconds");
                    load_Store_state = wwwState.loaded_NG; // 2013.8.24更改為終止Store取出
                    changeStep(pShopStep.wwwTimeOut);
                }
                break;
        }
    }

    // 取得購買SDK權限表
    private IEnumerator load_ProductID_FromServer()
    {
        // The IAP table reply is Triple_DES-decoded and reduced to iabv3 ids before billing
        // starts.
        string path = GlobalVariable.serverDomainName + "define.php?table=IAP";

        WWW loadingPhp = new WWW(path);
        yield return loadingPhp;
        if (!string.IsNullOrEmpty(loadingPhp.error))
        {
            Debug.LogWarning("loadFromWWW error : " + loadingPhp.error);
            check_SD_state(wwwState.loaded_NG);
        }
        else
        {
            string getText = Triple_DES.DecodeFunction(loadingPhp.text);
            allProductInfo = initAllProductList(getText);
            check_SD_state(wwwState.loaded_OK);
        }
    }
    #endregion


}
