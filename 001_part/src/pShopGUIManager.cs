/*
 * Builds and runs the platinum shop screen. InitalBoard scales the layout rects to the screen,
 * fits the product camera's viewport to the drag area, builds the backdrop, coin count, cancel
 * button and a two-column grid of product entries, and works out how far that camera may scroll.
 * Update does nothing until that grid exists and pShop_ManageScript.CanBuy() is true. It then
 * scrolls the product camera by dragging, turns a press and release on a buy button into
 * command_Buy, and a press and release inside rect_Cancel into command_Return. The public
 * coroutines show status and error panels; an error panel blocks all shop input through
 * bool_NetworkError until a mouse release.
 */
using UnityEngine;
using System.Collections;

public class pShopGUIManager : MonoBehaviour {
    /// <summary>
    /// Design resolution. InitalBoard replaces it with GlobalVariable.nativeResolution before
    /// computing the scale factors.
    /// </summary>
    Vector2 resolution = new Vector2(960, 640);

    Camera pShop_baseCamera;
    Camera pShop_ProductCamera;

    pShopManager_Android pShop_ManageScript;
    galvorixTextureData textureData;
    BattleGUI_ButtonOnOff gui_button_Buy;
    BattleGUI_ButtonOnOff gui_button_Cancel;
    InputTouchOrMouse inputControl;

    string sellingString = "售價：";

    string errorMessageString = "連線發生錯誤，請至網路訊號良好的地方再試一次。\nConnection error occurred.\nTry again where signal is strong.";
    string transactionProcessingString = "交易正在處理中，請稍候。\nTransaction is being processed, please wait..";
    string lastTransactionMessageString = "發現尚未完成的交易，正在處理中，請稍候。\nFind yet completed the transaction \nis being processed, please wait..";
    string verifyReceiptNGMessageString = "購買發生錯誤，請與客服人員聯繫。\nPurchased an error, please contact Customer Care.";
    string selectErrorMessageString = "購買發生錯誤，交易已取消。\nPurchased an error, the transaction was canceled.";
    string cancelTransactionMessageString = "交易已取消。\nTransaction has been canceled.";
    string billingServiceUnavailableMessageString = "Google Play版本不支援應用程式內購。\nGoogle Play service doesn't support IAB version 3.";

    string nullProductString = "暫無物品販售。";
    /// <summary>
    /// Two-texture sets handed to BattleGUI_ButtonOnOff.SetTexture for the buy and cancel buttons.
    /// </summary>
    string[] path_button_buy = new string[] { "galvorix/Texture/UI/PlatinumShop/buy", "galvorix/Texture/UI/PlatinumShop/buy_hover" };
    string[] path_button_cancel = new string[] { "Texture/UI/Common/Button/cancel", "Texture/UI/Common/Button/cancel_hover" };

    /// <summary>
    /// Added once, at the end of InitalBoard, to the whole board's local position.
    /// </summary>
    Vector3 all_Offset = new Vector3(0f, 100f, 0f);

    /// <summary>
    /// Grid layout for entries. Column is count % 2 and row is count / 2, so entry 0 sits at
    /// (-21.25, 7.6), entry 1 at (21.25, 7.6) and entry 2 at (-21.25, -6.1).
    /// </summary>
    Vector2 product_StartPosition = new Vector2(-21.25f, 7.6f);
    Vector2 product_Position_Gap = new Vector2(42.5f, 13.7f);

    /// <summary>
    /// The base rects are in design-resolution pixels with a top-left origin and are never changed.
    /// The public copies are rescaled in InitalBoard and used for every input hit test.
    /// </summary>
    Rect baseRect_DragRect = new Rect(50, 160, 860, 370);
    public Rect rect_DragRect = new Rect(50, 160, 860, 370);

    Rect baseRect_Cancel = new Rect(725, 535, 200, 65);
    public Rect rect_Cancel = new Rect(725, 535, 200, 65);

    /// <summary>
    /// The product camera's local y before any scrolling. Scrolling keeps the camera between
    /// originPositionY - maxMoveDistance and originPositionY.
    /// </summary>
    float originPositionY;

