using System;
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.View;

namespace Client.Game.Dialog
{
  /// <summary>
  /// タイトルとメッセージとOKボタンのダイアログ
  /// </summary>
  public class TextDialog : DialogBase
  {
    [SerializeField] protected Text titleText;
    [SerializeField] protected Text messageText;

    public Action onClickedOkButton = () => { };

    public void Show(string title, string message, Action onClickedOk)
    {
      SetText(title, message);
      onClickedOkButton = onClickedOk ?? (() => { });
      base.Show();
    }

    protected void SetText(string title, string message)
    {
      titleText.text = title;
      messageText.text = message;
    }

    /// <summary>
    /// OKボタン。閉じてからonClickedOkButtonを呼ぶ
    /// </summary>
    public void OnClickedOkButton()
    {
      Hide(() => {
        onClickedOkButton();
      });
    }
  }
}
