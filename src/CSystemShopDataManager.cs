/*
 * Runs the shop's lottery draws and flash-sale timing, plus helpers that credit diamonds, chips
 * and goods through CGameData. InitData fills the tower list and the total draw weight, which
 * GetTower needs. Each draw rebuilds the list, and each pick removes its tower, so a ten-draw
 * never repeats a tower. Flash sales are timed from the game start date and the player's current
 * time stored in the shop log. DateDiff yields a countdown string and broadcasts a refreshed sale
 * when a boundary passes.
 */
using UnityEngine;
using System.Collections.Generic;
using Calratec;

public class CSystemShopDataManager : ISingleton<CSystemShopDataManager> {
	
	public CLotteryData LotteryData;
	private List<CTowerData> DebrisList;
	private	FlashSaleTime	  LimitSaleTime_;

	public	bool			  IsPassSelling = false;
	private	int				  EnterIndex_;
	private	bool			  ISEnterToShop_ = false;
	private int				  AllTowerWeights_;

	private	bool			IsHaveGetShopLimit_ = true;

	public	CSystemShopDataManager()
	{	DebrisList = new List<CTowerData> ();
		LotteryData = new CLotteryData ();
	}
	
	/// <summary>
	/// The ingot tab is the default, stored globally before the shop window is queued.
	/// </summary>
	public	void	EnterShop(int index = ShopKindType.Shop_Ingot)
	{
		CGlobleConfig.ShopPanelIndex = index; 
		ISingleton<CUIWindowManager>.Instance ().AddShowWindow (EUIWindowType.EN_UI_Other, EUIWindowID.EN_UIWID_SHOP_PANEL, 0);
	}
	
	public	void		InitData()
	{	
		// The sum starts from zero on every opening; each tower weighs 240 divided by its needed
		// chips, e.g. 60 chips gives 4, and zero chips would divide by zero.
		AllTowerWeights_ = 0;
		UpdateTowerList ();
		LotteryData = CLotteryConfig.Instance ().GetLotteryByItemID (1);
		for (int index = 0; index < DebrisList.Count; index++) {
			AllTowerWeights_ += 240 / DebrisList[index].NeedChipNum_;
		}
	}
	
	public	void		UpdateTowerList()
	{
		// Rebuilds from all tower templates. IDs without player tower data are skipped, and
		// duplicates are added once.
		DebrisList.Clear ();
		List<int> towerIds = CTowerTempleteConfig.Instance ().GetTowerTempleteId ();
		for (int i = 0; i < towerIds.Count; i++) {
			CTowerData temp = CGameData.Instance().GetTowerData(towerIds[i]);
			if(temp != null && !DebrisList.Contains(temp))
				DebrisList.Add(temp);
		}
	}
	
	public	LotteryTower	GetRandomOnce()
	{		
		// The list is rebuilt first because earlier picks removed towers from it.
		UpdateTowerList ();
		//是否是新手物品
		if (CGameData.Instance ().GetPlayerGameShopLog ().IsBuyOneFood) {
			return GetDebrisProbability ();
		} else {
			
			CGameData.Instance ().GetPlayerGameShopLog ().IsBuyOneFood = true;
			return GetTowerProbability ();
		}
	}
	
	public	List<LotteryTower>	GetRandomTen()
	{
		UpdateTowerList ();
		List<LotteryTower> lotteryTowerList = new List<LotteryTower> ();
		List<int> towerIds = CTowerTempleteConfig.Instance ().GetTowerTempleteId ();
		// The integer form of Random.Range excludes its upper bound, so the one guaranteed tower
		// pick lands in one of the first nine slots. Every other slot is a chip pick.
		int index = Random.Range (0, 9);
		LotteryTower lotteryTower = GetTowerProbability();
		for (int i = 0;i < 10 ; i++) {
			if(i == index)
			{
				lotteryTowerList.Add(lotteryTower);
				continue;
			}
			lotteryTowerList.Add(GetDebrisProbability());
		}
		
		return lotteryTowerList;
	}
	