    GameObject parentObject;
    GameObject productObject;

    int owned_PlatinumCoin;
    TextMesh owned_pCoinShow;

    GameObject small_NowLoading;

    /// <summary>
    /// Set by NetworkErrorMessage once its panel is up. While it is true, Update ignores all shop
    /// input, and a left mouse release clears it, which lets that coroutine destroy the panel.
    /// </summary>
    bool bool_NetworkError = false;

    /// <summary>
    /// Matches the row gap in product_Position_Gap.y, so each hidden row allows one row height of
    /// scrolling.
    /// </summary>
    float baseUnitMoveDistance = 13.7f;
    float maxProductRow;
    float maxMoveDistance;

    /// <summary>
    /// Refreshed only while scrolling is possible; otherwise it keeps its default of false.
    /// </summary>
    bool isMouseMove;

    /// <summary>
    /// These record that a press began on a buy button or inside the cancel rect. An action fires
    /// only when the matching release also qualifies.
    /// </summary>
    bool atBuyDown = false;
    bool atCancelDown = false;

    public Ray ray;
    public RaycastHit hit;

    /// <summary>
    /// Looked up on first use in playSE and cached.
    /// </summary>
    GameObject se_Manager;

    void Awake() {
        // The rename makes the "PlatinumShopUI/..." paths used here and in playSE resolve to this
        // object's children.
        gameObject.name = "PlatinumShopUI";
        pShop_baseCamera = GameObject.Find("PlatinumShopUI/pShop_baseCamera").GetComponent<Camera>();
        pShop_ProductCamera = GameObject.Find("PlatinumShopUI/pShop_ProductCamera").GetComponent<Camera>();
        textureData = gameObject.AddComponent<galvorixTextureData>();
        pShop_ManageScript = GameObject.Find("pShopManager").GetComponent<pShopManager_Android>();
        inputControl = gameObject.AddComponent<InputTouchOrMouse>();
    }

    Rect rectScaling(Rect _rect, Vector2 _v2) {
        // Scales position and size per axis. For example, (725, 535, 200, 65) scaled by (2, 1.5)
        // gives (1450, 802.5, 400, 97.5).
        return new Rect(_rect.x * _v2.x, _rect.y * _v2.y, _rect.width * _v2.x, _rect.height * _v2.y);
    }

