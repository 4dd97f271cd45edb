using UnityEngine;

/// <summary>
/// Loads the game's resources and hands each to a callback with the result.
/// </summary>
public class CDownLoadResources : ISingleton<CDownLoadResources>
{
    public delegate void ResourcesCallBack(Object asset, EDownLoadResult result);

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
}
