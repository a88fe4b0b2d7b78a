/*
 * Forwards the billing plug-in's static events to the shop component on the same GameObject,
 * turning each event into a SendMessage call under a fixed method name. Handlers are attached in
 * OnEnable and detached in OnDisable, so only an enabled instance forwards, and each enable adds
 * one handler per event. Error texts reach the shop for billing and purchase failures but are
 * dropped for inventory and consume failures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Added by pShopManager_Android to its own object. It passes each answer of the billing plug-in
/// to that object by SendMessage, because the shop's handlers for them are private or coroutines.
/// </summary>
public class GoogleIABEventListener : MonoBehaviour {

    void OnEnable() {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Removes the same handlers that OnEnable added. Without this, the static events would keep
    /// calling into a disabled or destroyed object, and a later OnEnable would add a second copy of
    /// each handler.
    /// </summary>
    void OnDisable() {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void billingSupportedEvent() {
        // SendMessage by default needs a receiver: if no component on this object has
        // IABSupported, Unity logs an error.
        gameObject.SendMessage("IABSupported");
    }

    void billingNotSupportedEvent(string error) {
        gameObject.SendMessage("IABNotSupported", error);
    }

    // The shop takes both lists in one Hashtable, under "purchases" and "skus".
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
        // SendMessage passes at most one argument, which is why the two lists travel as a single
        // object.
        Hashtable productList = new Hashtable();
        productList["purchases"] = purchases;
        productList["skus"] = skus;
        gameObject.SendMessage("UpdateProductList", productList);
    }

    void queryInventoryFailedEvent(string error) {
        gameObject.SendMessage("GetProductListRequestFailed");
    }

    void purchaseSucceededEvent(GooglePurchase purchase) {
        gameObject.SendMessage("Purchase_Successful", purchase);
    }

    void purchaseFailedEvent(string error) {
        gameObject.SendMessage("Purchase_Unsuccessful", error);
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase) {
        gameObject.SendMessage("ConsumePurchase_Successful", purchase);
    }

    void consumePurchaseFailedEvent(string error) {
        gameObject.SendMessage("ConsumePurchase_Failed");
    }
}
