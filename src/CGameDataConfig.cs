using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Calratec
{
    /// <summary>
    /// Saves and loads the player's data as JSON in PlayerPrefs, one key for each part.
    /// </summary>
    public class CGameDataConfig : ISingleton<CGameDataConfig>
    {
        const string PLAYER_KEY = "PlayerData";
        const string CRYSTAL_KEY = "CrystalData";
        const string SHOPLOG_KEY = "PlayerGameShopLog";
        const string PROGRESS_KEY = "SceneProgressData";
        const string GAMELOG_KEY = "GameLogData";
        const string LOGIN_KEY = "LastLoginData";
        const string VESION_KEY = "GameVesionData";

        static T Read<T>(string key) where T : class
        {
            string json = PlayerPrefs.GetString(key, string.Empty);
            return json.Length == 0 ? null : JsonMapper.ToObject<T>(json);
        }

        static void Write(string key, object data)
        {
            PlayerPrefs.SetString(key, JsonMapper.ToJson(data));
        }

        /// <summary>
        /// The saved player with its crystal, shop log and scene progress; a new player when none
        /// was saved.
        /// </summary>
        public CGameData ReadPlayerData()
        {
            CGameData data = Read<CGameData>(PLAYER_KEY);
            if (data == null)
            {
                return CGameData.CreateNewPlayer();
            }
            data.SetSaveParts(Read<CTangSengData>(CRYSTAL_KEY), Read<CPlayerGameShopLog>(SHOPLOG_KEY), ReadSceneProgressData());
            return data;
        }

        /// <summary>
        /// Saves the player and the scene progress it holds.
        /// </summary>
        public void WritePlayerData(CGameData data)
        {
            Write(PLAYER_KEY, data);
            Write(PROGRESS_KEY, data.GetSceneProgress());
        }

        public void WriteCrystalData(CTangSengData data)
        {
            Write(CRYSTAL_KEY, data);
        }

        public void WritePlayerGameShopLog(CPlayerGameShopLog data)
        {
            Write(SHOPLOG_KEY, data);
        }

        /// <summary>
        /// The saved scene progress, or null when none was saved.
        /// </summary>
        public CPlayerSceneProgress ReadSceneProgressData()
        {
            return Read<CPlayerSceneProgress>(PROGRESS_KEY);
        }

        /// <summary>
        /// The saved game logs that are not sent yet.
        /// </summary>
        public List<CGameLog> ReadGameLogData()
        {
            return Read<List<CGameLog>>(GAMELOG_KEY) ?? new List<CGameLog>();
        }

        /// <summary>
        /// Adds logs to the saved ones.
        /// </summary>
        public void WriteGameLogData(List<CGameLog> logs)
        {
            List<CGameLog> saved = ReadGameLogData();
            saved.AddRange(logs);
            Write(GAMELOG_KEY, saved);
        }

        /// <summary>
        /// Forgets the saved logs once they are sent.
        /// </summary>
        public void ClearGameLogData()
        {
            Write(GAMELOG_KEY, new List<CGameLog>());
        }

        /// <summary>
        /// The last sign-in; a UserID of 0 when nobody signed in yet.
        /// </summary>
        public CLastLoginData ReadLastLoginData()
        {
            return Read<CLastLoginData>(LOGIN_KEY) ?? new CLastLoginData();
        }

        public void WriteLastLoginData(CLastLoginData data)
        {
            Write(LOGIN_KEY, data);
        }

        /// <summary>
        /// The installed version: the one last written, else the oldest of the version table,
        /// which is the version the game shipped with.
        /// </summary>
        public CVesionInfo ReadGameVesionData()
        {
            CVesionInfo info = Read<CVesionInfo>(VESION_KEY);
            if (info == null)
            {
                List<CVesionInfo> list = new CGameVesionData().VesionInfoList;
                info = list.Count > 0 ? list[0] : new CVesionInfo { vesion = string.Empty };
            }
            return info;
        }

        public void WriteGameVesionData(CVesionInfo data)
        {
            Write(VESION_KEY, data);
        }
    }
}
