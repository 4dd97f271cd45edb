using UnityEngine;

/// <summary>
/// Creates the dialogs.
/// </summary>
public class CDialogManager : ISingleton<CDialogManager>
{
    /// <summary>
    /// Puts a new dialog of that type under parent and returns it.
    /// </summary>
    public CSimpleDialog CreateNormalDialog(Transform parent, EDialogType type)
    {
        GameObject obj = Object.Instantiate(Resources.Load("UI/" + type)) as GameObject;
        obj.transform.parent = parent;
        return obj.GetComponent<CSimpleDialog>();
    }
}
