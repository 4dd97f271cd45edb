/*
 * Drives the settings window: audio switches, account logout, the stats panel and the
 * exchange-code panel. OnEnable and OnDisable add and remove the same NGUI handlers. Start stacks
 * the two sub-panels above the window and fills every label from CSystemSettingDataManager. All
 * buttons share one click callback that branches on the sender. Closing starts the window's tween,
 * and OnTweenEndCallBack then closes the window and destroys the data singleton so the next
 * opening recounts from zero.
 */
using UnityEngine;
using Calratec;
using NtUniSdk.Unity3d;

public class CSystemSettingUIManager : CBaseWindow {

	//音乐条
	public	UISprite	MusicBar;
	//声音条
	public	UISprite	SoundBar;
	//音乐按钮
	public	GameObject	MusicButton;
	//声音按钮
	public	GameObject	SoundButton;
	
	public	GameObject	Accounts;		//账号
	public	GameObject	ExchangeCode;	//兑换码
	public	GameObject	CloseButton;
	
	public	GameObject	MusicOn;
	public	GameObject	MusicOff;
	
	public	GameObject	SoundOn;
	public	GameObject	SoundOff;

	//查看数据
	public	UIPanel			DataPanel;
	public	UILabel			SceneCup;
	public	UILabel			TaskCup;
	public	UILabel			AllGold;
	public	UILabel			KillEnemy;
	public	UILabel			DestroyNature;

	//兑换
	public	UIPanel			CodePanel;
	public	UILabel			Input;
	public	UILabel			Error;
	public	UILabel			UserIDLabel;
	public	GameObject		CodeCloseButton;
	public	GameObject		ExitButton;
	public	GameObject		SureButton;
	
	private	bool	isMusic;
	private	bool	isSound;

	/// <summary>
	/// CloseButton gets both a press handler and a click handler. OnDisable must remove exactly
	/// what is added here, or re-enabling the window would stack duplicate handlers and fire each
	/// click more than once.
	/// </summary>
	void	OnEnable()
	{
		UIEventListener.Get (CloseButton).onPress += OnPressHandleEvent;
		UIEventListener.Get(MusicBar.gameObject).onClick += OnButtonClickCallBack;
		UIEventListener.Get(SoundBar.gameObject).onClick += OnButtonClickCallBack;
		UIEventListener.Get(Accounts).onClick += OnButtonClickCallBack;
		UIEventListener.Get(ExchangeCode).onClick += OnButtonClickCallBack;
		UIEventListener.Get(CloseButton).onClick += OnButtonClickCallBack;
		
		UIEventListener.Get (CodeCloseButton).onClick += OnButtonClickCallBack;
		UIEventListener.Get (ExitButton).onClick += OnButtonClickCallBack;
		UIEventListener.Get (SureButton).onClick += OnButtonClickCallBack;
	}

	void	OnDisable()
	{
		UIEventListener.Get (CloseButton).onPress -= OnPressHandleEvent;
		UIEventListener.Get(MusicBar.gameObject).onClick -= OnButtonClickCallBack;
		UIEventListener.Get(SoundBar.gameObject).onClick -= OnButtonClickCallBack;
		UIEventListener.Get(Accounts).onClick -= OnButtonClickCallBack;
		UIEventListener.Get(ExchangeCode).onClick -= OnButtonClickCallBack;
		UIEventListener.Get (CloseButton).onClick -= OnButtonClickCallBack;

		UIEventListener.Get (CodeCloseButton).onClick -= OnButtonClickCallBack;
		UIEventListener.Get (ExitButton).onClick -= OnButtonClickCallBack;
		UIEventListener.Get (SureButton).onClick -= OnButtonClickCallBack;
	}
	
	void	Start()
	{
		// The panels sit one and two levels above the window's own panel. Example: window depth 10
		// gives the data panel 11 and the code panel 12, so the code panel covers the data panel.
		DataPanel.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
		CodePanel.depth = DataPanel.depth + 1;
		InitData ();
	}

	private	void	OnPressHandleEvent(GameObject obj, bool press)
	{
		// Only the close button's press is forwarded to the shared press handler.
		if (obj == CloseButton) {
			CGlobleConfig.OnPressHandleEvent(obj, press);
		}
	}

