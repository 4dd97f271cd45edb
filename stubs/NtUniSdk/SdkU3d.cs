// Stand-in for the NetEase UniSDK (sign-in and billing). Sign-in succeeds as a guest. Callbacks
// reach the callback module's object one frame later, as the native SDK's messages do. The SIM
// card's carrier channel is mm_10086; an order check answers that the order is not paid, unless a
// test has called SetPaid(true).
using System.Collections.Generic;
using UnityEngine;

namespace NtUniSdk.Unity3d
{
    public enum OrderStatus
    {
        OS_PREPARING = ConstProp.S_PREPARING,
        OS_SDK_CHECKING = ConstProp.S_SDK_CHECKING,
        OS_SDK_CHECK_OK = ConstProp.S_SDK_CHECK_OK,
        OS_SDK_CHECK_ERR = ConstProp.S_SDK_CHECK_ERR,
        OS_GS_CHECKING = ConstProp.S_GS_CHECKING,
        OS_GS_CHECK_OK = ConstProp.S_GS_CHECK_OK,
        OS_GS_CHECK_ERR = ConstProp.S_GS_CHECK_ERR,
    }

    public class NtOrderInfo
    {
        public string productId;
        public string orderChannel;
        public string orderId;
        public string orderDesc;
        public float productCurrentPrice;
        public int productCount;
        public OrderStatus orderStatus;

        /// <summary>The product registered under that id, or null.</summary>
        public static NtProduct getProduct(string pId)
        {
            NtProduct product;
            return SdkU3d.products_.TryGetValue(pId, out product) ? product : null;
        }
    }

    public static class SdkU3d
    {
        internal static Dictionary<string, NtProduct> products_ = new Dictionary<string, NtProduct>();
        static string callbackModule_;
        static bool hasLogin_;
        static bool isPaid_;
        static string uid_;
        static List<KeyValuePair<string, object>> callbacks_ = new List<KeyValuePair<string, object>>();
        static GameObject pump_;

        /// <summary>The carrier channel of the SIM card; "" for no SIM card.</summary>
        public static string SimChannel = "mm_10086";

        /// <summary>Only a test calls this: order checks answer paid from now on.</summary>
        public static void SetPaid(bool paid) { isPaid_ = paid; }

        public static void regProduct(string pId, string pName, float pPrice, int eRatio)
        {
            products_[pId] = new NtProduct(pId, pName, pPrice, eRatio);
        }

        public static void regProduct(string pId, string pName, float pPrice, int eRatio, Dictionary<string, string> sdkPids)
        {
            products_[pId] = new NtProduct(pId, pName, pPrice, eRatio, sdkPids);
        }

        public static void setCallbackModule(string gameObjectName) { callbackModule_ = gameObjectName; }

        public static void init() { Callback(ConstProp.CALLBACKTYPE_OnFinishInit, "0"); }

        public static void ntLogin()
        {
            hasLogin_ = true;
            if (uid_ == null) uid_ = new System.Random().Next(100000, 1000000).ToString();
            Callback(ConstProp.CALLBACKTYPE_OnLoginDone, "0");
        }

        public static void ntLogout()
        {
            hasLogin_ = false;
            Callback(ConstProp.CALLBACKTYPE_OnLogoutDone, "0");
        }

        public static bool hasLogin() { return hasLogin_; }

        /// <summary>The signed-in account's properties: its uid (ConstProp.UID).</summary>
        public static string getPropStr(string key) { return key == ConstProp.UID && hasLogin_ ? uid_ : ConstProp.INVALID_UID; }

        public static string getChannelByImsi() { return SimChannel; }

        public static string getPayChannelByPid(string pid) { return SimChannel; }

        public static void ntCheckOrder(NtOrderInfo order)
        {
            order.orderStatus = isPaid_ ? OrderStatus.OS_SDK_CHECK_OK : OrderStatus.OS_SDK_CHECK_ERR;
            Callback(ConstProp.CALLBACKTYPE_OnOrderCheck, order);
        }

        static void Callback(string method, object value)
        {
            if (pump_ == null)
            {
                // A new scene: what the old one left undelivered is gone with it.
                callbacks_.Clear();
                pump_ = new GameObject("SdkU3d");
                pump_.AddComponent<SdkCallbackPump>();
            }
            callbacks_.Add(new KeyValuePair<string, object>(method, value));
        }

        internal static void Deliver()
        {
            GameObject module = callbackModule_ == null ? null : GameObject.Find(callbackModule_);
            KeyValuePair<string, object>[] due = callbacks_.ToArray();
            callbacks_.Clear();
            foreach (KeyValuePair<string, object> call in due)
            {
                if (module != null) module.SendMessage(call.Key, call.Value);
            }
        }
    }

    /// <summary>Hands the queued callbacks on, one frame after they were made.</summary>
    public class SdkCallbackPump : MonoBehaviour
    {
        void Update() { SdkU3d.Deliver(); }
    }
}
