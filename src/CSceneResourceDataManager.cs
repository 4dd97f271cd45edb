using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The assets loaded for the battle scene, by name.
/// </summary>
public class CSceneResourceDataManager : ISingleton<CSceneResourceDataManager>
{
    private Dictionary<string, Object> AssetTable_ = new Dictionary<string, Object>();

    /// <summary>
    /// The asset of that name, loaded from its bundle the first time.
    /// </summary>
    public Object GetAssetBundleObj(string name)
    {
        if (!AssetTable_.ContainsKey(name))
        {
            CDownLoadResources.Instance().AssetBundleDownload(name, delegate(SAssetResult result, EDownLoadResult state)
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
