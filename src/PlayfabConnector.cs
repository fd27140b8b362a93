/*
 * Singleton that logs in to PlayFab with the device id and validates store receipts one at a time.
 * VerifyReceipt starts a login and appends a receipt to GlobalStat.inst.receiptsForVerify. Once
 * connected, Update sends the oldest receipt to Verify whenever no request is in flight and the
 * retry delay has run out. On success, PurchaseVerified removes the receipt and reports it to
 * LorsatoOpenIABManager. On failure, the receipt stays in the list and is retried after about 3
 * seconds.
 */
using UnityEngine;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;


public class PlayfabConnector : MonoBehaviour
{
    static PlayfabConnector _instance;
    /// <summary>
    /// Creates its own GameObject on first access and keeps it across scene loads.
    /// </summary>
    public static PlayfabConnector Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("playfab");
                _instance = go.AddComponent<PlayfabConnector>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Set only by the login success callbacks. Until then, Update sends nothing.
    /// </summary>
    bool connected = false;

    /// <summary>
    /// True while a validation request is outstanding, which keeps requests to one at a time.
    /// </summary>
    bool inProcess = false;
    /// <summary>
    /// Seconds left before the next attempt after a failed validation. Update counts it down.
    /// </summary>
    float delay = 0f;

    public void Login()
    {
        // Once connected, further calls do nothing, so VerifyReceipt can call Login on every
        // purchase.
        if (connected)
            return;
        Debug.Log("playfab: try login");
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        if (IsAndroid())
        {
            PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest
            {
                TitleId = "YOUR_TITLE_ID",
                AndroidDevice = SystemInfo.deviceModel,
                CreateAccount = true,
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                OS = SystemInfo.operatingSystem,
            }, result =>
            {
                Debug.Log("connected to playfab");
                connected = true;

            }, error => {
                Debug.Log("playfab:" + error.ErrorMessage);
                // Invoke finds Login by its string name, so renaming the method breaks this
                // 3-second retry.
                Invoke("Login", 3);
            });
        }
        else if(IsIphone())
        {
            PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest() { CreateAccount = true, 
                TitleId = "YOUR_TITLE_ID",  DeviceId = string.Empty },result => {
                connected = true; }
            , error => {Invoke("Login", 3);});
        }
    }

    public static void VerifyReceipt(OnePF.Purchase purchase)
    {
        Instance.Login();

        int priceInCents=0;

        // On platforms other than Android and iOS, the price stays at 0.
        if (IsAndroid()||IsIphone())
        {
            // The price string is looked up by SKU and parsed as a whole number, treated as cents.
            // For example, "199" becomes 199. A missing SKU or a non-integer string throws.
            var priceForVerify=LorsatoOpenIABManager.prices[purchase.Sku];
            priceInCents=int.Parse(priceForVerify);
        }

        var receipt = new GlobalStat.ReceiptForVerify 
        {
            receipt = purchase.Receipt,
            type = purchase.ItemType,
            currency = LorsatoOpenIABManager.currency,
            price=priceInCents,
            androidSignature=purchase.Signature,
            originalJson=purchase.OriginalJson,
            sku=purchase.Sku
        };

        GlobalStat.inst.receiptsForVerify.Add(receipt);
    }

    void Update()
    {
        if (connected && !inProcess && GlobalStat.inst.receiptsForVerify.Count > 0 && delay<=0f )
        {
            // The oldest receipt stays at the head of the list until it is removed on success, so
            // a failure retries that same receipt.
            Verify(GlobalStat.inst.receiptsForVerify.First());
        }

        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
    }
  

    void Verify(GlobalStat.ReceiptForVerify receiptForVerify)
    {
        inProcess = true;

        if (IsIphone())
        {
            PlayFabClientAPI.ValidateIOSReceipt(new ValidateIOSReceiptRequest()
            {
                CurrencyCode = receiptForVerify.currency,
                PurchasePrice = receiptForVerify.price,
                ReceiptData = receiptForVerify.receipt
            }, result =>
            {
                inProcess = false;

                PurchaseVerified(receiptForVerify);
            }, error =>
            {
                // Setting delay before clearing inProcess makes Update wait about 3 seconds before
                // resending.
                delay = 3;
                inProcess = false;
            });
        }
        else if (IsAndroid())
        {
            PlayFabClientAPI.ValidateGooglePlayPurchase(new ValidateGooglePlayPurchaseRequest()
            {
                ReceiptJson = receiptForVerify.originalJson,
                Signature = receiptForVerify.androidSignature,
                CurrencyCode = receiptForVerify.currency,
                PurchasePrice = (uint)receiptForVerify.price
            }, result =>
            {
                Debug.Log("playfab verify: " + result);
                inProcess = false;
                PurchaseVerified(receiptForVerify);
            }, error =>
            {
                Debug.Log("playfab verify: " + error.ErrorMessage + " " + error.Error);

                delay = 3;

                inProcess = false;
            });
        }
        else
        {
            // On other platforms, the receipt counts as verified without a request.
            PurchaseVerified(receiptForVerify);
            inProcess = false;
        }
    }

    void PurchaseVerified(GlobalStat.ReceiptForVerify receipt)
    {
        // Removes the same object Verify took from the list.
        GlobalStat.inst.receiptsForVerify.Remove(receipt);
        LorsatoOpenIABManager.PurchaseVerifiedWithPlayfab(receipt.originalJson, receipt.androidSignature, receipt.sku);
    }

    static bool IsIphone()
    {
        // Requires both a mobile platform and the matching runtime platform.
        return Application.isMobilePlatform && Application.platform == RuntimePlatform.IPhonePlayer;
    }

    static bool IsAndroid()
    {
        return Application.isMobilePlatform && Application.platform == RuntimePlatform.Android;
    }
}
