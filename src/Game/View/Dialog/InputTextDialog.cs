/*
 * Text-entry dialog built on YesNoDialog. Show fills the input with a default and stores the
 * decide callback. OnTextDecide hides the dialog and then passes the entered text, and
 * OnClickedCancel hides it and then calls the inherited onClickedNoButton, which DialogController
 * assigns.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

namespace Client.Game.View.Dialog
{
  public class InputTextDialog : Client.Game.Dialog.YesNoDialog
  {
    [SerializeField] private InputField inputField;
    [SerializeField] private Text inputTextField;
    [SerializeField] private Text defaultTextField;

    public System.Action<string> onClickedDecide = (c) => { };

    public void Show(
        string defaultText,
        Action<string> onClickedDecide)
    {
      SetDefaultText(defaultText);
      this.onClickedDecide = onClickedDecide;
      base.Show();
    }

    public void SetDefaultText(string defaultText)
    {
      defaultTextField.text = defaultText;
      inputField.text = defaultText;
    }

    public void SetTitle(string title)
    {
      titleText.text = title;
    }

    public string GetInputText()
    {
      // return not empty string.
      string ret = inputTextField.text;
      // An empty entry falls back to the default, so clearing the field and deciding returns the
      // default text.
      return string.IsNullOrEmpty(ret) ? defaultTextField.text : ret;
    }

    public void OnTextChange()
    {
    }

    public void OnTextDecide()
    {
      Hide(() =>
      {
        onClickedDecide(GetInputText());
      });
    }

    public void OnClickedCancel()
    {
      Hide(() => {
        onClickedNoButton();
      });
    }
  }
}
