using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calratec
{
    /// <summary>
    /// The player's data: heroes, diamonds, stamina, totals, and the crystal, shop log, scene
    /// progress and game logs kept beside them. Instance() is null until a player is loaded with
    /// SetInstance, and Destroy() unloads it again.
    /// </summary>
    public class CGameData
    {
        private static CGameData instance_;

        public CPlayerDeviceData PlayerDeviceData_ = new CPlayerDeviceData();
        public CNewbieGuideProgress NewbieGuideProgress_ = new CNewbieGuideProgress();
        public List<CTowerData> TowerList_ = new List<CTowerData>();
        public int FreeDiamond_;                //diamonds the game gave
        public int PayDiamond_;                 //diamonds bought
        public int TotalDiamond_;               //all diamonds ever recharged
        public int LifeNum;                     //stamina, spent to enter a battle
        public int MaxLifeNum_;
        public long TotalBattleGold;
        public long TotalEnemyNumber;
        public long TotalNatureNumber;
        public bool IsDownLoadTower;            //the optional hero pack is downloaded
        public bool IsDownLoadLater;            //the later scene pack is downloaded
        public int ChoseSceneId_;               //zero-based index of the chosen map
        public string SaveTime_;

        private CTangSengData CrystalData_ = new CTangSengData();
        private CPlayerGameShopLog ShopLog_ = new CPlayerGameShopLog();
        private CPlayerSceneProgress SceneProgress_ = new CPlayerSceneProgress();
        private CWriteGameLogMgr WriteGameLogMgr_ = new CWriteGameLogMgr();

        public static CGameData Instance()
        {
            return instance_;
        }

        public static void SetInstance(CGameData data)
        {
            instance_ = data;
        }

        /// <summary>
        /// Unloads the player; the logs it wrote are kept in the save.
        /// </summary>
        public void Destroy()
        {
            SaveWriteGameLogData();
            if (instance_ == this)
            {
                instance_ = null;
            }
        }

        /// <summary>
        /// A new player: every hero of the tower table at its first star, not owned (composing a hero
        /// from its shards only marks it owned), then the newcomer's goods.
        /// </summary>
        public static CGameData CreateNewPlayer()
        {
            CGameData data = new CGameData();
            foreach (int id in CTowerTempleteConfig.Instance().GetTowerTempleteId())
            {
                data.TowerList_.Add(new CTowerData { templeteID = id, TowerStar = CTowerTempleteConfig.Instance().GetTowerTempleteByItemID(id).InitialStar_ });
            }
            data.ShopLog_.GameStartDateTime = DateTime.Now;
            data.SceneProgress_.InitProgress();
            CGameData current = instance_;
            instance_ = data;
            ISingleton<CSystemGoodsInfoDataManager>.Instance().SetGoodsList(CNovicesRewardConfig.Instance().GetRewardList());
            ISingleton<CSystemGoodsInfoDataManager>.Instance().GetGoodsList();
            instance_ = current;
            data.LifeNum = data.MaxLifeNum_;
            return data;
        }

        /// <summary>
        /// Puts back the parts that are saved under their own keys.
        /// </summary>
        public void SetSaveParts(CTangSengData crystal, CPlayerGameShopLog shopLog, CPlayerSceneProgress progress)
        {
            CrystalData_ = crystal ?? CrystalData_;
            ShopLog_ = shopLog ?? ShopLog_;
            SceneProgress_ = progress ?? SceneProgress_;
        }

        public CTangSengData GetCrystalData()
        {
            return CrystalData_;
        }

        public CPlayerGameShopLog GetPlayerGameShopLog()
        {
            return ShopLog_;
        }

        public CPlayerSceneProgress GetSceneProgress()
        {
            return SceneProgress_;
        }

        public CWriteGameLogMgr GetWriteGameLogMgr()
        {
            return WriteGameLogMgr_;
        }

        public CNewbieGuideProgress GetNewbieGuideProgress()
        {
            return NewbieGuideProgress_;
        }

        public int GetChoseSceneId()
        {
            return ChoseSceneId_;
        }

        /// <summary>
        /// Keeps the written logs in the save, ready to be sent.
        /// </summary>
        public void SaveWriteGameLogData()
        {
            CGameDataConfig.Instance().WriteGameLogData(WriteGameLogMgr_.TakeLogs());
        }

        /// <summary>
        /// Stamps and saves the player data, and keeps the written logs for the next send.
        /// </summary>
        public void SaveTime()
        {
            SaveTime_ = DateTime.Now.ToString();
            CGameDataConfig.Instance().WritePlayerData(this);
            SaveWriteGameLogData();
        }

        public void AddDiamond(int number, bool isFree)
        {
            if (isFree)
            {
                FreeDiamond_ += number;
            }
            else
            {
                PayDiamond_ += number;
            }
        }

        /// <summary>
        /// Spends diamonds, the free ones first, and returns how many of them were free.
        /// </summary>
        public int CoustDiamond(int price)
        {
            int free = Math.Min(price, FreeDiamond_);
            FreeDiamond_ -= free;
            PayDiamond_ -= price - free;
            return free;
        }

        public int GetAllDiamond()
        {
            return FreeDiamond_ + PayDiamond_;
        }

        public void AddTotalDiamond(int number)
        {
            TotalDiamond_ += number;
        }

        public CTowerData GetTowerData(int templeteID)
        {
            return TowerList_.Find(tower => tower.templeteID == templeteID);
        }

        /// <summary>
        /// Owns the hero; an owned hero stays as it is.
        /// </summary>
        public void AddTower(int templeteID)
        {
            CTowerData tower = GetTowerData(templeteID);
            if (tower != null && !tower.IsHave_)
            {
                tower.IsHave_ = true;
                tower.TowerStar = tower.GetTemplete().InitialStar_;
            }
        }

        public void AddTowerChip(int templeteID, int number)
        {
            CTowerData tower = GetTowerData(templeteID);
            if (tower != null)
            {
                tower.ChipNumber_ += number;
            }
        }

        public List<int> GetHaveTowerList()
        {
            List<int> list = new List<int>();
            foreach (CTowerData tower in TowerList_)
            {
                if (tower.IsHave_)
                {
                    list.Add(tower.templeteID);
                }
            }
            return list;
        }

        /// <summary>
        /// How many heroes can be developed: with isHave false, heroes not owned whose shards
        /// suffice to compose them; with isHave true, owned heroes whose shards suffice for the
        /// next star.
        /// </summary>
        public int GetTowerListCanDevelop(bool isHave)
        {
            int count = 0;
            foreach (CTowerData tower in TowerList_)
            {
                if (tower.IsHave_ != isHave)
                {
                    continue;
                }
                if (isHave ? tower.TowerStar < 5 && tower.ChipNumber_ >= CGlobleConfig.GetHeroDebrisMax(tower.TowerStar) : tower.ChipNumber_ >= tower.NeedChipNum_)
                {
                    count++;
                }
            }
            return count;
        }

        public void AddLife(int number)
        {
            LifeNum += number;
        }

        public void UserLife(int number)
        {
            LifeNum -= number;
        }

        public void AddMaxEnergyNum(int number)
        {
            MaxLifeNum_ += number;
        }
    }
}