    void Update() {
        if (bool_NetworkError) {
            if (Input.GetMouseButtonUp(0)) {
                bool_NetworkError = false;
            }
        } else {
            // productObject exists only after InitalBoard has run, so input is ignored until the
            // board is built.
            if (productObject != null) {
                if (pShop_ManageScript.CanBuy()) {
                    // Drag scrolling is enabled only when InitalBoard found rows beyond the
                    // visible area.
                    if (maxMoveDistance > 0) {
                        isMouseMove = inputControl.IsMove();
                        if (inputControl.IsLastPositionAtRect(rect_DragRect)) {
                            float positionY = pShop_ProductCamera.transform.localPosition.y;
                            // The drag delta is scaled by frame time and negated, so the camera
                            // moves opposite to the reported drag.
                            positionY += inputControl.GetMoveDelta().y * Time.deltaTime * -1f;
                            // For example, with originPositionY 0 and maxMoveDistance 27.4, the
                            // camera y stays within [-27.4, 0].
                            positionY = Mathf.Clamp(positionY, originPositionY - maxMoveDistance, originPositionY);
                            pShop_ProductCamera.transform.localPosition = new Vector3(pShop_ProductCamera.transform.localPosition.x,
                                positionY,
                                pShop_ProductCamera.transform.localPosition.z);
                        }
                    }

                    // A press arms a buy button only while the input is not moving. Once movement
                    // is detected, any pressed button is released and the arm is cleared, so a
                    // drag never ends in a purchase.
                    if (!isMouseMove) {
                        if (inputControl.IsInputDown()) {
                            ray = pShop_ProductCamera.ScreenPointToRay(inputControl.GetLastPosition());
                            if (Physics.Raycast(ray, out hit, 20.0f)) {
                                if (checkCanSelect(hit.collider.gameObject)) {
                                    if (hit.collider.gameObject.GetComponent<BattleGUI_ButtonOnOff>() != null) {
                                        gui_button_Buy = hit.collider.gameObject.GetComponent<BattleGUI_ButtonOnOff>();
                                        gui_button_Buy.SetDown();
                                    }
                                    // The arm is set for any selectable hit, even one without a
                                    // button component.
                                    atBuyDown = true;
                                }
                            }
                        }
                    } else {
                        if (gui_button_Buy != null) {
                            gui_button_Buy.SetUp();
                            gui_button_Buy = null;
                        }
                        atBuyDown = false;
                    }

                    // On release, the hit object at the release point decides the purchase. It
                    // must pass checkCanSelect and carry a pShop_BuyIndex, and a press must have
                    // been armed. The arm and the pressed visual are cleared on every release.
                    if (inputControl.IsInputUp()) {
                        ray = pShop_ProductCamera.ScreenPointToRay(inputControl.GetLastPosition());
                        if (Physics.Raycast(ray, out hit, 20.0f)) {
                            if (atBuyDown) {
                                if (checkCanSelect(hit.collider.gameObject)) {
                                    if (hit.collider.gameObject.GetComponent<pShop_BuyIndex>() != null) {
                                        int tIndex = hit.collider.gameObject.GetComponent<pShop_BuyIndex>().GetIndex();
                                        playSE(true);
                                        command_Buy(tIndex);
                                    }
                                }
                            }
                        }
                        if (gui_button_Buy != null) {
                            gui_button_Buy.SetUp();
                            gui_button_Buy = null;
                        }
                        atBuyDown = false;
                    }

                    // The cancel button is drawn pressed only while an armed press stays inside
                    // rect_Cancel. Because this runs before arming below, the pressed look appears
                    // from the frame after the press.
                    if (atCancelDown && inputControl.IsLastPositionAtRect(rect_Cancel)) {
                        gui_button_Cancel.SetDown();
                    } else {
                        gui_button_Cancel.SetUp();
                    }

                    if (inputControl.IsInputDown()) {
                        if (inputControl.IsLastPositionAtRect(rect_Cancel)) {
                            atCancelDown = true;
                        }
                    }

                    // Returning needs both the press and the release inside rect_Cancel. A release
                    // anywhere clears the arm.
                    if (inputControl.IsInputUp()) {
                        if (atCancelDown) {
                            if (inputControl.IsLastPositionAtRect(rect_Cancel)) {
                                playSE(true);
                                command_Return();
                            }
                        }
                        atCancelDown = false;
                    }
                }
            }
        }
    }

    Vector2 inverseMouseY(Vector2 _input) {
        // Converts a bottom-origin screen y to a top-origin y. For example, with Screen.height
        // 640, y 100 becomes 540.
        return new Vector2(_input.x, Screen.height - _input.y);
    }

    void resetButton() {
        // Puts every BattleGUI_ButtonOnOff under this object into its up state.
        BattleGUI_ButtonOnOff[] temp = gameObject.GetComponentsInChildren<BattleGUI_ButtonOnOff>();
        foreach (BattleGUI_ButtonOnOff i in temp) {
            i.SetUp();
        }
    }

    void command_Buy(int _index) {
        // The small loading indicator goes up before the index is handed to the manager.
        // NowLoading_small does not create a second indicator if one already exists.
        NowLoading_small(true);
        pShop_ManageScript.PShop_Buy(_index);
    }

    void command_Return() {
        pShop_ManageScript.ExitShop();
        // After the manager exits the shop, the object named Town is sent "callCashBack".
        GameObject.Find("Town").SendMessage("callCashBack");
    }

    void playSE(bool _confirm) {
        if (se_Manager == null) {
            se_Manager = GameObject.Find("PlatinumShopUI/SoundEffectManage");
        }
        // true selects clip index 0 and false selects clip index 1.
        se_Manager.SendMessage("AudioClipSelect", _confirm == true ? 0 : 1);
    }

