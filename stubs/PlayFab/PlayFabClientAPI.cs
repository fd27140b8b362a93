// Stand-in for the PlayFab client SDK: a plain game server that answers at once; a test sets failNext to make calls fail.
using System;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public enum PlayFabErrorCode { ServiceUnavailable, InvalidTitleId, InvalidReceipt }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        // The next failNext calls fail as if the server were down.
        public static int failNext;

        // Answers the call at once: an error when failing or when message tells what is wrong, else the result.
        static void Answer<T>(T result, PlayFabErrorCode code, string message, Action<T> onSuccess, Action<PlayFabError> onError, string log)
        {
            // The callback runs before the call returns here, whereas the real SDK answers later,
            // after its web request.
            if (failNext > 0)
            {
                failNext--;
                code = PlayFabErrorCode.ServiceUnavailable;
                message = "service unavailable";
            }
            if (message != null)
            {
                onError?.Invoke(new PlayFabError { Error = code, ErrorMessage = message });
                return;
            }
            Debug.Log("playfab: " + log);
            onSuccess?.Invoke(result);
        }

        static string CheckTitle(string titleId)
        {
            return string.IsNullOrEmpty(titleId ?? PlayFabSettings.TitleId) ? "no title id" : null;
        }

        static string CheckReceipt(string receipt, string signature, long price)
        {
            // Only the receipt's form is checked, while the real service validates the receipt
            // with the store.
            return string.IsNullOrEmpty(receipt) || signature == "" || price < 0 ? "malformed receipt" : null;
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError)
        {
            // The id is built from the device id here, whereas the real service assigns its own.
            var result = new LoginResult { PlayFabId = "android." + request.AndroidDeviceId };
            Answer(result, PlayFabErrorCode.InvalidTitleId, CheckTitle(request.TitleId), onSuccess, onError, "logged in " + result.PlayFabId);
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError)
        {
            var result = new LoginResult { PlayFabId = "ios." + request.DeviceId };
            Answer(result, PlayFabErrorCode.InvalidTitleId, CheckTitle(request.TitleId), onSuccess, onError, "logged in " + result.PlayFabId);
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> onSuccess, Action<PlayFabError> onError)
        {
            string error = CheckReceipt(request.ReceiptJson, request.Signature ?? "", request.PurchasePrice);
            Answer(new ValidateGooglePlayPurchaseResult(), PlayFabErrorCode.InvalidReceipt, error, onSuccess, onError,
                "receipt valid, " + request.PurchasePrice + " " + request.CurrencyCode + ": " + request.ReceiptJson);
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> onSuccess, Action<PlayFabError> onError)
        {
            string error = CheckReceipt(request.ReceiptData, null, request.PurchasePrice);
            Answer(new ValidateIOSReceiptResult(), PlayFabErrorCode.InvalidReceipt, error, onSuccess, onError,
                "receipt valid, " + request.PurchasePrice + " " + request.CurrencyCode + ": " + request.ReceiptData);
        }
    }
}
