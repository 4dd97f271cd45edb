using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hints shown on the fail screen.
/// </summary>
public class CTipsConfig : ISingleton<CTipsConfig>
{
    List<string> TipsList_ = new List<string>();

    public void LoadResource()
    {
        TipsList_.Clear();
        CConfigLoader.Load(this, "Tips_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        // Skips the id column.
        row.NextString();
        TipsList_.Add(row.NextString());
    }

    /// <summary>
    /// A hint picked at random; "" when there is none.
    /// </summary>
    public string GetRandomTips()
    {
        return TipsList_.Count > 0 ? TipsList_[Random.Range(0, TipsList_.Count)] : string.Empty;
    }
}