    //===========================================
    public IEnumerator InitalBoard(string[] _productList_Title, string[] _productList_Price) {
        // Lays out and builds the whole board; callers run it as a coroutine. _productList_Price
        // is read at the same index as each title, so it must be at least as long as
        // _productList_Title.
        resolution = GlobalVariable.nativeResolution;
        // For example, a 1920x1280 screen with a 960x640 resolution gives a scale of (2, 2), and
        // the drag rect becomes (100, 320, 1720, 740).
        Vector2 _scaling = new Vector2(1f * Screen.width / resolution.x, 1f * Screen.height / resolution.y);
        rect_DragRect = rectScaling(baseRect_DragRect, _scaling);
        rect_Cancel = rectScaling(baseRect_Cancel, _scaling);
        // Camera pixel rects use a bottom-left origin. In the example the y becomes 1280 - 320 -
        // 740 = 220.
        pShop_ProductCamera.pixelRect = new Rect(rect_DragRect.x, Screen.height - rect_DragRect.y - rect_DragRect.height, rect_DragRect.width, rect_DragRect.height);
        // The aspect comes from the unscaled rect (860 / 370), so it does not change with the
        // screen size.
        pShop_ProductCamera.aspect = baseRect_DragRect.width / baseRect_DragRect.height;
        // Multiplies the camera's current size by the fraction of screen height the drag area
        // covers, which is 740 / 1280 ≈ 0.58 in the example.
        pShop_ProductCamera.orthographicSize *= rect_DragRect.height / Screen.height;
        pShop_ProductCamera.rect = ScreenAspectAdjust.AdjustCameraRect(pShop_ProductCamera.rect, resolution);
        rect_DragRect = ScreenAspectAdjust.AdjustRect(rect_DragRect, resolution);
        rect_Cancel = ScreenAspectAdjust.AdjustRect(rect_Cancel, resolution);
        // Recorded after the viewport setup and before any scrolling, as the upper clamp bound.
        originPositionY = pShop_ProductCamera.transform.localPosition.y;
        owned_PlatinumCoin = GlobalVariable.player.getCash();

        parentObject = gameObject;

        productObject = new GameObject("ProductList");
        productObject.transform.parent = parentObject.transform;

        // createGUI_Plane arguments are the name, render queue layer, position, texture id in
        // guiTable.PShopGUI, and camera mask layer.
        GameObject blackground = createGUI_Plane("blackground", 1, new Vector2(0f, 0f), 06, 20);
        blackground.transform.parent = parentObject.transform;

        GameObject board = createGUI_Plane("board", 2, new Vector2(0f, 0.6f), 05, 20);
        board.transform.parent = blackground.transform;

        GameObject board_coin = createGUI_Plane("board_coin", 3, new Vector2(-33.2f, 19.1f), 00, 20);
        board_coin.transform.parent = blackground.transform;

        GameObject platinum_board = createGUI_Plane("platinum_board", 4, new Vector2(-31.8f, -22.8f), 02, 22);
        platinum_board.transform.parent = blackground.transform;

        GameObject platinum_OwnedCoin = createGUI_Text("platinum_OwnedCoin", 5, new Vector2(-21.75f, -23.625f), owned_PlatinumCoin.ToString(), TextAnchor.UpperRight, 25, 22);
        platinum_OwnedCoin.transform.parent = blackground.transform;
        owned_pCoinShow = platinum_OwnedCoin.GetComponent<TextMesh>();

        GameObject title = createGUI_Plane("title", 2, new Vector2(-14.3f, 26.2f), 04, 20);
        title.transform.parent = parentObject.transform;

        GameObject cancel = createGUI_Plane("cancel", 4, new Vector2(34.7f, -24.6f), 07, 22);
        cancel.transform.parent = parentObject.transform;
        gui_button_Cancel = cancel.AddComponent<BattleGUI_ButtonOnOff>();
        gui_button_Cancel.SetTexture(path_button_cancel);

        // The coroutine waits the same 0.15 s that the cancel button takes to fade in before
        // building products.
        gui_FadeInOut(cancel, 0f, 1f, 0.15f);
        yield return new WaitForSeconds(0.15f);

        int count = 0;
        // A null or empty title list yields one placeholder entry, so count is at least 1
        // afterwards.
        if (_productList_Title != null) {
            if (_productList_Title.Length > 0) {
                for (int i = 0; i < _productList_Title.Length; i++) {
                    GameObject temp = addProductObject(_productList_Title[i], _productList_Price[i]);
                    temp.transform.parent = productObject.transform;
                    // Added to the local position after parenting, so the entry's own offset is
                    // kept.
                    temp.transform.localPosition += new Vector3(product_StartPosition.x + (count % 2) * product_Position_Gap.x,
                        product_StartPosition.y - (count / 2) * product_Position_Gap.y,
                        0f);

                    // Stores the list index that Update reads back when the buy button is
                    // released.
                    temp.GetComponentInChildren<pShop_BuyIndex>().SetIndex(i);
                    count += 1;
                }
            } else {
                addNullObject();
                count += 1;
            }
        } else {
            addNullObject();
            count += 1;
        }

        productObject.transform.localPosition = new Vector3(0f, 1.2f, 0f);
        // This equals ceil(count / 2) - 2, floored at 0, so two rows fit without scrolling. For
        // example, counts 1 to 4 give 0, counts 5 and 6 give 1, and count 7 gives 2, which allows
        // 27.4 units of travel.
        maxProductRow = Mathf.Clamp(count / 2 - (count % 2 == 0 ? 2 : 1), 0, count);
        maxMoveDistance = baseUnitMoveDistance * maxProductRow;

        parentObject.transform.localPosition += all_Offset;

        yield break;
    }

