using System.Collections.Generic;
using Calratec;
using UnityEngine;

/// <summary>
/// The battle: its level, heroes and result. The battle itself is not part of these scripts; StartGame
/// and EndGame keep its state.
/// </summary>
public class CGameSceneControl : ISingleton<CGameSceneControl>
{
    public CSceneData SceneData_;
    public List<int> SelectTowerList_ = new List<int>();
    public List<int> RandomTowerList_ = new List<int>();
    //the result that the battle leaves for the settle windows
    public EMedalType BattleWinType_;
    public CBattleData BattleData = new CBattleData();

    public void StartGame()
    {
        CGlobleConfig.isStartGame_ = true;
        Time.timeScale = 1f;
        Debug.Log("battle " + SceneData_.SceneID + "-" + SceneData_.Level + " starts");
    }

    /// <summary>
    /// Leaves the battle: time runs again and the bullet and buff pools are emptied.
    /// </summary>
    public void EndGame()
    {
        CGlobleConfig.isStartGame_ = false;
        Time.timeScale = 1f;
        ISingleton<CGamePool>.Instance().ClearAllBullet();
        ISingleton<CGamePool>.Instance().ClearAllBuff();
    }
}
