using UnityEngine;

/// <summary>
/// A dialog with a text, a title and no, one or two buttons. A press hands the button's index to
/// delegate_: 0 for the single button or for cancel, 1 for confirm; with no buttons a tap on the
/// dialog counts as 0. A press closes the dialog: destroyed after DestoryOnClick(true), else hidden.
/// </summary>
public class CSimpleDialog : MonoBehaviour
{
    public delegate void OnClickDialogDelegate(int index);

    public UILabel Title_;
    public UILabel Content_;
    public GameObject OkButton_;
    public GameObject CancelButton_;
    public GameObject SureButton_;
    public OnClickDialogDelegate delegate_;

    private EDialogStyle Style_;
    private bool IsDestoryOnClick_;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnButtonClick;
        UIEventListener.Get(OkButton_).onClick += OnButtonClick;
        UIEventListener.Get(CancelButton_).onClick += OnButtonClick;
        UIEventListener.Get(SureButton_).onClick += OnButtonClick;
    }

    public void ShowDialog(string content, string title)
    {
        Content_.text = content;
        Title_.text = title;
    }

    public void SetStyle(EDialogStyle style)
    {
        Style_ = style;
        OkButton_.SetActive(style == EDialogStyle.EN_DIALOG_TYPE_SINGLE_BUTTON);
        CancelButton_.SetActive(style == EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
        SureButton_.SetActive(style == EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
    }

    public void DestoryOnClick(bool isDestory)
    {
        IsDestoryOnClick_ = isDestory;
    }

    void OnButtonClick(GameObject obj)
    {
        // A tap on the dialog itself only counts when it has no buttons.
        if (obj == gameObject && Style_ != EDialogStyle.EN_DIALOG_TYPE_NO_BUTTON)
        {
            return;
        }
        if (delegate_ != null)
        {
            delegate_(obj == SureButton_ ? 1 : 0);
        }
        if (IsDestoryOnClick_)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
