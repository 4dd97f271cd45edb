/*
 * Holds the newcomer goods as goods id and count pairs in table order; a repeated id stays a
 * separate entry.
 */
using System.Collections.Generic;

/// <summary>
/// The newcomer's goods, which a new player starts with.
/// </summary>
public class CNovicesRewardConfig : ISingleton<CNovicesRewardConfig>
{
    List<CGoodsData> RewardList_ = new List<CGoodsData>();

    public void LoadResource()
    {
        RewardList_.Clear();
        CConfigLoader.Load(this, "NovicesReward_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        RewardList_.Add(new CGoodsData { ID = row.NextInt(), Number = row.NextInt() });
    }

    public List<CGoodsData> GetRewardList()
    {
        // Returns the list itself, not a copy.
        return RewardList_;
    }
}
