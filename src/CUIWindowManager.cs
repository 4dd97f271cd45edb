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
    public int DownLoadCount_;
    Dictionary<EUIWindowID, CBaseWindow> WindowTable_ = new Dictionary<EUIWindowID, CBaseWindow>();

    public CUIWindowManager()
    {
        uiRoot_ = new GameObject("UIRoot");
        GameObject panel = new GameObject("Panel");
        panel.AddComponent<UIPanel>();
        panel.transform.parent = uiRoot_.transform;
        Object.DontDestroyOnLoad(uiRoot_);
    }

    /// <summary>
    /// Shows the window, loading it from Resources/UI/&lt;id&gt; the first time; depth is its panel's depth.
    /// </summary>
    public void AddShowWindow(EUIWindowType type, EUIWindowID id, int depth = 0)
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
    /// Records how many resource packs the next part of the game loads.
    /// </summary>
    public void DownLoadResources(int count)
    {
        DownLoadCount_ = count;
    }

    /// <summary>
    /// Loads the UI of a part of the game; one pack of the count is done, and the window is shown
    /// when isShow is set. Resources load at once here, so isAsync changes nothing.
    /// </summary>
    public void DownloadUIResource(EUIWindowType type, EUIWindowID id, bool isShow, bool isAsync)
    {
        if (DownLoadCount_ > 0)
        {
            DownLoadCount_--;
        }
        if (isShow)
        {
            AddShowWindow(type, id);
        }
    }

    public void AddGuideObj(string key, GameObject obj)
    {
        GuideObjTable_[key] = obj;
    }
}
