/// <summary>
/// The buttons a dialog shows.
/// </summary>
public enum EDialogStyle
{
    EN_DIALOG_TYPE_NO_BUTTON,
    EN_DIALOG_TYPE_SINGLE_BUTTON,
    EN_DIALOG_TYPE_DOUBLE_BUTTON,
}
