/*
 * Shows one diamond recharge package and applies a completed payment. InitData uses BuyTypeList_
 * and the purchase count to choose a quota layout or a normal layout, with or without the
 * super-value flag. SetShow fills the labels and computes AddNumber_, the diamonds granted. A
 * click sends an order request with ProductOrderType as the product id. The EN_ORDER_SUCCE_Diamond
 * message reaches OnOrderDiamondSucce, which credits diamonds, counts the purchase, logs and
 * saves, then re-runs InitData so the layout follows the new count.
 */
using UnityEngine;
using Calratec;

public class CSystemShopPayItem : MonoBehaviour
{
	/// <summary>
	/// This is the product id sent with the order and compared against each success message. Each
	/// instance sets its own value in the inspector.
	/// </summary>
	public int ProductOrderType = 1;
    public UISprite Head;
    public UISprite FlagSprite;
    public UILabel Name;
    public UILabel Desc;
    public UILabel SurpriseLabel;
    public UILabel QuotaLabel;
    public UILabel Price;

    private Calratec.CRechargeData RechargeData_;
    /// <summary>
    /// Written only by SetShow, so it keeps its previous value (0 at start) when InitData finds no
    /// matching BuyTypeList_ case.
    /// </summary>
    private int AddNumber_;

    void OnEnable()
    {
        UIEventListener.Get(gameObject).onClick += OnButtonClickCallBack;
        Messenger.AddListener<NtUniSdk.Unity3d.NtOrderInfo>(OnOrderDiamondSucce, ESystemEventType.EN_ORDER_SUCCE_Diamond);
    }

    void OnDisable()
    {
        UIEventListener.Get(gameObject).onClick -= OnButtonClickCallBack;
        Messenger.RemoveListener<NtUniSdk.Unity3d.NtOrderInfo>(OnOrderDiamondSucce, ESystemEventType.EN_ORDER_SUCCE_Diamond);
    }

    void OnButtonClickCallBack(GameObject obj)
    {
        // Clicks are ignored until InitData has supplied recharge data.
        if (obj == gameObject && RechargeData_ != null)
        {
			ISingleton<CGameOrderManager>.Instance ().OrderPID = ProductOrderType;
			ISingleton<CGameOrderManager>.Instance().SendOrderReq(ISingleton<CGameOrderManager>.Instance().OrderPID.ToString());     
        }
    }

    private void OnOrderSuccess(int pid)
    {
		if(pid == this.ProductOrderType)
        {
            ISingleton<CSystemShopDataManager>.Instance().AddDiamond(RechargeData_.Price_, AddNumber_);

            AddShop(RechargeData_.Index_);
            // The recharge flag is raised only when neither flag is set yet; later purchases leave
            // both flags alone.
            if (!CGameData.Instance().GetPlayerGameShopLog().IsReceiveRecharge && !CGameData.Instance().GetPlayerGameShopLog().IsRecharge)
            {
                CGameData.Instance().GetPlayerGameShopLog().IsRecharge = true;
            }
			CSimpleDialog dialog = ISingleton<CDialogManager>.Instance ().CreateNormalDialog (ISingleton<CUIWindowManager>.Instance ().uiRoot_.transform, EDialogType.EN_DIALOG_TYPE_TIPS);
			dialog.ShowDialog ("成功充值" + AddNumber_ + "钻石", "提示");
			dialog.SetStyle (EDialogStyle.EN_DIALOG_TYPE_NO_BUTTON);
			dialog.DestoryOnClick (true);
            // The purchase count is now at least 1, so re-running InitData switches a quota
            // package to its normal layout.
            InitData(RechargeData_);
            
            CGameData.Instance().GetWriteGameLogMgr().CreatePrepaidLog(AddNumber_, RechargeData_.Price_, string.Empty, 1, string.Empty, string.Empty, string.Empty);

            ISingleton<CGameDataConfig>.Instance().WritePlayerGameShopLog(CGameData.Instance().GetPlayerGameShopLog());            
            ISingleton<CGameDataConfig>.Instance().WritePlayerData(CGameData.Instance());
            
            CGameData.Instance().SaveWriteGameLogData();
            ISingleton<CNetWorkDataManager>.Instance().SendGameLog();
        }
    }

