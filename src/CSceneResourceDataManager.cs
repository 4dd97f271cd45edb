using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The assets loaded for the battle scene, by name.
/// </summary>
public class CSceneResourceDataManager : ISingleton<CSceneResourceDataManager>
{
    private Dictionary<string, Object> AssetTable_ = new Dictionary<string, Object>();

    /// <summary>
    /// The asset of that name, loaded from its bundle the first time. An enemy's skin is in the
    /// bundle named by its prefab (enemy 302 wears Tower_1_3 from Tower_1); any other asset is in
    /// the bundle of its own name.
    /// </summary>
    public Object GetAssetBundleObj(string name)
    {
        if (!AssetTable_.ContainsKey(name))
        {
            string bundle = name;
            foreach (CEnemyTemplete enemy in CEnemyTempleteConfig.Instance().GetEnemyTempleteList())
            {
                if (enemy.SkinName_ == name)
                {
                    bundle = enemy.PrefabName_;
                }
            }
            CDownLoadResources.Instance().AssetBundleDownload(bundle, delegate(SAssetResult result, EDownLoadResult state)
            {
                if (state == EDownLoadResult.EN_SUCCESS)
                {
                    AssetTable_[name] = result.AssetBundleObj.Load(name, typeof(GameObject));
                }
            });
        }
        Object asset;
        AssetTable_.TryGetValue(name, out asset);
        return asset;
    }
}
