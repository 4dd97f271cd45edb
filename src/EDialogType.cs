/// <summary>
/// The kinds of dialog; each loads the prefab Resources/UI/&lt;type&gt;.
/// </summary>
public enum EDialogType
{
    EN_DIALOG_TYPE_TIPS,
    EN_DIALOG_TYPE_ERROR,
}
