/*
 * Keeps the lottery table in a dictionary by lottery id; a lookup gives a row's one-draw and
 * ten-draw diamond prices, or null for an unknown id.
 */
using System.Collections.Generic;

/// <summary>
/// The shop lottery prices, by lottery id.
/// </summary>
public class CLotteryConfig : ISingleton<CLotteryConfig>
{
    Dictionary<int, CLotteryData> LotteryTable_ = new Dictionary<int, CLotteryData>();

    public void LoadResource()
    {
        LotteryTable_.Clear();
        CConfigLoader.Load(this, "Lottery_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        int id = row.NextInt();
        // A repeated lottery id keeps the later row.
        LotteryTable_[id] = new CLotteryData
        {
            OnceDiamond_ = row.NextInt(),
            TenDiamond_ = row.NextInt(),
        };
    }

    public CLotteryData GetLotteryByItemID(int id)
    {
        CLotteryData data;
        LotteryTable_.TryGetValue(id, out data);
        return data;
    }
}
