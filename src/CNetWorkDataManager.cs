using System.Collections.Generic;
using Calratec;
using Sellelio.Unity.Net.Client;
using UnityEngine;

/// <summary>
/// Sends the game's data to the server and handles its replies.
/// </summary>
public class CNetWorkDataManager : ISingleton<CNetWorkDataManager>
{
    /// <summary>
    /// Sends the saved game logs, each under its log command; what is sent is not sent again.
    /// </summary>
    public void SendGameLog()
    {
        if (!CNetWorkManager.GetInstance().IsHaveNetWork())
        {
            return;
        }
        List<CGameLog> logs = CGameDataConfig.Instance().ReadGameLogData();
        CGameDataConfig.Instance().ClearGameLogData();
        long userId = CGameDataConfig.Instance().ReadLastLoginData().UserID;
        foreach (CGameLog log in logs)
        {
            CNetWorkManager.GetInstance().Send(log.Command, new pb_message.LogMsg { userid = userId, data = log.Data, time = log.Time });
        }
    }

    public void OnCommand(ICommand command)
    {
        Debug.Log("received " + command.Name);
    }
}
