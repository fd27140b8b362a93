/*
 * Sells money packs through OpenIAB. The static constructor, run on the class's first use, reads
 * each pack's sku, price text and money amount and attaches the store event handlers once. A
 * succeeded purchase goes to PlayfabConnector for checking; when it reports back through
 * PurchaseVerifiedWithPlayfab, the purchase is consumed, the money added with a sound and a
 * message, and an open menu's entries refreshed.
 */
using System.Collections.Generic;
using System.Globalization;
using OnePF;
using UnityEngine;

/// <summary>
/// Buys money packs through the store; a paid purchase is checked by PlayfabConnector before its money is given.
/// </summary>
public static class LorsatoOpenIABManager
{
    public static Dictionary<string, string> prices = new Dictionary<string, string>();
    public static string currency = "USD";

    static Dictionary<string, double> packMoney = new Dictionary<string, double>();

    static LorsatoOpenIABManager()
    {
        // Pack columns: 0 is the sku, 2 the price text, 3 the money, parsed with the invariant
        // culture so a dot is the decimal mark.
        foreach (string[] pack in PurchaseEntry.ReadMoneyPacks())
        {
            string sku = pack[0].Trim();
            prices[sku] = pack[2].Trim();
            packMoney[sku] = double.Parse(pack[3].Trim(), CultureInfo.InvariantCulture);
        }

        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent += (Purchase purchase) => Debug.Log("store: consumed " + purchase.Sku);
        OpenIABEventManager.consumePurchaseFailedEvent += (string error) => Debug.LogError("store: consume failed: " + error);
    }

    public static void Purchase(string sku)
    {
        Debug.Log("store: buy " + sku);
        OpenIAB.purchaseProduct(sku);
    }

    static void OnPurchaseSucceeded(Purchase purchase)
    {
        PlayfabConnector.VerifyReceipt(purchase);
    }

    static void OnPurchaseFailed(int code, string message)
    {
        Debug.Log("store: purchase failed: " + code + " " + message);
        MessageScreen.ShowErrorMessage();
    }

    public static void PurchaseVerifiedWithPlayfab(string json, string signature, string sku)
    {
        // The receipt may have waited in the saves across a restart, so the purchase is rebuilt from it.
        OpenIAB.consumeProduct(new Purchase { ItemType = "inapp", Sku = sku, OriginalJson = json, Signature = signature, Receipt = json });

        // The sku must be one read in the static constructor, or the lookup throws.
        double money = packMoney[sku];
        GlobalStat.inst.AddMoney(money);
        AudioController.instance.PlayPurchaseSound();
        // The template's {0} receives the pack's money amount.
        MessageScreen.ShowTextMessage(string.Format(LocalizationManager.GetString("purchase_reward_template"), money));

        if (GeneralMenu.generalMenuInstance != null)
        {
            GeneralMenu.generalMenuInstance.UpdateEntries();
        }
    }
}
