using System.Collections.Generic;

/// <summary>
/// The maps, by map item id (the chosen map index plus one).
/// </summary>
public class CMapConfig : ISingleton<CMapConfig>
{
    Dictionary<int, CMapData> MapTable_ = new Dictionary<int, CMapData>();

    public void LoadResource()
    {
        MapTable_.Clear();
        CConfigLoader.Load(this, "Map_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        int id = row.NextInt();
        MapTable_[id] = new CMapData { LevelList_ = row.NextIntList() };
    }

    public CMapData GetMapByItemID(int id)
    {
        CMapData map;
        MapTable_.TryGetValue(id, out map);
        return map;
    }
}
