using UnityEngine;

/// <summary>
/// A loaded asset bundle's main asset, with the bundle's name.
/// </summary>
public struct SAssetResult
{
    public string strName;
    public AssetBundle AssetBundleObj;
}