    GameObject addProductObject(string _productName, string _price) {
        // A real entry with a title, a price and a buy button.
        return addProductObject(_productName, _price, false);
    }

    GameObject addProductObject(bool isNull) {
        // The argument is ignored; this always builds the placeholder entry.
        return addProductObject("no product", string.Empty, true);
    }

    GameObject addProductObject(string _productName, string _price, bool isNull) {
        // Builds one grid entry made of a backdrop, a coin icon, a title and a selling label. A
        // placeholder shows nullProductString and has no price or buy button.
        GameObject product = new GameObject(_productName);
        GameObject product_Blackground = createGUI_Plane("blackground", 1, new Vector2(00f, 00f), 3, 21);
        product_Blackground.transform.parent = product.transform;
        createGUI_Plane("coin", 2, new Vector2(-13.8f, 0.4f), 1, 21).transform.parent = product.transform;

        createGUI_Text("productTitle", 5, new Vector2(-6.7f, 5.1f), isNull == true ? nullProductString : _productName, TextAnchor.UpperLeft, 30, 21).transform.parent = product_Blackground.transform;
        createGUI_Text("productSelling", 5, new Vector2(-6.7f, 1.4f), sellingString, TextAnchor.UpperLeft, 25, 21).transform.parent = product_Blackground.transform;

        if (isNull == false) {
            GameObject product_Buy = createGUI_Plane("buy", 2, new Vector2(15.3f, -4f), 8, 21);
            product_Buy.transform.parent = product.transform;
            // The MeshCollider lets the product camera's raycasts in Update hit the button. The
            // index itself is set by the caller.
            product_Buy.AddComponent<MeshCollider>();
            product_Buy.AddComponent<pShop_BuyIndex>();
            product_Buy.AddComponent<BattleGUI_ButtonOnOff>().SetTexture(path_button_buy);

            createGUI_Text("productPrice", 5, new Vector2(18.1f, 1.4f), _price, TextAnchor.UpperRight, 25, 21).transform.parent = product_Blackground.transform;
        }

        return product;
    }

    void addNullObject() {
        // The placeholder goes in the first grid slot. It has no buy button, so it gets no index.
        GameObject temp = addProductObject(true);
        temp.transform.parent = productObject.transform;
        temp.transform.localPosition += new Vector3(product_StartPosition.x,
            product_StartPosition.y,
            0f);
    }

