using System.Collections.Generic;

/// <summary>
/// One map row of CMapConfig: the global level ids of the map, in level order.
/// </summary>
public class CMapData
{
    public List<int> LevelList_;
}
