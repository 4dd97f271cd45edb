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

    /// <summary>
    /// Asks the server for an order id for the product; the reply hands it to CGameOrderManager.
    /// </summary>
    public void GetPayOrderId(string pid)
    {
        CNetWorkManager.GetInstance().Send(ENetWorkCommand.EN_NW_PLAYER_PAY_INIT, new pb_message.PayInitMsg { pid = pid });
    }

    public void OnCommand(ICommand command)
    {
        Debug.Log("received " + command.Name);
        if (command.Name == ENetWorkCommand.EN_NW_PLAYER_PAY_INIT.ToString())
        {
            pb_message.PayInitMsg reply = (pb_message.PayInitMsg)command.Data;
            CGameOrderManager manager = ISingleton<CGameOrderManager>.Instance();
            manager.msg_order_status = reply.status;
            manager.msg_order_id = reply.orderid;
            manager.msg_order_msg = reply.msg;
            manager.Order();
        }
    }
}