	//判断是否需要的塔
	private	LotteryTower	GetTowerProbability()
	{
		CTowerData towerData = GetTower ();
		// Removing the picked tower keeps later picks in the same draw from returning it.
		DebrisList.Remove (towerData);

		// For templates in this ID set, when towers are not downloaded, the reward is a full chip
		// count of the unmodelled kind. Otherwise an owned tower gives its full chip count, and an
		// unowned one gives the tower itself.
		if (!CGameData.Instance ().IsDownLoadTower && towerData.templeteID > 4 && towerData.templeteID != 6
			   && towerData.templeteID != 8 && towerData.templeteID != 19 && towerData.templeteID != 20 
			   && towerData.templeteID != 14 && towerData.templeteID != 16) 
		{
			return GetLotteryTower(ShopLuckDraw.GetDebrisByUnModel, towerData, towerData.NeedChipNum_);
		}

		if (towerData.IsHave_) {
			return GetLotteryTower(ShopLuckDraw.GetDebrisByModel, towerData, towerData.NeedChipNum_);		
		}
		return GetLotteryTower(ShopLuckDraw.GetHero, towerData, 1);
	}

	//判断是否需要的碎片
	private	LotteryTower	GetDebrisProbability()
	{		
		// The tower is picked uniformly here, not by weight.
		int index = Random.Range (0, DebrisList.Count);
		CTowerData towerData = DebrisList [index];
		DebrisList.Remove (towerData);
		float randFloat = Random.Range (0, 1.0f);
		//需求碎片
		if (randFloat < (1.0f / towerData.NeedChipNum_)) {

			if (!CGameData.Instance ().IsDownLoadTower && towerData.templeteID > 4 && towerData.templeteID != 6
			   && towerData.templeteID != 8 && towerData.templeteID != 19 && towerData.templeteID != 20 
			   && towerData.templeteID != 14 && towerData.templeteID != 16) {
				//不知明碎片
				return GetLotteryTower(ShopLuckDraw.GetDebrisByUnModel, towerData, towerData.NeedChipNum_);
			}

			//知名碎片
			if (towerData.IsHave_) {
				return GetLotteryTower (ShopLuckDraw.GetDebrisByModel, towerData, towerData.NeedChipNum_);	
			} else {
				return GetLotteryTower (ShopLuckDraw.GetHero, towerData, 1);	
			}
		} else {
			//随机碎片数量
			return GetLotteryTower(ShopLuckDraw.GetDebris, towerData, GetDebrisNumber());
		}		
	}
	
	private	CTowerData	GetTower()
	{
		// The roll runs from 1 up to one below the total weight. Example: chip needs 60, 30 and 80
		// give weights 4, 8 and 3, for a total of 15. A roll of 6 passes the first tower (6 > 4,
		// leaving 2) and stops at the second (2 <= 8).
		int towerWeight = Random.Range (1, AllTowerWeights_);
		for (int index = 0; index < DebrisList.Count; index++) {
			if(towerWeight > 240 / DebrisList[index].NeedChipNum_)
			{
				towerWeight -= 240 / DebrisList[index].NeedChipNum_;
			}else
			{
				return DebrisList[index];
			}
		}
		
		// This is reached only if the roll outlasts every weight, for instance after towers were
		// removed from the list since InitData.
		return DebrisList [0];
	}
	
	private LotteryTower	GetLotteryTower(ShopLuckDraw type, CTowerData towerData, int number)
	{
		LotteryTower lotteryTower = new LotteryTower ();
		lotteryTower.type = type;
		lotteryTower.towerData = towerData;
		lotteryTower.number = number;
		return lotteryTower;
	}
	
	private	int	GetDebrisNumber()
	{
		
		// Rolls run from 0 to 98. Rolls 0 to 9 give 5 chips, 10 to 14 give 3, and the remaining 84
		// give 1.
		int result = Random.Range(0,99);
		if (result < 10)
		{
			return 5;
		}
		else if(result < 15)
		{
			return 3;
		}
		else
		{
			return 1;
		}
	}

	public	void	AddDiamond(int price,int number)
	{
		CGameData.Instance ().AddDiamond (number, false);
		CGameData.Instance().AddTotalDiamond (number);
	}
	
	public	bool	CheckDiamond(int number)
	{
		// Affordable when the cost is at most the total held. For example, a cost of 100 with 100
		// held returns true.
		if (number > CGameData.Instance ().GetAllDiamond ()) {
			return false;
		}
		return true;
	}

	public	void	AddDebris(int id,int number = 1)
	{
		CGameData.Instance ().AddTowerChip (id, number);
		// The game data manager is notified after the chips are added.
		ISingleton<CGameDataManager>.Instance().AddTowerChipHandleEvent();
	}

	public	void	AddGoods(int id ,int number = 1)
	{
		CGameData.Instance ().GetCrystalData().AddGoods(id, number);
	}
	
