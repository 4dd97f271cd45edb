using UnityEngine;
using NtUniSdk.Unity3d;
using Calratec;

public class CSdkManager : MonoBehaviour 
{
	private void Awake()
	{
		//id 商品名称 价格
		SdkU3d.regProduct ("com.netease.unisdk.consumable.item1", "game_coin", 1, 100);
		SdkU3d.setCallbackModule ("RObj");
		Debug.Log ("====ntInit====");
		SdkU3d.init();
	}

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Home)) {
			//退出
			SdkU3d.ntLogout();
			Application.Quit();
		}else if(Input.GetKeyDown(KeyCode.Escape))
		{
			ExitGame ();
		}
	}

	//游戏退出
	private void ExitGame()
	{
		if (CGameData.Instance () != null) {
			//这里需要退出 发送一次数据
			CGameData.Instance ().GetWriteGameLogMgr ().CreateLogOutRoleLog ();
			CGameData.Instance().SaveTime();
		}
		Debug.Log ("游戏失败 发送记录");
#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass tmpActivityCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject tmpCurActvityJO = tmpActivityCls.GetStatic<AndroidJavaObject>("currentActivity");
				tmpCurActvityJO.Call("OnExitGame");
				//退出游戏
			}
		}
#endif
	}
}