    private void OnOrderDiamondSucce(NtUniSdk.Unity3d.NtOrderInfo info)
    {
        // productId must parse as an integer; a non-numeric id throws before anything is credited.
        if(int.Parse(info.productId) == this.ProductOrderType)
        {
            ISingleton<CSystemShopDataManager>.Instance().AddDiamond(RechargeData_.Price_, AddNumber_);

            AddShop(RechargeData_.Index_);
            if (!CGameData.Instance().GetPlayerGameShopLog().IsReceiveRecharge && !CGameData.Instance().GetPlayerGameShopLog().IsRecharge)
            {
                CGameData.Instance().GetPlayerGameShopLog().IsRecharge = true;
            }
            
            CGameData.Instance().GetWriteGameLogMgr().CreatePrepaidLog(AddNumber_, RechargeData_.Price_, string.Empty, 
				(int)info.orderStatus, info.orderDesc, info.orderChannel, info.orderId);

            ISingleton<CGameDataConfig>.Instance().WritePlayerGameShopLog(CGameData.Instance().GetPlayerGameShopLog());            
            ISingleton<CGameDataConfig>.Instance().WritePlayerData(CGameData.Instance());
            
            CGameData.Instance().SaveWriteGameLogData();
            // The dialog and the log upload happen only once the order manager holds no
            // undelivered orders. While queued orders remain, each one is credited and saved
            // silently.
            if(ISingleton<CGameOrderManager>.Instance().NotDeliverNtOrderInfos.Count == 0)
            {
				CSimpleDialog dialog = ISingleton<CDialogManager>.Instance ().CreateNormalDialog (ISingleton<CUIWindowManager>.Instance ().uiRoot_.transform, EDialogType.EN_DIALOG_TYPE_TIPS);
				dialog.ShowDialog ("成功充值" + AddNumber_ + "钻石", "提示");
				dialog.SetStyle (EDialogStyle.EN_DIALOG_TYPE_NO_BUTTON);
				dialog.DestoryOnClick (true);
	            ISingleton<CNetWorkDataManager>.Instance().SendGameLog();
            }
            InitData(RechargeData_);
        }
    }

    public void InitData(Calratec.CRechargeData rechargeData)
    {
        this.RechargeData_ = rechargeData;

        // Only a two-element BuyTypeList_ is handled. If [1] is 1, the quota layout shows until
        // the first purchase; after that, or when [1] is 0, [0] chooses plain (0) or super value
        // (2). For example, {2,1} shows quota, then super value after one purchase. Any other
        // values leave the display unchanged.
        if (rechargeData.BuyTypeList_ != null && rechargeData.BuyTypeList_.Count == 2)
        {
            if (rechargeData.BuyTypeList_[1] == 1)
            {
                if (GetShop(rechargeData.Index_) == 0)
                {
                    SetShow(rechargeData, true, false);
                }
                else
                {
                    if (rechargeData.BuyTypeList_[0] == 0)
                    {
                        SetShow(rechargeData, false, false);
                    }
                    else if (rechargeData.BuyTypeList_[0] == 2)
                    {
                        SetShow(rechargeData, false, true);
                    }
                }
            }
            else if (rechargeData.BuyTypeList_[1] == 0)
            {
                if (rechargeData.BuyTypeList_[0] == 0)
                {
                    SetShow(rechargeData, false, false);
                }
                else if (rechargeData.BuyTypeList_[0] == 2)
                {
                    SetShow(rechargeData, false, true);
                }
            }
        }
    }

    private void SetShow(Calratec.CRechargeData rechargeData, bool isQuota, bool isSurprise)
    {
        // The icon index is one below Index_, e.g. Index_ 1 uses diamond sprite 0.
        Head.spriteName = "texture_goods_diamond_" + (rechargeData.Index_ - 1);
        Name.text = rechargeData.Name_;
		Price.text = rechargeData.Price_.ToString ();
        if (isQuota)
        {
            Desc.text = rechargeData.Desc_2_;
            SurpriseLabel.gameObject.SetActive(false);
            QuotaLabel.gameObject.SetActive(true);

            FlagSprite.gameObject.SetActive(true);
            FlagSprite.spriteName = "texture_shop_Quota";

			// The quota layout grants IngotNum_ plus Rebate_2_, e.g. 60 + 60 = 120. The normal
			// layout below uses Rebate_1_ instead.
			AddNumber_ = rechargeData.IngotNum_ + rechargeData.Rebate_2_;
        }
        else
        {
            Desc.text = rechargeData.Desc_1_;
            SurpriseLabel.gameObject.SetActive(true);
            QuotaLabel.gameObject.SetActive(false);

            if (isSurprise)
            {
                FlagSprite.gameObject.SetActive(true);
                FlagSprite.spriteName = "texture_shop_SuperValue";
            }
            else
            {
                FlagSprite.gameObject.SetActive(false);
            }

			AddNumber_ = rechargeData.IngotNum_ + rechargeData.Rebate_1_;
        }
    }

    private void AddShop(int id)
    {
        // Each completed payment adds 1 under the package index; GetShop reads this back, with -1
        // (no record) counted as 0.
        CGameData.Instance().GetPlayerGameShopLog().AddShop(id, 1);
    }

    private int GetShop(int id)
    {
        int number = CGameData.Instance().GetPlayerGameShopLog().GetShop(id);
        if (number == -1)
        {
            return 0;
        }
        return number;
    }
}
