using UnityEngine;

/// <summary>
/// Loads the game's resources and hands each to a callback with the result.
/// </summary>
public class CDownLoadResources : ISingleton<CDownLoadResources>
{
    public delegate void ResourcesCallBack(Object asset, EDownLoadResult result);
    public delegate void AssetBundleCallBack(SAssetResult result, EDownLoadResult state);

    /// <summary>
    /// Loads folder + name from the resources, for example "Data/" + "Camera_config".
    /// </summary>
    public void ResourcesDownload(string folder, string name, ResourcesCallBack callBack)
    {
        Object asset = Resources.Load(folder + name);
        if (asset == null)
        {
            Logger.e("the resource " + folder + name + " is missing!");
        }
        callBack(asset, asset == null ? EDownLoadResult.EN_FAILED : EDownLoadResult.EN_SUCCESS);
    }

    /// <summary>
    /// Loads the asset bundle of that name. isDownLoad tells a bundle of a downloaded pack from one
    /// shipped with the game; both are unpacked into the same folder here.
    /// </summary>
    public void AssetBundleDownload(string name, AssetBundleCallBack callBack, bool isDownLoad = true)
    {
        WWW www = new WWW("assets/StreamingAssets/asset/" + name);
        SAssetResult result = new SAssetResult();
        result.strName = name;
        if (string.IsNullOrEmpty(www.error))
        {
            result.AssetBundleObj = www.assetBundle;
        }
        else
        {
            Logger.e("the bundle " + name + " is missing!");
        }
        callBack(result, result.AssetBundleObj == null ? EDownLoadResult.EN_FAILED : EDownLoadResult.EN_SUCCESS);
    }
}
