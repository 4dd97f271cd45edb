using System;
using System.Collections.Generic;

/// <summary>
/// Writes the game logs: each Create...Log appends one record of its arguments and the time,
/// until SaveWriteGameLogData takes them into the save.
/// </summary>
public class CWriteGameLogMgr
{
    private List<CGameLog> LogList_ = new List<CGameLog>();

    private void AddLog(string type, params object[] args)
    {
        LogList_.Add(new CGameLog { Type = type, Data = string.Join("|", args), Time = DateTime.Now.ToString() });
    }

    public List<CGameLog> TakeLogs()
    {
        List<CGameLog> list = LogList_;
        LogList_ = new List<CGameLog>();
        return list;
    }

    public void CreateLogOutRoleLog()
    {
        AddLog("LogOutRole");
    }

    public void CreateDrawCardLog(int kind)
    {
        AddLog("DrawCard", kind);
    }

    public void CreateYuanBaoUseLog(string reason, int payNumber, int freeNumber)
    {
        AddLog("YuanBaoUse", reason, payNumber, freeNumber);
    }

    public void CreateResourceChangeLog(int reason, string param, string costJson, int costNumber, int gainNumber, string gainJson, string remark)
    {
        AddLog("ResourceChange", reason, param, costJson, costNumber, gainNumber, gainJson, remark);
    }

    public void CreateAchievementDetailsLog(int kind, int number)
    {
        AddLog("AchievementDetails", kind, number);
    }

    public void CreateLimitBuyLog(int id)
    {
        AddLog("LimitBuy", id);
    }

    public void CreatePrepaidLog(int diamond, int price, string param, int orderStatus, string orderDesc, string channel, string orderId)
    {
        AddLog("Prepaid", diamond, price, param, orderStatus, orderDesc, channel, orderId);
    }

    public void CreateEvolutionLog(int towerId, int chipId, int star)
    {
        AddLog("Evolution", towerId, chipId, star);
    }
}
