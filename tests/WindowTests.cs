/*
 * Drives two UI windows with simulated input and checks their state after each step. The help
 * window test covers paging bounds, the spring panel's target and the window's removal after
 * closing. The dialog test covers the index handed to the click delegate and whether the dialog
 * outlives the press.
 */
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
    [Fact]
    public void HelpWindowPagesBetweenZeroAndFiveAndClosesAfterItsTween()
    {
        CSystemHelpUIManager help = OpenWindow<CSystemHelpUIManager>(EUIWindowID.EN_UIWID_HELP_PANEL);
        SpringPanel spring = help.HelpPanel.GetComponent<SpringPanel>();
        Assert.False(help.LeftButton.activeSelf);
        Assert.True(help.RightButton.activeSelf);

        Click(help.RightButton);
        Click(help.RightButton);
        // After two right clicks the marker sits two cells right of the tag grid, e.g. grid x 0
        // and cellWidth 100 give x 200.
        Assert.Equal(help.TagGrid.transform.localPosition.x + 2 * help.TagGrid.cellWidth, help.Select.transform.localPosition.x);
        // Each page moves the spring target one cell width left, so page 2 is at -2 cellWidth.
        Assert.Equal(new Vector3(-2 * help.HelpGrid.cellWidth, 0f, 0f), spring.target);
        Player.Run(3f);
        Assert.Equal(spring.target, help.HelpPanel.transform.localPosition);
        Assert.False(spring.enabled);

        // A 30-unit leftward drag then release advances to page 3; the rightward drag below
        // returns to page 2.
        Drag(help.SrollObj, new Vector2(-30f, 0f));
        Press(help.SrollObj, false);
        Assert.Equal(new Vector3(-3 * help.HelpGrid.cellWidth, 0f, 0f), spring.target);
        Press(help.SrollObj, false);
        Drag(help.SrollObj, new Vector2(30f, 0f));
        Press(help.SrollObj, false);
        Assert.Equal(new Vector3(-2 * help.HelpGrid.cellWidth, 0f, 0f), spring.target);

        // From page 2, five clicks would reach page 7, so landing on -5 shows paging stops at 5.
        for (int i = 0; i < 5; i++) Click(help.RightButton);
        Assert.Equal(new Vector3(-5 * help.HelpGrid.cellWidth, 0f, 0f), spring.target);
        Assert.False(help.RightButton.activeSelf);
        Assert.True(help.LeftButton.activeSelf);

        Click(help.CloseButton);
        // Unity's == treats a destroyed object as null, so this separates closing from destruction
        // after the tween.
        Assert.True(help != null);
        Player.Run(1f);
        Assert.True(help == null);
        Assert.Null(CUIWindowManager.Instance().uiRoot_.transform.FindChild("Panel/EN_UIWID_HELP_PANEL"));
    }

    [Fact]
    public void TwoButtonDialogHandsThePressedIndexAndIsGoneAfterThePress()
    {
        Transform root = CUIWindowManager.Instance().uiRoot_.transform;
        CSimpleDialog dialog = CDialogManager.Instance().CreateNormalDialog(root, EDialogType.EN_DIALOG_TYPE_TIPS);
        dialog.ShowDialog("text", "title");
        dialog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
        dialog.DestoryOnClick(true);
        int pressed = -1;
        dialog.delegate_ = new CSimpleDialog.OnClickDialogDelegate(index => pressed = index);
        Assert.Equal("text", dialog.Content_.text);
        Assert.Equal("title", dialog.Title_.text);
        Assert.False(dialog.OkButton_.activeSelf);

        Click(dialog.gameObject);
        Assert.Equal(-1, pressed);
        Click(dialog.SureButton_);
        Assert.Equal(1, pressed);
        Player.Frame();
        Assert.True(dialog == null);

        // DestoryOnClick is left unset here, so this dialog should survive the cancel press, which
        // reports index 0.
        CSimpleDialog kept = CDialogManager.Instance().CreateNormalDialog(root, EDialogType.EN_DIALOG_TYPE_TIPS);
        kept.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
        kept.delegate_ = new CSimpleDialog.OnClickDialogDelegate(index => pressed = index);
        Click(kept.CancelButton_);
        Player.Frame();
        Assert.Equal(0, pressed);
        Assert.True(kept != null);
    }
}
