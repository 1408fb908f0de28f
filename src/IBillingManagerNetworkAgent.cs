/*
 * Declares four void request methods an implementer must supply, taking a platform number, an item
 * id, a purchase, or a status with trade id.
 */
using UnityEngine;

public interface IBillingManagerNetworkAgent
{
    void RequestGetStoreGoodsList(int platform);

    void RequestPurchaseProduct(int item_id);

    void RequestVerifyPurchaseReceipt(GooglePurchase purchase);

    void RequestUpdatePurchaseOrder(string status_code, string _uj_tradeID);
}
