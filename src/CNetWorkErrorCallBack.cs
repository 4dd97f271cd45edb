/*
 * While enabled, listens to every server reply and turns each error reply into a one-button error
 * dialog on the UI root, which is destroyed when pressed.
 */
using Sellelio.Unity.Net.Client;
using UnityEngine;

/// <summary>
/// Shows the server's error replies in an error dialog.
/// </summary>
public class CNetWorkErrorCallBack : MonoBehaviour
{
    void OnEnable()
    {
        CNetWorkManager.GetInstance().AddListener(OnCommand);
    }

    void OnDisable()
    {
        // Removing the listener here pairs with OnEnable, so a disabled or destroyed object stops
        // receiving replies.
        CNetWorkManager.GetInstance().RemoveListener(OnCommand);
    }

    void OnCommand(ICommand command)
    {
        if (command.Name != ENetWorkCommand.EN_NW_ERROR.ToString())
        {
            return;
        }
        pb_message.ErrorMsg error = (pb_message.ErrorMsg)command.Data;
        CSimpleDialog dialog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(ISingleton<CUIWindowManager>.Instance().uiRoot_.transform, EDialogType.EN_DIALOG_TYPE_ERROR);
        dialog.ShowDialog(error.msg, "错误");
        dialog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_SINGLE_BUTTON);
        dialog.DestoryOnClick(true);
    }
}
