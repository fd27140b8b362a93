// Stand-in for the PlayFab client SDK's request and result models.
namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string TitleId { get; set; }
        public string AndroidDevice { get; set; }
        public string AndroidDeviceId { get; set; }
        public string OS { get; set; }
        public bool CreateAccount { get; set; }
    }

    public class LoginWithIOSDeviceIDRequest
    {
        public string TitleId { get; set; }
        public string DeviceId { get; set; }
        public bool CreateAccount { get; set; }
    }

    public class LoginResult
    {
        /// <summary>
        /// The real LoginResult also carries a session ticket and more, but only the id is kept
        /// here.
        /// </summary>
        public string PlayFabId { get; set; }
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson { get; set; }
        public string Signature { get; set; }
        public string CurrencyCode { get; set; }
        public uint PurchasePrice { get; set; }
    }

    public class ValidateGooglePlayPurchaseResult
    {
        public override string ToString() { return "valid"; }
    }

    public class ValidateIOSReceiptRequest
    {
        public string ReceiptData { get; set; }
        public string CurrencyCode { get; set; }
        public int PurchasePrice { get; set; }
    }

    public class ValidateIOSReceiptResult
    {
        public override string ToString() { return "valid"; }
    }
}
