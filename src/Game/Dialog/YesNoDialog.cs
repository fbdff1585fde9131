using System;

namespace Client.Game.Dialog
{
  /// <summary>
  /// はい/いいえダイアログ
  /// 閉じるのは受け取った側(DialogControllerはコールバックの中でHideする)
  /// </summary>
  public class YesNoDialog : TextDialog
  {
    public Action onClickedYesButton = () => { };
    public Action onClickedNoButton = () => { };

    public void Show(string title, string message, Action onClickedYes, Action onClickedNo)
    {
      SetText(title, message);
      onClickedYesButton = onClickedYes ?? (() => { });
      onClickedNoButton = onClickedNo ?? (() => { });
      base.Show();
    }

    public void OnClickedYesButton()
    {
      onClickedYesButton();
    }

    public void OnClickedNoButton()
    {
      onClickedNoButton();
    }
  }
}
