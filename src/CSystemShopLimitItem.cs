/*
 * Shows one flash-sale slot and buys it with diamonds. InitData stores the sale period and prop,
 * then fills the icon, labels and button state. A click counts only while UpdateLimitButton finds
 * stock left in a Selling period. It marks ispay_, then either completes at once when the diamond
 * check passes or sends the player to recharge. Completion runs through OnOrderLimitCallBack,
 * called directly or by the EN_ORDER_SUCCE_LimitPay message. OnBuyLimitItemHandleEvent then grants
 * the prop, deducts diamonds, writes logs, saves, and records the bought count under the key sale
 * ID * 1000 + prop ID, which CheckBuyNumber reads back.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using Calratec;

public class CSystemShopLimitItem : MonoBehaviour
{
    public UISprite     HeadSprite;
    public GameObject   Flag;
    public UIButton     PanicButton;
    public UISprite     PanicButtonBg;
    public UILabel      Name;
    public UILabel      Number;
    public GameObject   PriceObj;
    public UILabel      Cost;

    /// <summary>
    /// Both are set only by InitData, and every handler dereferences them, so InitData must run
    /// before any click or order message reaches this slot.
    /// </summary>
    private FlashSaleTime flashSaleTime_;
    private Calratec.PropData propData_;

    /// <summary>
    /// 1 means the prop is granted as debris and 2 means it is granted as goods. It is set only
    /// when a goods template is found, otherwise it stays 0.
    /// </summary>
    private int Type_;
	/// <summary>
	/// Set by a successful click and cleared by the matching order callback. Only the slot that
	/// started a purchase reacts to a broadcast for its SMSAgent_ id.
	/// </summary>
	public bool ispay_ = false;

    void OnEnable()
    {
        UIEventListener.Get(PanicButton.gameObject).onClick += OnButtonClickCallBack;
		Messenger.AddListener<int,bool> (OnOrderLimitCallBack, ESystemEventType.EN_ORDER_SUCCE_LimitPay);
    }

    void OnDisable()
    {
        UIEventListener.Get(PanicButton.gameObject).onClick -= OnButtonClickCallBack;
		Messenger.RemoveListener<int,bool>(OnOrderLimitCallBack, ESystemEventType.EN_ORDER_SUCCE_LimitPay);
    }

    void OnButtonClickCallBack(GameObject obj)
    {
        // UpdateLimitButton also refreshes the button's look, so a stale click on a sold-out or
        // not-started slot is rejected here.
        if (obj == PanicButton.gameObject && UpdateLimitButton())
        {
			ispay_ = true;
			ISingleton<CGameOrderManager>.instance.OrderPID = propData_.SMSAgent_;
			if(ISingleton<CSystemShopDataManager>.Instance ().CheckDiamond(propData_.Diamond_))
			{
				// With enough diamonds the callback is invoked with isorder false, so nothing is
				// credited before the purchase deducts the price.
				OnOrderLimitCallBack(propData_.SMSAgent_);
			}else{
				if(CGlobleConfig.IsLoginZenvaLor)
				{
					ShowDialog ();
				}else{
					ISingleton<CUIWindowManager>.Instance().AddShowWindow(EUIWindowType.EN_UI_Other, EUIWindowID.EN_UIWID_ORDER_PANEL, 0);
				}
			}
        }
    }

    void ShowDialog()
    {
        CSimpleDialog dialog = ISingleton<CDialogManager>.Instance ().CreateNormalDialog (ISingleton<CUIWindowManager>.Instance().uiRoot_.transform, EDialogType.EN_DIALOG_TYPE_TIPS);
        dialog.ShowDialog ("钻石不足，是否充值", "提示");
        dialog.SetStyle (EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
        dialog.DestoryOnClick (true);
        dialog.delegate_ = OnDialogClickHandleEvent;
    }

    private void OnOrderLimitCallBack(int pid,bool isorder = false)
    {
		// Clearing ispay_ before the work means a repeated event with the same pid does nothing.
		// When isorder is true, Diamond_ is credited first so the later CoustDiamond deduction
		// balances it.
		if(pid == propData_.SMSAgent_ && ispay_)
		{
			ispay_ = false;
			if(isorder)
			{
				CGameData.Instance ().AddDiamond (propData_.Diamond_,true);
			}
			OnBuyLimitItemHandleEvent (propData_.ID_);
		}
    }

    private void OnBuyLimitItemHandleEvent(int id)
    {
        if (id != propData_.ID_)
        {
            return;
        }

        // When no template was found, Type_ is 0: nothing is granted, but the logs and the
        // purchase record are still written.
        if (Type_ == 1)
        {
            ISingleton<CSystemShopDataManager>.Instance().AddDebris(ISingleton<CGoodsTempleteConfig>.Instance().GetGoodsTempleteByItemID(propData_.ID_).Data_, propData_.Number_);
        }
        else if (Type_ == 2)
        {
            ISingleton<CSystemShopDataManager>.Instance().AddGoods(propData_.ID_, propData_.Number_);
        }

        List<CSellGoods> goodsList = new List<CSellGoods>();
        CSellGoods goods = new CSellGoods();
        goods.item_id = propData_.ID_;
        goods.item_num = propData_.Number_;
        goodsList.Add(goods);
        CGameData.Instance().GetWriteGameLogMgr().CreateResourceChangeLog(13, string.Empty, "[]", 0, 0, JsonMapper.ToJson(goodsList), string.Empty);


        int costNumber = CGameData.Instance().CoustDiamond(propData_.Diamond_);
        // The log gets Diamond_ minus CoustDiamond's return value, and that return value, as two
        // separate figures.
        CGameData.Instance().GetWriteGameLogMgr().CreateYuanBaoUseLog("LimitBuy", propData_.Diamond_ - costNumber, costNumber);

        CGameData.Instance().GetWriteGameLogMgr().CreateAchievementDetailsLog(3, propData_.Number_);
        CGameData.Instance().GetWriteGameLogMgr().CreateLimitBuyLog(propData_.ID_);
        
        ISingleton<Calratec.CGameDataConfig>.Instance().WriteCrystalData(Calratec.CGameData.Instance().GetCrystalData());
        ISingleton<Calratec.CGameDataConfig>.Instance().WritePlayerData(Calratec.CGameData.Instance());
        
        Calratec.CGameData.Instance().SaveWriteGameLogData();
        ISingleton<CNetWorkDataManager>.Instance().SendGameLog();
        // The key combines sale and prop, e.g. sale 3 and prop 405 give 3405. Keys from different
        // sales stay apart only while prop IDs are below 1000.
        Calratec.CGameData.Instance().GetPlayerGameShopLog().AddShop(flashSaleTime_.ID * 1000 + propData_.ID_, propData_.Number_);

        CSimpleDialog dialog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(ISingleton<CUIWindowManager>.Instance().uiRoot_.transform, EDialogType.EN_DIALOG_TYPE_TIPS);
        dialog.ShowDialog("抢购成功", "提示");
        dialog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_NO_BUTTON);
        dialog.DestoryOnClick(true);

        // Re-evaluated after recording the purchase, so the button turns to sold out once the
        // bought count reaches Number_.
        UpdateLimitButton();
    }

    private void OnDialogClickHandleEvent(int number)
    {
        // Only button index 1 opens the recharge view; any other index just closes the dialog.
        if (number == 1)
        {
            Messenger.Broadcast(EUIEventType.EN_UI_SHOP_SHOPPAYSHOW);
        }
    }

    public void InitData(FlashSaleTime fsTime, Calratec.PropData proData)
    {        
        this.flashSaleTime_ = fsTime;
        this.propData_ = proData;
        
        UpdateLimitHeadName();
        UpdateLimitButton();
    }

    private void UpdateLimitHeadName()
    {
        Calratec.CGoodsTemplete fsData = ISingleton<CGoodsTempleteConfig>.Instance().GetGoodsTempleteByItemID(propData_.ID_);
        if (fsData != null)
        {
            // IDs from 301 up use the template's Data_ for a 90x90 debris icon. Lower IDs use the
            // ID itself for a 70x70 icon. The flag appears from 401 up.
            if (propData_.ID_ > 300)
            {
                HeadSprite.spriteName = "texture_goods_" + fsData.Data_ + "_0";
                HeadSprite.SetDimensions(90, 90);
                Type_ = 1;
            }
            else
            {
                HeadSprite.spriteName = "texture_goods_" + propData_.ID_;
                HeadSprite.SetDimensions(70, 70);
                Type_ = 2;
            }
            if (propData_.ID_ < 401)
            {
                Flag.SetActive(false);
            }
            else
            {
                Flag.SetActive(true);
            }
            Name.text = fsData.StrName_ + " x" + propData_.Number_;
            Number.text = propData_.Number_.ToString();
            Cost.text = "x" + propData_.Diamond_;
            
        }
    }

    private bool UpdateLimitButton()
    {
        if (flashSaleTime_.Type == ShopFlashSaleType.Selling)
        {
            // Stock left is Number_ minus the count already bought, e.g. 5 - 5 = 0 gives sold out.
            // For periods other than Selling and UnSellStart, the button is left as it was and
            // false is returned.
            int number = propData_.Number_ - CheckBuyNumber();
            if (number > 0)
            {
                PanicButton.enabled = true;
                return true;
            }
            else
            {
                PanicButton.enabled = false;
                PanicButtonBg.spriteName = "texture_shop_SoldOut";
            }
        }
        else if (flashSaleTime_.Type == ShopFlashSaleType.UnSellStart)
        {
            PanicButton.enabled = false;
            PanicButtonBg.spriteName = "texture_shop_NotStarted";
        }
        return false;
    }

    private int CheckBuyNumber()
    {
        int number = Calratec.CGameData.Instance().GetPlayerGameShopLog().GetShop(flashSaleTime_.ID * 1000 + propData_.ID_);
        // GetShop reports -1 when nothing is recorded under the key, which counts as zero bought.
        if (number == -1)
        {
            return 0;
        }
        return number;
    }
}
