/*
 * Runs a three-tab shop window: a paid draw that spends diamonds and shows its results as animated
 * heads, a flash-sale list with a countdown refreshed every second, and a recharge list. A tab
 * click or the opening tab index picks the active tab through SetButtonPressed. A draw goes
 * InitBalance → GetDebris → DebrisTween → OnTweenFinished → OnLotteryHero, and OnLotteryHero is
 * then called again by a UI event for each further queued result. The isTweenOver flag is shared
 * along this path and blocks the result panel's buttons until the showcase queue is used up. When
 * diamonds run short, OnDialogShow stores the order type and opens either a recharge prompt or the
 * order window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Calratec;
using NtUniSdk.Unity3d;

/// <summary>
/// Window script whose click and event handlers live only while it is enabled. The panels are built
/// once in Start, and the flash-sale countdown is kept current in Update.
/// </summary>
public class CSystemShopUIManager : CBaseWindow 
{
    public UIPanel OtherPanel;
    public GameObject FoodButton;   //福寿果按钮
    public UISprite FoodSprite;     //福寿果精灵
    public GameObject LimitButton;  //限时特卖按钮
    public UISprite LimitSprite;    //限时特卖精灵
    public GameObject PayButton;    //仙灵购买按钮
    public UISprite PaySprite;      //仙灵购买精灵
    public GameObject CloseButton;  //关闭按钮
    public GameObject FoodObj;      //福寿果内容父节点
    public GameObject LimitObj;     //限时特卖内容父节点
    public GameObject PayObj;       //仙灵购买内容父节点

    public GameObject Balance;      //结算福寿父节点
    public GameObject BuyOnceButton;//购买一次按钮  
    public GameObject BuyTenButton; //购买十次按钮
    public UILabel OnceLabel;       //购买一次横线文本
    public UILabel TenLabel;        //购买十次横线文本


    public GameObject GoodsInfo;    //福寿果详情父节点
    public UILabel GoodsTitle;      //福寿果详情名称文本
    public UILabel GodosDesc;       //福寿果详情简介文本
    public GameObject OnecFoodHead; //购买一次头像按钮
    public GameObject TenFoodHead;  //购买十次头像按钮
    public UIGrid DebrisGrid;       //碎片容器
    public GameObject SureButton;   //确定按钮
    public GameObject OnceButton;   //购买一次按钮
    public GameObject TenButton;    //购买十次按钮
    public GameObject HeadItem;     //随机碎片模块
    public UILabel BuyLabel;        //本次支出文本
    public UILabel DiamondNum;      //本次支出数量
    public Transform Origin;        //掉落起始位置

    public UILabel FlashSale;       //限时特卖显示状态
    public UILabel FlashSaleBg;     //限时特卖显示状态背景
    public UILabel FlashSaleTime;   //限时特卖显示时间
    public UILabel PromptTime;      //距离特卖开始提示时间
    public UIPanel PromptPanel;     //限时特卖物品列表
    public UIGrid PromptGrid;       //限时特卖容器
    public GameObject PromptItem;   //限时特卖物品模块
    public GameObject FlashSaleTimeBg;  //限时特卖显示时间背景

    public UIPanel PayPanel;        //仙灵购买物品列表
    public GameObject PayItem;      //仙灵购买物品模块

    /// <summary>
    /// Seconds gathered since the countdown text was last refreshed. Update resets it once it
    /// reaches one second.
    /// </summary>
    private float deltatime_ = 0;   //限时特卖提示
    /// <summary>
    /// Current flash-sale snapshot. It is set in InitLimitData, replaced through
    /// UpdateFlashSaleTime, and read every second by SetPromptShow.
    /// </summary>
    private FlashSaleTime fsTime_;  //限时特卖提示时间

    private bool IsAtFoodSuccess_ = false;   //按钮的成功

    /// <summary>
    /// Head objects of the last draw. They are destroyed and cleared before each new draw, so only
    /// one draw's results are shown at a time.
    /// </summary>
    private List<GameObject> HeadList = new List<GameObject>(); //碎片列表
    private List<GameObject> PromptList = new List<GameObject>();   //限时特卖物品列表

    /// <summary>
    /// Turns false at the start of each draw and true again only when OnLotteryHero finds its queue
    /// used up. While it is false, SureButton, OnceButton and TenButton do nothing.
    /// </summary>
    private bool isTweenOver = true;    //预制表现效果是否结束

    /// <summary>
    /// Queue of draw results that get a goods-panel showcase, filled by GetDebris. Plain fragment
    /// results and Normal results are never added.
    /// </summary>
    private List<LotteryTower> LotteryList_ = new List<LotteryTower>();     //碎片对应英雄列表

    /// <summary>
    /// Index of the next LotteryList_ entry to show. GetDebris resets it to 0 and OnLotteryHero
    /// advances it by one per showcase.
    /// </summary>
    private int LotteryCount_ = 0;   //碎片抽取展示计数

    void Start()
    {
        // Child panels are stacked above this window's own depth. For example, window depth 10
        // gives the sale and recharge lists 11, OtherPanel 12 and the result panel 13, so the
        // result panel draws over everything else.
        int depth = gameObject.GetComponent<UIPanel>().depth + 1;

        PromptPanel.depth = depth;
        PayPanel.depth = depth;
        OtherPanel.depth = depth + 1;
        Balance.GetComponent<UIPanel>().depth = depth + 2;

        // Unity calls OnEnable before Start on the first activation, so the data manager's
        // InitData in OnEnable has already run before the panels are built here.
        InitData();
    }

    void Update()
    {
        // Throttles the countdown text to about one refresh per second. After a reset, the current
        // frame's delta is still added, so the next refresh is counted from this frame.
        if (deltatime_ >= 1.0f)
        {
            deltatime_ = 0.0f;
            SetPromptShow(fsTime_);
        }
        deltatime_ += Time.deltaTime;
    }

    void OnEnable() 
    {
        // Reloads shop data on every activation, before the flash-sale state is read below.
        ISingleton<CSystemShopDataManager>.Instance().InitData();

        FlashSaleTime fsTime = ISingleton<CSystemShopDataManager>.Instance().GetFlashSaleData();
        // Sets the data manager's IsPassSelling flag the first time the window opens during an
        // active sale. Later openings find it already true and skip this.
        if (fsTime != null && !ISingleton<CSystemShopDataManager>.Instance().IsPassSelling && fsTime.Type == ShopFlashSaleType.Selling)
        {
            ISingleton<CSystemShopDataManager>.Instance().IsPassSelling = true;
        }

        // Each handler added here has a matching removal in OnDisable. Without the removal,
        // disabling and re-enabling the window would fire every callback twice.
        UIEventListener.Get(FoodButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(LimitButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(PayButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(CloseButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(BuyOnceButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(BuyTenButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(SureButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(OnceButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(TenButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(OnecFoodHead).onPress += OnButtonPress;
        UIEventListener.Get(TenFoodHead).onPress += OnButtonPress;

        Messenger.AddListener<FlashSaleTime>(UpdateFlashSaleTime, EUIEventType.EN_UI_SHOP_FLASHSALESHOW);
        Messenger.AddListener(OnShopPayShow, EUIEventType.EN_UI_SHOP_SHOPPAYSHOW);
        Messenger.AddListener(OnLotteryHero, EUIEventType.EN_UI_SHOP_LOTTERYHERO);      //抽取英雄展示事件
        Messenger.AddListener<int>(OnBuyShopFoodHandleEvent, ESystemEventType.EN_BUY_SHOP_FOOD_ITEM_COMPLETE); //商店购买的事件
        Messenger.AddListener<bool,bool>(OnOrderFoodCallBack, ESystemEventType.EN_ORDER_SUCCE_FOOD);    //商店付款弹出框的结果
    }

    void OnDisable() 
    {
        UIEventListener.Get(FoodButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(LimitButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(PayButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(CloseButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(BuyOnceButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(BuyTenButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(SureButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(OnceButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(TenButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(OnecFoodHead).onPress -= OnButtonPress;
        UIEventListener.Get(TenFoodHead).onPress -= OnButtonPress;

        Messenger.RemoveListener<int>(OnBuyShopFoodHandleEvent, ESystemEventType.EN_BUY_SHOP_FOOD_ITEM_COMPLETE);
        Messenger.RemoveListener<FlashSaleTime>(UpdateFlashSaleTime, EUIEventType.EN_UI_SHOP_FLASHSALESHOW);
        Messenger.RemoveListener(OnShopPayShow, EUIEventType.EN_UI_SHOP_SHOPPAYSHOW);
        Messenger.RemoveListener(OnLotteryHero, EUIEventType.EN_UI_SHOP_LOTTERYHERO);
        Messenger.RemoveListener<bool, bool>(OnOrderFoodCallBack, ESystemEventType.EN_ORDER_SUCCE_FOOD);
    }

    /// <summary>
    /// Closes the shop window through the window manager after the base handling runs. The battle
    /// is resumed only when CGlobleConfig.isStartGame_ is set.
    /// </summary>
    public override void OnTweenEndCallBack()
    {
        base.OnTweenEndCallBack();

        ISingleton<CUIWindowManager>.Instance().CloseWindow(EUIWindowID.EN_UIWID_SHOP_PANEL, true);
        if (CGlobleConfig.isStartGame_)
        {
            ISingleton<CSystemBattlenDataManager>.Instance().ResumeGame();
        }
    }

    /// <summary>
    /// 拖动头像事件
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="ispress"></param>
    private void OnButtonPress(GameObject obj,bool ispress)
    {
        // Both head buttons show the same detail popup filled from item 202's template. The popup
        // sits at x -110 for the single head and at x 220 for the ten head. It hides on release,
        // or at once if the template is missing.
        if (obj == OnecFoodHead)    //单次
        {
            if (ispress)
            {
                GoodsInfo.SetActive(true);
                GoodsInfo.transform.localPosition = new Vector3(-110, 100, 0);
                CGoodsTemplete templete = ISingleton<CGoodsTempleteConfig>.Instance().GetGoodsTempleteByItemID(202);
                if (templete != null)
                {
                    GoodsTitle.text = templete.StrName_;
                    GodosDesc.text = templete.StrDesc_;
                }
                else
                {
                    GoodsInfo.SetActive(false);
                }
            }
            else
            {
                GoodsInfo.SetActive(false);
            }
        }
        else if (obj == TenFoodHead)     //十连
        {
            if (ispress)
            {
                GoodsInfo.SetActive(true);
                GoodsInfo.transform.localPosition = new Vector3(220, 100, 0);
                CGoodsTemplete templete = ISingleton<CGoodsTempleteConfig>.Instance().GetGoodsTempleteByItemID(202);
                if (templete != null)
                {
                    GoodsTitle.text = templete.StrName_;
                    GodosDesc.text = templete.StrDesc_;
                }
                else
                {
                    GoodsInfo.SetActive(false);
                }
            }
            else
            {
                GoodsInfo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 按钮点击回调事件
    /// </summary>
    /// <param name="obj"></param>
    private void OnButtonClickCallBack(GameObject obj)
    {
        // The click sound plays for every button, including those that do nothing while
        // isTweenOver is false.
        ISingleton<CAudioManager>.Instance().PlayAudio("button");

        if (obj == FoodButton) 
        {
            SetButtonPressed(obj);
        }
        else if (obj == LimitButton)
        {
            SetButtonPressed(obj);
        }
        else if (obj == PayButton)//购买福寿果按钮
        {
            SetButtonPressed(obj);
        }
        else if (obj == CloseButton)
        {
            TweenEnd();
        }
        else if (obj == BuyOnceButton)
        {
            // If the balance covers the price, InitBalance both opens the result panel and starts
            // the draw. That draw spends the diamonds at once, so this check is the only guard
            // before the cost is taken.
            int price = ISingleton<CSystemShopDataManager>.Instance().LotteryData.OnceDiamond_;
            if (ISingleton<CSystemShopDataManager>.Instance().CheckDiamond(price))
            {
                InitBalance(true);
            }
            else
            {
                OnDialogShow(ProductOrderType.OneFood);
            }
        }
        else if (obj == BuyTenButton)
        {
            int price = ISingleton<CSystemShopDataManager>.Instance().LotteryData.TenDiamond_;
            if (ISingleton<CSystemShopDataManager>.Instance().CheckDiamond(price))
            {
                InitBalance(false);
            }
            else
            {
                OnDialogShow(ProductOrderType.TenFood);
            }
        }
        else if (obj == SureButton)
        {
            // The result panel can only be closed after the draw animation and every queued
            // showcase have finished.
            if (isTweenOver)
            {
                Balance.SetActive(false);
            }
        }
        else if (obj == OnceButton)//结算福寿
        {
            // OnceButton and TenButton sit inside the result panel and repeat the draw of the kind
            // shown. If diamonds are short, the panel is hidden and the recharge path opens.
            if (isTweenOver)
            {
                int price = ISingleton<CSystemShopDataManager>.Instance().LotteryData.OnceDiamond_;
                if (ISingleton<CSystemShopDataManager>.Instance().CheckDiamond(price))
                {
                    StartCoroutine(GetDebris(true));
                }
                else
                {
                    OnDialogShow(ProductOrderType.OneFood);
                    Balance.SetActive(false);
                }
            }
        }
        else if (obj == TenButton)
        {
            if (isTweenOver)
            {
                int price = ISingleton<CSystemShopDataManager>.Instance().LotteryData.TenDiamond_;
                if (ISingleton<CSystemShopDataManager>.Instance().CheckDiamond(price))
                {
                    StartCoroutine(GetDebris(false));
                }
                else
                {
                    OnDialogShow(ProductOrderType.TenFood);
                    Balance.SetActive(false);
                }
            }
        }
    }

    private void InitData()
    {
        InitFoodData();
        InitLimitData();
        InitPayData();

        // Index 0 opens the flash-sale tab while a sale is running and the draw tab otherwise.
        // Index 1 always opens the flash-sale tab, the ingot kind opens the recharge tab, and any
        // other value opens the draw tab.
        if (CGlobleConfig.ShopPanelIndex == 0)
        {
            // fsTime_ must already be set here. It is filled by InitLimitData, which runs on the
            // line above this block.
            if (fsTime_.Type == ShopFlashSaleType.Selling)
            {
                SetButtonPressed(LimitButton);
            }
            else
            {
                SetButtonPressed(FoodButton);
            }
        }
        else if (CGlobleConfig.ShopPanelIndex == 1)
        {
            SetButtonPressed(LimitButton);
        }
        else if (CGlobleConfig.ShopPanelIndex == ShopKindType.Shop_Ingot)
        {
            SetButtonPressed(PayButton);
        }
        else
        {
            SetButtonPressed(FoodButton);
        }

        // After use, the index is reset to the ingot tab, so the next opening lands on the recharge
        // tab unless a caller sets the index again first.
        CGlobleConfig.ShopPanelIndex = ShopKindType.Shop_Ingot;

        //如果缓存有支付成功订单号，则补发
        SendNotDeliverOrderIDMessage();
    }

    private void SendNotDeliverOrderIDMessage() 
    {
        // Each cached order is broadcast as a separate EN_ORDER_SUCCE event, in list order. The
        // list is then cleared, so the same orders are not broadcast again on the next opening
        // unless new ones are cached.
        List<NtOrderInfo> orderinfoList = ISingleton<CGameOrderManager>.Instance().NotDeliverNtOrderInfos;

        for (int i = 0; i < orderinfoList.Count; i++) 
        {
            Messenger.Broadcast<NtOrderInfo>(ESystemEventType.EN_ORDER_SUCCE, orderinfoList[i]);
        }

        ISingleton<CGameOrderManager>.Instance().NotDeliverNtOrderInfos.Clear();
        ISingleton<CNetWorkDataManager>.Instance().SendGameLog();
    }

    /// <summary>
    /// 设置关键图片按下状态
    /// </summary>
    /// <param name="obj"></param>
    private void SetButtonPressed(GameObject obj)
    {
        // Keeps exactly one content node active and its tab sprite in the pressed state.
        // MakePixelPerfect follows each sprite swap so the widget is resized to the new sprite.
        // Any other object passed in changes nothing.
        if (obj == FoodButton)
        {
            FoodObj.SetActive(true);
            FoodSprite.spriteName = "texture_shop_FoodPressed";
            FoodSprite.MakePixelPerfect();
            LimitSprite.spriteName = "texture_shop_LimitedTimeSaleNormal";
            LimitSprite.MakePixelPerfect();
            LimitObj.SetActive(false);
            PayObj.SetActive(false);
            PaySprite.spriteName = "texture_shop_PayNormal";
            PaySprite.MakePixelPerfect();
        }
        else if (obj == LimitButton)
        {
            FoodObj.SetActive(false);
            FoodSprite.spriteName = "texture_shop_FoodNormal";
            FoodSprite.MakePixelPerfect();
            LimitSprite.spriteName = "texture_shop_LimitedTimeSalePressed";
            LimitSprite.MakePixelPerfect();
            LimitObj.SetActive(true);
            PayObj.SetActive(false);
            PaySprite.spriteName = "texture_shop_PayNormal";
            PaySprite.MakePixelPerfect();
        }
        else if (obj == PayButton)
        {
            FoodObj.SetActive(false);
            FoodSprite.spriteName = "texture_shop_FoodNormal";
            FoodSprite.MakePixelPerfect();
            LimitSprite.spriteName = "texture_shop_LimitedTimeSaleNormal";
            LimitSprite.MakePixelPerfect();
            LimitObj.SetActive(false);
            PayObj.SetActive(true);
            PaySprite.spriteName = "texture_shop_PayPressed";
            PaySprite.MakePixelPerfect();
        }
    }



    /// <summary>
    /// 初始化福寿面板
    /// </summary>
    private void InitFoodData()
    {
        // The result panel is hidden again on every build, so a new opening never starts on an old
        // draw's results.
        Balance.SetActive(false);   //福寿结算界面还原到第一次

        OnceLabel.text = ISingleton<CSystemShopDataManager>.Instance().LotteryData.OnceDiamond_.ToString();
        TenLabel.text = ISingleton<CSystemShopDataManager>.Instance().LotteryData.TenDiamond_.ToString();
    }

    /// <summary>
    /// 初始化限时特卖面板
    /// </summary>
    private void InitLimitData()
    {
        // Also runs again through UpdateFlashSaleTime. The old item objects are therefore
        // destroyed before new ones are made, or the list would grow with duplicates. When the
        // state is UnSellEnd, the header and list are left as they were.
        fsTime_ = ISingleton<CSystemShopDataManager>.Instance().GetFlashSaleData();
        SetFlashSaleShow(fsTime_);
        if (fsTime_.Type != ShopFlashSaleType.UnSellEnd)   
        {
            for (int i = 0; i < PromptList.Count; i++)
            {
                Destroy(PromptList[i]);
            }
            PromptList.Clear();
            if (fsTime_.PropDataList != null)
            {
                for (int i = 0; i < fsTime_.PropDataList.Count; i++)
                {
                    // Copies are placed under the template's own parent and reset to unit scale.
                    // The template object itself stays in place.
                    GameObject obj = Instantiate(PromptItem) as GameObject;
                    if (obj != null)
                    {
                        obj.transform.parent = PromptItem.transform.parent;
                        obj.transform.localScale = Vector3.one;
                        obj.SetActive(true);
                        CSystemShopLimitItem LimitItem = obj.GetComponent<CSystemShopLimitItem>();
                        if (LimitItem != null)
                        {
                            LimitItem.InitData(fsTime_, fsTime_.PropDataList[i]);
                        }
                        PromptList.Add(obj);
                    }
                }
                PromptGrid.repositionNow = true;
            }
        }
    }

    /// <summary>
    /// 初始化仙灵购买面板
    /// </summary>
    private void InitPayData()
    {
        // One item is created per recharge entry, named by its Index_ in two digits, so Index_ 3
        // gives "03".
        List<CRechargeData> payList = ISingleton<CRechargeConfig>.Instance().GetCRechargeList();
        if (payList != null)
        {
            for (int i = 0; i < payList.Count; i++)
            {
                GameObject obj = Instantiate(PayItem) as GameObject;
                if (obj != null)
                {
                    obj.name = payList[i].Index_.ToString("D2");
                    obj.transform.parent = PayItem.transform.parent;
                    obj.transform.localScale = Vector3.one;
                    obj.SetActive(true);
                    CSystemShopPayItem payItem = obj.GetComponent<CSystemShopPayItem>();
                    // The order type is the entry position plus 14, so the first entry gets 14 and
                    // the second 15.
                    payItem.ProductOrderType = i + 14;
                    if (payItem != null)
                    {
                        payItem.InitData(payList[i]);
                    }
                }
            }
        }
    }

        #region 福寿结算

    /// <summary>
    /// When the callback comes from a completed order, the one-draw or ten-draw price is first
    /// credited in diamonds. InitBalance then starts a draw that spends that same price. For
    /// example, with a price of 100 the balance rises by 100 and CoustDiamond(100) takes it away
    /// again.
    /// </summary>
    private void OnOrderFoodCallBack(bool isone, bool isorder = false)
    {
        if (isorder)
        {
            if (isone)
            {
                CGameData.Instance().AddDiamond(ISingleton<CSystemShopDataManager>.Instance().LotteryData.OnceDiamond_, true);
            }
            else
            {
                CGameData.Instance().AddDiamond(ISingleton<CSystemShopDataManager>.Instance().LotteryData.TenDiamond_, true);
            }
        }
        InitBalance(isone);
    }

    /// <summary>
    /// 福寿果结算初始化
    /// </summary>
    /// <param name="isOnce">是否单次抽取</param>
    private void InitBalance(bool isOnce)
    {
        // Sets the spent amount and message for the chosen draw size and shows only the matching
        // repeat button.
        if (isOnce)
        {
            DiamondNum.text = ISingleton<CSystemShopDataManager>.Instance().LotteryData.OnceDiamond_.ToString();
            BuyLabel.text = "成功购买1个福寿果，赠送：";
            OnceButton.SetActive(true);
            TenButton.SetActive(false);
        }
        else
        {
            DiamondNum.text = ISingleton<CSystemShopDataManager>.Instance().LotteryData.TenDiamond_.ToString();
            BuyLabel.text = "成功购买10个福寿果，赠送：";
            OnceButton.SetActive(false);
            TenButton.SetActive(true);
        }

        // GetDebris does all its work before its single yield, so the draw, cost and head creation
        // finish inside this call, before the panel is shown on the next line.
        StartCoroutine(GetDebris(isOnce));

        Balance.SetActive(true);
    }

    /// <summary>
    /// 抽取碎片表现效果
    /// </summary>
    /// <param name="isOnce"></param>
    /// <returns></returns>
    private IEnumerator GetDebris(bool isOnce)
    {
        // Resets the showcase queue and its index for the new draw, then holds the panel's buttons
        // until the showcase chain ends.
        LotteryList_.Clear();
        LotteryCount_ = 0;

        isTweenOver = false;

        if (isOnce)
        {
            OnClearDebrisObj();

            //碎片信息
            LotteryTower LotteryHero = ISingleton<CSystemShopDataManager>.Instance().GetRandomOnce();
            CGameData.Instance().GetWriteGameLogMgr().CreateDrawCardLog(1);

            List<CSellGoods> sellgoodsList = new List<CSellGoods>();
            sellgoodsList.Add(new CSellGoods() { item_id = 202, item_num = 1 });

            #region 设置消费
            int price = ISingleton<CSystemShopDataManager>.Instance().LotteryData.OnceDiamond_;
            // CoustDiamond takes the price from the balance. Its return value is logged next to
            // the price minus that value.
            int costfree = CGameData.Instance().CoustDiamond(price);
            CGameData.Instance().GetWriteGameLogMgr().CreateYuanBaoUseLog("DrawCard", price - costfree, costfree);
            #endregion

            ISingleton<CSystemShopDataManager>.Instance().AddGoods(202, 1);

            // Logged item IDs come from the tower template ID: a hero uses templeteID + 300, and a
            // fragment uses the goods template found at 400 + templeteID. For example, template ID
            // 7 gives item 307 or the template for 407.
            int towerid = LotteryHero.towerData.templeteID;
            if (LotteryHero.type == ShopLuckDraw.GetHero)
            {
                sellgoodsList.Add(new CSellGoods() { item_id = towerid + 300, item_num = 1 });
            }
            else if (LotteryHero.type == ShopLuckDraw.GetDebris || LotteryHero.type == ShopLuckDraw.GetDebrisByModel || LotteryHero.type == ShopLuckDraw.GetDebrisByUnModel)
            {
                CGoodsTemplete goodstemplete = ISingleton<CGoodsTempleteConfig>.Instance().GetGoodsTempleteByItemID(400 + towerid);
                sellgoodsList.Add(new CSellGoods() { item_id = goodstemplete.ID_, item_num = 1 });
                // Of the three fragment kinds, only GetDebris credits fragments here.
                // GetDebrisByModel and GetDebrisByUnModel are only logged and queued for the
                // showcase.
                if (LotteryHero.type == ShopLuckDraw.GetDebris)
                {
                    ISingleton<CSystemShopDataManager>.Instance().AddDebris(towerid, LotteryHero.number);
                }
            }

            // Plain fragment draws and Normal are left out of the hero showcase.
            // Every other kind is queued for OnLotteryHero.
            if (LotteryHero.type != ShopLuckDraw.GetDebris && LotteryHero.type != ShopLuckDraw.Normal)
            {
                LotteryList_.Add(LotteryHero);
            }

            CGameData.Instance().GetWriteGameLogMgr().CreateResourceChangeLog(14, string.Empty, "[]", 0, 0, JsonMapper.ToJson(sellgoodsList), string.Empty);

            #region 设置碎片及头像
            GameObject obj = Instantiate(HeadItem) as GameObject;
            if (obj != null)
            {
                // A single head is placed at (0,45) on the grid. It starts at zero scale so
                // DebrisTween can grow it, and it carries the finish callback that starts the
                // showcase chain.
                DebrisGrid.transform.localPosition = new Vector3(0, 45, 0);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.parent = DebrisGrid.transform;
                obj.transform.localScale = Vector3.zero;
                obj.SetActive(true);

                CSystemShopFoodItem ShopFood = obj.GetComponent<CSystemShopFoodItem>();
                if (ShopFood != null)
                {
                    ShopFood.InitData(LotteryHero, 0f);
                }
                HeadList.Add(obj);

                StartCoroutine(DebrisTween(obj, 0f, true));
            }
            #endregion
        }
        else
        {
            OnClearDebrisObj();

            //碎片列表
            List<LotteryTower> LotteryList = ISingleton<CSystemShopDataManager>.Instance().GetRandomTen();

            // The cost, logs, goods and heads are all handled inside this check, so a null result
            // leaves the balance untouched.
            if (LotteryList != null)
            {
                CGameData.Instance().GetWriteGameLogMgr().CreateDrawCardLog(2);

                List<CSellGoods> sellgoodsList = new List<CSellGoods>();
                sellgoodsList.Add(new CSellGoods() { item_id = 202, item_num = 10 });

                #region 设置消费
                int price = ISingleton<CSystemShopDataManager>.Instance().LotteryData.TenDiamond_;
                int costfree = CGameData.Instance().CoustDiamond(price);
                CGameData.Instance().GetWriteGameLogMgr().CreateYuanBaoUseLog("DrawCard", price - costfree, costfree);
                #endregion

                // Ten fruits are added as goods, as the single draw adds one.
                ISingleton<CSystemShopDataManager>.Instance().AddGoods(202, 10);

                // Ten heads use a different grid origin from the single head, and the grid
                // arranges them when repositionNow is set below.
                DebrisGrid.transform.localPosition = new Vector3(-271, 114, 0);

                #region 设置碎片及头像
                for (int i = 0; i < LotteryList.Count; i++)
                {
                    LotteryTower lottery = LotteryList[i];
                    int towerid = lottery.towerData.templeteID;

                    if (lottery.type == ShopLuckDraw.GetHero)
                    {
                        // On ten draws, a hero entry is logged with the template's InitialStar_ as
                        // its count. A fragment entry is logged with the drawn number. The single
                        // draw logs 1 in both cases.
                        sellgoodsList.Add(new CSellGoods() { item_id = towerid + 300, item_num = lottery.towerData.GetTemplete().InitialStar_ });
                    }
                    else if (lottery.type == ShopLuckDraw.GetDebris || lottery.type == ShopLuckDraw.GetDebrisByModel || lottery.type == ShopLuckDraw.GetDebrisByUnModel)
                    {
                        CGoodsTemplete goodstemplete = ISingleton<CGoodsTempleteConfig>.Instance().GetGoodsTempleteByItemID(400 + towerid);
                        sellgoodsList.Add(new CSellGoods() { item_id = goodstemplete.ID_, item_num = lottery.number });
                        if (lottery.type == ShopLuckDraw.GetDebris)
                        {
                            ISingleton<CSystemShopDataManager>.Instance().AddDebris(towerid, lottery.number);
                        }
                    }

                    // Uses the same showcase rule as the single draw.
                    if (lottery.type != ShopLuckDraw.GetDebris && lottery.type != ShopLuckDraw.Normal)
                    {
                        LotteryList_.Add(lottery);
                    }

                    GameObject obj = Instantiate(HeadItem) as GameObject;
                    if (obj != null)
                    {
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.parent = DebrisGrid.transform;
                        obj.transform.localScale = Vector3.zero;
                        obj.SetActive(true);

                        // Each head starts 0.2 seconds after the one before. With ten results, the
                        // last one starts at 1.8 seconds and, at a 0.5-second tween, finishes at
                        // about 2.3 seconds.
                        float delayTime = 0.2f * i;

                        CSystemShopFoodItem ShopFood = obj.GetComponent<CSystemShopFoodItem>();
                        if (ShopFood != null)
                        {
                            ShopFood.InitData(lottery, delayTime);
                        }
                        HeadList.Add(obj);

                        // Only the last head gets the finish callback, so OnTweenFinished runs
                        // once per draw, when the last head starts a later tween than any other.
                        if (i == LotteryList.Count - 1)
                        {
                            StartCoroutine(DebrisTween(obj, delayTime, true));
                        }
                        else
                        {
                            StartCoroutine(DebrisTween(obj, delayTime, false));
                        }
                    }
                }
                #endregion

                DebrisGrid.repositionNow = true;
                CGameData.Instance().GetWriteGameLogMgr().CreateResourceChangeLog(14, string.Empty, "[]", 0, 0, JsonMapper.ToJson(sellgoodsList), string.Empty);
            }
        }

        yield return null;
    }

    IEnumerator DebrisTween(GameObject obj, float delayTime, bool isAddCall)
    {
        // Requests a scale tween from zero to one with 0.5 and the head's delay. When isAddCall is
        // set, OnTweenFinished is attached to the tween's finish.
        TweenScale scale = CGlobleConfig.AddToweenScale(obj, Vector3.zero, Vector3.one, 0.5f, delayTime, UITweener.Method.Linear, UITweener.Style.Once);
        if (isAddCall)
        {
            EventDelegate.Add(scale.onFinished, OnTweenFinished);
        }

        // The deal sound waits the same delay, so it plays as each head starts to grow.
        yield return new WaitForSeconds(delayTime);
        ISingleton<CAudioManager>.Instance().PlayAudio("deal");
    }

    private void OnClearDebrisObj()
    {
        for (int i = 0; i < HeadList.Count; i++)
        {
            // Destroyed Unity objects compare equal to null, so heads already removed elsewhere
            // are skipped instead of being destroyed twice.
            if (HeadList[i] != null)
            {
                Destroy(HeadList[i]);
            }
        }
        HeadList.Clear();
        // Destroy takes effect at the end of the frame. The grid is flagged to reposition so it
        // lays out again without the old heads.
        DebrisGrid.repositionNow = true;
    }
        #endregion

    #region 碎片抽取展示
    /// <summary>
    /// Shows one queued result per call in the goods panel, using item 300 + templeteID, and
    /// advances the index. For example, with two queued results, the tween-finish call shows the
    /// first, the next EN_UI_SHOP_LOTTERYHERO event shows the second, and the event after that sets
    /// isTweenOver. With an empty queue, the first call unlocks the buttons at once.
    /// </summary>
    private void OnLotteryHero()
    {
        if (LotteryCount_ < LotteryList_.Count)
        {
            ISingleton<CSystemGoodsInfoDataManager>.Instance().SetGoodsInfo(300 + LotteryList_[LotteryCount_].towerData.templeteID, 1);
            ISingleton<CSystemGoodsInfoDataManager>.Instance().LotteryTower_ = LotteryList_[LotteryCount_];
            ISingleton<CSystemGoodsInfoDataManager>.Instance().isCompleteTower_ = false;
            ISingleton<CSystemGoodsInfoDataManager>.Instance().isLotteryTower_ = true;
            ISingleton<CUIWindowManager>.Instance().AddShowWindow(EUIWindowType.EN_UI_Other, EUIWindowID.EN_UIWID_GOODS_PANEL, 99);
            LotteryCount_++;
        }
        else
        {
            isTweenOver = true;
        }
    }

    /// <summary>
    /// Player data, crystal data and the game log are saved and sent once per draw, after the last
    /// head's animation and the first showcase step.
    /// </summary>
    private void OnTweenFinished() 
    {
        OnLotteryHero();
        ISingleton<CGameDataConfig>.Instance().WritePlayerData(CGameData.Instance());
        ISingleton<CGameDataConfig>.Instance().WriteCrystalData(CGameData.Instance().GetCrystalData());

        CGameData.Instance().SaveWriteGameLogData();
        ISingleton<CNetWorkDataManager>.Instance().SendGameLog();
    }
    #endregion

    #region 限时特卖显示设置
    private void SetFlashSaleShow(FlashSaleTime fsTime)
    {
        // Before the sale starts, the header shows the start month and day in two digits each,
        // such as "03.05", and is moved left to make room. The time range is shown as "HH:mm -
        // HH:mm", such as "09:30 - 11:00". Other states leave the header text unchanged.
        if (fsTime.Type == ShopFlashSaleType.UnSellStart) //未开始
        {
            FlashSale.text = "限时特卖售价" + fsTime.StartTime.Month.ToString("D2") + "." + fsTime.StartTime.Day.ToString("D2");
            FlashSale.transform.localPosition = new Vector3(-100.0f, 20.0f, 0);
            FlashSaleBg.text = "限时特卖售价" + fsTime.StartTime.Month.ToString("D2") + "." + fsTime.StartTime.Day.ToString("D2" );
            FlashSaleTimeBg.SetActive(true);
            FlashSaleTime.text = fsTime.StartTime.Hour.ToString("D2") + ":" + fsTime.StartTime.Minute.ToString("D2") + " - " + fsTime.EndTime.Hour.ToString("D2") + ":" + fsTime.EndTime.Minute.ToString("D2");
        }
        else if (fsTime.Type == ShopFlashSaleType.Selling)  //正在进行
        {
            // While the sale is running, the header is centered and the time background is hidden,
            // since no range is shown.
            FlashSale.text = "限时特卖";
            FlashSaleBg.text = "限时特卖";
            FlashSale.transform.localPosition = new Vector3(0.0f, 20.0f, 0);
            FlashSaleTimeBg.SetActive(false);
        }
    }

    private void SetPromptShow(FlashSaleTime fsTime)
    {
        // The prefix depends on whether the sale has not yet started or is running. The data
        // manager's DateDiff text for the snapshot is appended to it.
        if (fsTime.Type != ShopFlashSaleType.UnSellEnd)
        {
            if (fsTime.Type == ShopFlashSaleType.UnSellStart)   //未开始
            {
                PromptTime.text = "距离特卖开始还有";
            }
            else if (fsTime.Type == ShopFlashSaleType.Selling)  //正在进行
            {
                PromptTime.text = "距离特卖结束还有";
            }
            PromptTime.text += ISingleton<CSystemShopDataManager>.Instance().DateDiff(fsTime);
        }
        else
        {
            PromptTime.text = "距离特卖开始还有";
            PromptTime.text = "00:00:00";
        }
    }

    private void UpdateFlashSaleTime(FlashSaleTime fsTime)
    {
        // Stores the new snapshot before rebuilding, so both InitLimitData and the next countdown
        // refresh in Update use it.
        fsTime_ = fsTime;
        InitLimitData();
    }
    
    #endregion

    #region 商店充值回调

    private void OnShopPayShow()
    {
        // Reached from the EN_UI_SHOP_SHOPPAYSHOW event and from the recharge prompt's confirm
        // button.
        SetButtonPressed(PayButton);
    }
    #endregion

    #region 钻石不足提示，是否充值

    private void OnDialogShow(ProductOrderType orderType)
    {
        // The order type's integer value is stored in the order manager before either branch, so
        // the prompt and the order window both carry the chosen draw size.
        ISingleton<CGameOrderManager>.instance.OrderPID = (int)orderType;

        // With IsLoginZenvaLor set, a yes/no prompt leads to the recharge tab. Otherwise the order
        // window opens directly.
        if (CGlobleConfig.IsLoginZenvaLor)
        {
            ShowDialog();
        }
        else
        {
            ISingleton<CUIWindowManager>.Instance().AddShowWindow(EUIWindowType.EN_UI_Other, EUIWindowID.EN_UIWID_ORDER_PANEL, 0);
        }
    }

    private void ShowDialog() 
    {
        // A two-button tip dialog under the UI root that destroys itself on any click. The button
        // index is passed to OnDialogClickHandleEvent.
        CSimpleDialog dialog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(ISingleton<CUIWindowManager>.Instance().uiRoot_.transform, EDialogType.EN_DIALOG_TYPE_TIPS);
        dialog.ShowDialog("钻石不足，是否充值", "提示");
        dialog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
        dialog.DestoryOnClick(true);
        dialog.delegate_ = OnDialogClickHandleEvent;
    }

    private void OnDialogClickHandleEvent(int number)
    {
        // Only button index 1 switches to the recharge tab. Any other index just closes the
        // dialog.
        if (number == 1)
        {
            OnShopPayShow();
        }
    }
    #endregion

    #region 商店购买回调事件
    private void OnBuyShopFoodHandleEvent(int type)
    {       
        // Type 1 means a single draw and type 2 a ten draw, and any other value is ignored. With
        // IsAtFoodSuccess_ set, the draw runs without resetting the panel's labels and buttons.
        // Otherwise InitBalance sets them up and shows the panel.
        if (type == 1)
        {
            if (IsAtFoodSuccess_) 
            {
                StartCoroutine(GetDebris(true));
            }
            else
            {
                InitBalance(true);
            }
        }
        else if (type == 2)
        {
            if (IsAtFoodSuccess_) 
            {
                StartCoroutine(GetDebris(false));
            }
            else
            {
                InitBalance(false);
            }
        }
    }
    #endregion
}
