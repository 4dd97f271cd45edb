using Calratec;
using NtUniSdk.Unity3d;
using UnityEngine;

/// <summary>
/// Receives the SDK's callbacks on the object that CSdkManager names ("RObj"): after the SDK's
/// init it signs in, on sign-in it loads the player and keeps the login, and a paid order is
/// announced to the game.
/// </summary>
public class CSdkCallBack : MonoBehaviour
{
    void OnFinishInit(string code)
    {
        Debug.Log("SDK init done, signing in");
        SdkU3d.ntLogin();
    }

    void OnLoginDone(string code)
    {
        long userId = long.Parse(SdkU3d.getPropStr(ConstProp.UID));
        CGameData.SetInstance(CGameDataConfig.Instance().ReadPlayerData());
        CGameData.Instance().PlayerDeviceData_.UseID = userId;
        CGlobleConfig.IsLoginSuccess = true;
        CGlobleConfig.IsLoginNetEase = true;
        CGameDataConfig.Instance().WriteLastLoginData(new CLastLoginData { UserID = userId, IsLoginNetEase = true });
        Debug.Log("signed in as " + userId + ", player loaded");
    }

    void onLogoutDone(string code)
    {
        CGlobleConfig.IsLoginSuccess = false;
        Debug.Log("signed out");
    }

    void OnOrderCheck(NtOrderInfo order)
    {
        Debug.Log("order " + order.orderId + " of " + order.productId + ": " + order.orderStatus);
        if (order.orderStatus == OrderStatus.OS_SDK_CHECK_OK)
        {
            Messenger.Broadcast<NtOrderInfo>(ESystemEventType.EN_ORDER_SUCCE, order);
        }
    }
}