	/// <summary>
	/// Returns the first sale in table order that is running now or has not started yet; ended
	/// sales are skipped, and UnSellEnd is returned when none remain.
	/// </summary>
	public	FlashSaleTime GetFlashSaleData()
	{
		foreach (var item in ISingleton<CFlashSaleConfig>.Instance().GetFlashSaleTable()) {
			
			// Each entry's start and end times are computed fresh from the game start date.
			FlashSaleTime fsTime = GetFlashSaleConfigTime(item.Value);
			//在开始时间以后
			if(CGameData.Instance().GetPlayerGameShopLog().NowDateTime >= fsTime.StartTime)
			{
				//在结束时间以前
				if(CGameData.Instance().GetPlayerGameShopLog().NowDateTime < fsTime.EndTime)
				{
					fsTime.ID = item.Key;
					fsTime.Type = ShopFlashSaleType.Selling;
					return fsTime;	
				}
			}else
			{
				// A sale that has not started yet is returned at once, so later entries are never
				// checked past it.
				fsTime.ID = item.Key;
				fsTime.Type = ShopFlashSaleType.UnSellStart;
				return fsTime;
			}
		}
		
		// When no sale is found, ID keeps its default value and only Type is set.
		FlashSaleTime noSaleDateTime = new FlashSaleTime ();
		noSaleDateTime.Type = ShopFlashSaleType.UnSellEnd;
		return noSaleDateTime;
	}
	
	public	void		SetFlashSaleData(FlashSaleTime item)
	{
	}
	
	private FlashSaleTime	GetFlashSaleConfigTime(CFlashSaleData flashSaleData)
	{
		FlashSaleTime saleTime = new FlashSaleTime ();

		System.DateTime gameStartDate = CGameData.Instance ().GetPlayerGameShopLog ().GameStartDateTime.Date;

		// The start is midnight of the game start date plus StartDay_ days and SellHour_ hours;
		// the end adds Duration_ minutes. Example: day 2, hour 20 and 90 minutes run from 20:00 to
		// 21:30 two days after the start date.
		saleTime.StartTime = gameStartDate.AddDays (flashSaleData.StartDay_).AddHours (flashSaleData.SellHour_);
		saleTime.EndTime = gameStartDate.AddDays (flashSaleData.StartDay_).AddHours (flashSaleData.SellHour_).AddMinutes(flashSaleData.Duration_);
		saleTime.PropDataList = flashSaleData.PropList_;
		return saleTime;
	}

	public	string	DateDiff(FlashSaleTime fsTime)
	{
		// The player's stored current time is used, not the system clock.
		System.TimeSpan nowSpan = new System.TimeSpan (CGameData.Instance ().GetPlayerGameShopLog ().NowDateTime.Ticks);

		System.TimeSpan targetSpan = new System.TimeSpan (0);
		if (fsTime.Type == ShopFlashSaleType.Selling) {
			targetSpan = new System.TimeSpan (fsTime.EndTime.Ticks);
		} else if (fsTime.Type == ShopFlashSaleType.UnSellStart) {
			targetSpan = new System.TimeSpan (fsTime.StartTime.Ticks);
		}

		// Once the boundary passes, a running sale is looked up again and re-broadcast. A pending
		// sale is switched to Selling on the caller's own object, because FlashSaleTime is a
		// class, and then broadcast.
		if (nowSpan >= targetSpan) {
			if(fsTime.Type == ShopFlashSaleType.Selling)
			{
				fsTime = GetFlashSaleData();
				Messenger.Broadcast<FlashSaleTime>(EUIEventType.EN_UI_SHOP_FLASHSALESHOW, fsTime);
			}else if(fsTime.Type == ShopFlashSaleType.UnSellStart)
			{
				fsTime.Type = ShopFlashSaleType.Selling;
				Messenger.Broadcast<FlashSaleTime>(EUIEventType.EN_UI_SHOP_FLASHSALESHOW, fsTime);
			}
		} 
		// The absolute gap is shown as total hours, minutes and seconds. Example: 1 day, 2 h, 3 m
		// and 4 s gives "26:03:04".
		System.TimeSpan ts =  nowSpan.Subtract(targetSpan).Duration();	
		return (ts.Days*24+ts.Hours).ToString("D2") + ":" + ts.Minutes.ToString("D2") + ":" +ts.Seconds.ToString("D2");
	}
}

public	class	FlashSaleTime
{
	public	int ID;
	public	System.DateTime StartTime;
	public	System.DateTime EndTime;
	public	List<PropData>	PropDataList;
	public	ShopFlashSaleType Type;
	public	FlashSaleTime()
	{
		// The list starts empty so callers never see null, even when no sale was found.
		PropDataList = new List<PropData>();
	}
}
