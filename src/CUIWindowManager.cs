using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the windows under the UI root's Panel, and keeps the objects that the newbie
/// guide points at.
/// </summary>
public class CUIWindowManager : ISingleton<CUIWindowManager>
{
    public GameObject uiRoot_;
    public Dictionary<string, GameObject> GuideObjTable_ = new Dictionary<string, GameObject>();
    int DownLoadCount_;
    Dictionary<EUIWindowID, CBaseWindow> WindowTable_ = new Dictionary<EUIWindowID, CBaseWindow>();
    List<KeyValuePair<EUIWindowID, int>> WaitWindowList_ = new List<KeyValuePair<EUIWindowID, int>>();

    public CUIWindowManager()
    {
        uiRoot_ = new GameObject("UIRoot");
        GameObject panel = new GameObject("Panel");
        panel.AddComponent<UIPanel>();
        panel.transform.parent = uiRoot_.transform;
        Object.DontDestroyOnLoad(uiRoot_);
    }

    /// <summary>
    /// Shows the window, or, while UI resources are loading, once they are loaded.
    /// </summary>
    public void AddShowWindow(EUIWindowType type, EUIWindowID id, int depth = 0)
    {
        if (DownLoadCount_ > 0)
        {
            WaitWindowList_.Add(new KeyValuePair<EUIWindowID, int>(id, depth));
            return;
        }
        ShowWindow(id, depth);
    }

    /// <summary>
    /// Shows the window, loading it from Resources/UI/&lt;id&gt; the first time; depth is its panel's depth.
    /// </summary>
    void ShowWindow(EUIWindowID id, int depth)
    {
        CBaseWindow window;
        if (WindowTable_.TryGetValue(id, out window) && window != null)
        {
            window.gameObject.SetActive(true);
            return;
        }
        GameObject prefab = Resources.Load("UI/" + id) as GameObject;
        if (prefab == null)
        {
            Logger.e("the window " + id + " is missing!");
            return;
        }
        GameObject obj = Object.Instantiate(prefab) as GameObject;
        obj.name = id.ToString();
        obj.transform.parent = uiRoot_.transform.FindChild("Panel");
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = depth;
        }
        window = obj.GetComponent<CBaseWindow>();
        if (window != null)
        {
            window.windowID_ = id;
        }
        WindowTable_[id] = window;
    }

    /// <summary>
    /// Closes the window: destroyed when isDestroy is set, else hidden.
    /// </summary>
    public void CloseWindow(EUIWindowID id, bool isDestroy)
    {
        CBaseWindow window;
        if (!WindowTable_.TryGetValue(id, out window) || window == null)
        {
            return;
        }
        if (isDestroy)
        {
            WindowTable_.Remove(id);
            Object.Destroy(window.gameObject);
        }
        else
        {
            window.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes every open window, as when leaving a battle.
    /// </summary>
    public void CloseActiveWindow(bool isDestroy)
    {
        foreach (EUIWindowID id in new List<EUIWindowID>(WindowTable_.Keys))
        {
            CloseWindow(id, isDestroy);
        }
    }

    /// <summary>
    /// Starts loading the UI resources of the next part of the game: count packs, each loaded by
    /// DownloadUIResource. Windows asked for meanwhile show once all are loaded.
    /// </summary>
    public void DownLoadResources(int count)
    {
        DownLoadCount_ = count;
    }

    /// <summary>
    /// Loads one pack, the UI of a part of the game; it is ready on the next frame, and its window
    /// is shown then when isShow is set. Resources are local here, so isAsync changes nothing.
    /// </summary>
    public void DownloadUIResource(EUIWindowType type, EUIWindowID id, bool isShow, bool isAsync)
    {
        uiRoot_.transform.FindChild("Panel").GetComponent<UIPanel>().StartCoroutine(LoadUIResource(id, isShow));
    }

    IEnumerator LoadUIResource(EUIWindowID id, bool isShow)
    {
        yield return null;
        if (isShow)
        {
            ShowWindow(id, 0);
        }
        DownLoadCount_--;
        if (DownLoadCount_ <= 0)
        {
            DownLoadCount_ = 0;
            foreach (KeyValuePair<EUIWindowID, int> wait in WaitWindowList_)
            {
                ShowWindow(wait.Key, wait.Value);
            }
            WaitWindowList_.Clear();
        }
    }

    public void AddGuideObj(string key, GameObject obj)
    {
        GuideObjTable_[key] = obj;
    }
}