    public void NowLoading_small(bool turn_On) {
        // Creates the indicator from the prefab only if none exists. The rename to "NowLoading2"
        // is what LoadingAndShowMessage's find paths rely on. Passing false destroys it together
        // with any panel attached to it.
        if (turn_On) {
            if (small_NowLoading == null) {
                small_NowLoading = Instantiate(Resources.Load("galvorix/Prefab/NowLoadingSmall") as GameObject) as GameObject;
                small_NowLoading.name = "NowLoading2";
            }
        } else {
            Destroy(small_NowLoading);
        }
    }

    //========================================================
    public IEnumerator NetworkErrorMessage(string type, string _orderID) {
        // Replaces any earlier error panel and hides the loading indicator. "VerifyReceiptNG"
        // shows the order id in a size-25 rich-text span, "Unavailable" shows the billing message,
        // and any other type shows the generic connection error.
        if (GameObject.Find("pShop_returnCamera/error message")) {
            Destroy(GameObject.Find("pShop_returnCamera/error message"));
        }
        NowLoading_small(false);
        string _message;
        switch (type) {
            case "VerifyReceiptNG":
                _message = "交易序號：<size=25>" + _orderID + "</size>\n" + verifyReceiptNGMessageString;
                break;
            case "Unavailable":
                _message = billingServiceUnavailableMessageString;
                break;
            default:
                _message = errorMessageString;
                break;
        }

        GameObject errorMessage = new GameObject("error message");
        errorMessage.transform.parent = GameObject.Find("pShop_returnCamera").transform;

        GameObject eMessageBlackground_Big = createGUI_Plane("error message blackground_Big", 10, new Vector2(0f, 0f), 11, 22);
        eMessageBlackground_Big.transform.parent = errorMessage.transform;

        GameObject eMessageBlackground = createGUI_Plane("error message blackground", 11, new Vector2(0f, 0f), 10, 22);
        eMessageBlackground.transform.parent = errorMessage.transform;

        GameObject eMessageText = createGUI_TextWithShadow("error message text", 13, new Vector2(0f, 0f), _message, TextAnchor.MiddleCenter, 35, 22);
        eMessageText.transform.parent = errorMessage.transform;

        GameObject eMessageTouch = createGUI_Plane("error message TouchScreen", 13, new Vector2(0f, 0f), 9, 22);
        eMessageTouch.transform.parent = errorMessage.transform;
        // The flickering touch prompt sits below the text, at z 9.
        eMessageTouch.transform.localPosition = new Vector3(0f, -7.5f, 9f);
        eMessageTouch.AddComponent<BattleGUI_Flicker>();

        errorMessage.transform.localPosition = new Vector3(0f, 0f, 0f);

        // Input stays blocked because bool_NetworkError is set only after this one-second wait. A
        // release in that second does not dismiss the panel.
        yield return new WaitForSeconds(1f);

        bool_NetworkError = true;

        // Waits frame by frame until Update clears the flag on a mouse release, then removes the
        // panel.
        while (bool_NetworkError) {
            yield return null;
        }

        Destroy(errorMessage);

        yield break;
    }