	private	void	OnButtonClickCallBack(GameObject obj)
	{	
		// The click sound plays for every routed button, including the empty confirm branch.
		ISingleton<CAudioManager>.Instance().PlayAudio("button");
		// The music bar flips the effect setting, not the background one. The flag is flipped
		// first, then the visuals are redrawn, then the audio manager is told.
		if (obj == MusicBar.gameObject) {
				if(isMusic)
				{
					isMusic = false;
					SetOff(MusicButton,MusicOn,MusicOff,MusicBar);
					ISingleton<CAudioManager>.Instance().SetEffectOnOrOff(false);
				}else
				{
					isMusic = true;
					SetOn(MusicButton,MusicOn,MusicOff,MusicBar);
					ISingleton<CAudioManager>.Instance().SetEffectOnOrOff(true);
				}
		}
		else if (obj == SoundBar.gameObject) {
				if(isSound)
				{
					isSound = false;
					SetOff(SoundButton,SoundOn,SoundOff,SoundBar);
					ISingleton<CAudioManager>.Instance().SetBackgroundOnOrOff(false);
				}
				else
				{
					isSound = true;
					SetOn(SoundButton,SoundOn,SoundOff,SoundBar);
					ISingleton<CAudioManager>.Instance().SetBackgroundOnOrOff(true);
				}
		} else if (obj == Accounts) {
			// The broadcast goes out and the closing tween starts before the SDK logout is
			// requested.
			Messenger.Broadcast(EUIEventType.EN_UI_SETTING_ACCOUNTS);
			TweenEnd();
            SdkU3d.ntLogout();
		}else if (obj == ExchangeCode) {
			// Any earlier error text is cleared each time the code panel opens.
			CodePanel.gameObject.SetActive(true);
			Error.text = string.Empty;
		}else if (obj == CloseButton) {
			TweenEnd();
		}else if(obj == CodeCloseButton)
		{
			// The close and exit buttons on the code panel both just hide it.
			CodePanel.gameObject.SetActive(false);
		}else if(obj == ExitButton)
		{
			CodePanel.gameObject.SetActive(false);
		}else if(obj == SureButton)
		{
		}
	}

	public override void	OnTweenEndCallBack()
	{
		// Runs after the closing tween finishes.
		base.OnTweenEndCallBack ();
		ISingleton<CUIWindowManager>.Instance().CloseWindow(EUIWindowID.EN_UIWID_SETTING_PANEL, true);
		// Destroying the singleton is required because its totals accumulate; a reused instance
		// would double them.
		ISingleton<CSystemSettingDataManager>.Destroy ();
	}
	
	private	void	InitData()
	{
		ISingleton<CSystemSettingDataManager>.Instance().InitData ();
		// The switches start from the audio manager's current state, so they match the settings
		// however the window was reached.
		isMusic = ISingleton<CAudioManager>.Instance().IsOpenEffect_;
		isSound = ISingleton<CAudioManager>.Instance().IsOpenBackground_;
		OnShowData ();
		if (isMusic) {
			SetOn(MusicButton,MusicOn,MusicOff,MusicBar);
		}else{
			SetOff(MusicButton,MusicOn,MusicOff,MusicBar);
		}
		
		if (isSound) {
			SetOn(SoundButton,SoundOn,SoundOff,SoundBar);
		}else{
			SetOff(SoundButton,SoundOn,SoundOff,SoundBar);
		}
		// The code panel always starts hidden, whatever its state in the scene.
		CodePanel.gameObject.SetActive (false);
	}
	
	private	void	OnShowData()
	{
		SceneCup.text = ISingleton<CSystemSettingDataManager>.Instance ().GetSceneCup ();
		TaskCup.text = ISingleton<CSystemSettingDataManager>.Instance ().GetTaskCup ();
		AllGold.text = ISingleton<CSystemSettingDataManager>.Instance ().GetAllGold ();
		KillEnemy.text = ISingleton<CSystemSettingDataManager>.Instance ().GetKillEnemy ();
		DestroyNature.text = ISingleton<CSystemSettingDataManager>.Instance ().GetDestroyNature ();	
		// Shows the stored user ID with an "ID:" prefix.
		UserIDLabel.text = "ID:" + CGameData.Instance ().PlayerDeviceData_.UseID.ToString ();
	}
	
	private	void	SetOn(GameObject button,GameObject onObj,GameObject offObj,UISprite sprite)
	{
		// The knob moves to x = 53 when on and to x = -53 in SetOff. The on and off objects swap,
		// and the bar sprite changes to match.
		button.transform.localPosition = new Vector3 (53, 0, 0);
		onObj.SetActive (true);
		offObj.SetActive (false);
		sprite.spriteName = "texture_setting_open";
	}
	
	private	void	SetOff(GameObject button,GameObject onObj,GameObject offObj,UISprite sprite)
	{
		button.transform.localPosition = new Vector3 (-53, 0, 0);
		onObj.SetActive (false);
		offObj.SetActive (true);
		sprite.spriteName = "texture_setting_close";
	}
}