    public IEnumerator LoadingAndShowMessage(byte type) {
        // Type codes 1, 2, 4 and 8 pick specific messages; any other value shows the connection
        // error.
        string _message;
        switch (type) {
            case 1:
                _message = lastTransactionMessageString;
                break;
            case 2:
                _message = transactionProcessingString;
                break;
            case 4:
                _message = selectErrorMessageString;
                break;
            case 8:
                _message = cancelTransactionMessageString;
                break;
            default:
                _message = errorMessageString;
                break;
        }

        // The first call creates the indicator and attaches a backdrop and message under it. Later
        // calls, while that panel exists, swap only the message text. Either way the coroutine
        // ends after 2 s without removing the panel; it goes when NowLoading_small(false) destroys
        // the indicator.
        if (GameObject.Find("wait for finish") == null) {
            NowLoading_small(true);

            GameObject waitForFinish = new GameObject("wait for finish");
            waitForFinish.transform.parent = small_NowLoading.transform;

            GameObject waitForFinish_blackground = createGUI_Plane("wait for finish blackground", 1, new Vector2(0f, 0f), 10, 23);
            waitForFinish_blackground.transform.parent = waitForFinish.transform;

            GameObject waitForFinish_Message = createGUI_TextWithShadow("message", 3, new Vector2(0f, 0f), _message, TextAnchor.MiddleCenter, 35, 23);
            waitForFinish_Message.transform.parent = waitForFinish.transform;

            yield return new WaitForSeconds(2f);
        } else {
            Destroy(GameObject.Find("NowLoading2/wait for finish/message"));
            GameObject waitForFinish_Message = createGUI_TextWithShadow("message", 3, new Vector2(0f, 0f), _message, TextAnchor.MiddleCenter, 35, 23);
            waitForFinish_Message.transform.parent = GameObject.Find("NowLoading2/wait for finish").transform;

            yield return new WaitForSeconds(2f);
        }

        yield break;
    }

    public void ReShow_OwnedPCoins() {
        // Does nothing before InitalBoard has created the coin text. After that, it rewrites the
        // text only when the player's cash has changed.
        if (owned_pCoinShow != null) {
            if (owned_PlatinumCoin != GlobalVariable.player.getCash()) {
                owned_PlatinumCoin = GlobalVariable.player.getCash();
                owned_pCoinShow.text = owned_PlatinumCoin.ToString();
            }
        }
    }

    bool checkCanSelect(GameObject _gameObject) {
        // Positions are measured from this UI's origin. Anything with x <= 0 (the left column) is
        // always selectable. Otherwise the object's y minus the camera's y must exceed -15. For
        // example, -14 passes and -16 does not.
        bool retValue = false;
        Vector3 originPoint = this.gameObject.transform.position;

        Vector3 vPosition = _gameObject.transform.position - originPoint;
        Vector3 vCamera = pShop_ProductCamera.transform.position - originPoint;

        if (vPosition.x <= 0f) {
            retValue = true;
        } else {
            if ((vPosition.y - vCamera.y) > -15f) {
                retValue = true;
            }
        }

        return retValue;
    }

    void gui_Move(GameObject _gameObject, Vector2 _start, Vector2 _end, float _time) {
        // Attaches a BattleGUI_Move configured with the start, end and duration.
        _gameObject.AddComponent<BattleGUI_Move>().SetInfo(_start, _end, _time);
    }

    void gui_FadeInOut(GameObject _gameObject, float _start, float _end, float _time) {
        // Attaches a BattleGUI_FadeInOut; InitalBoard uses it to fade the cancel button from 0 to
        // 1.
        _gameObject.AddComponent<BattleGUI_FadeInOut>().SetInfo(_start, _end, _time);
    }

    GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position, int _id, int _cameraMaskLayer) {
        // Every plane is drawn from the guiTable.PShopGUI texture table through the base camera.
        return textureData.InstantiatePlaneObject(pShop_baseCamera, _name, _renderQueueLayer, _position, global::guiTable.PShopGUI, _id, _cameraMaskLayer);
    }

    GameObject createGUI_Text(string _name, int _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, int _cameraMaskLayer) {
        GameObject result = textureData.Instantiate3DTextObject(pShop_baseCamera, _name, _renderQueueLayer, _position, _string, _anchor, _fontSize, Color.white, _cameraMaskLayer);
        // Text objects are shrunk to a tenth of their created scale.
        result.transform.localScale *= 0.1f;
        return result;
    }

    GameObject createGUI_TextWithShadow(string _name, int _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, int _cameraMaskLayer) {
        GameObject pShop_Text = createGUI_Text(_name, _renderQueueLayer, _position, _string, _anchor, _fontSize, _cameraMaskLayer);
        textureData.AddTextShadow(pShop_Text);

        return pShop_Text;
    }
}
