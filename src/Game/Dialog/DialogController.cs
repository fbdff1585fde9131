/*
 * Queues OK, yes/no and text-input dialogs and shows them one at a time. The Show methods only
 * append a DialogWork to a list; Update, once no dialog is up, takes the oldest entry, points
 * currentDialog at the matching view and shows it. Each view's close handler clears currentDialog
 * before calling the caller's callback. This lets the next queued dialog appear on a later frame,
 * including one the callback itself enqueued. Results reach callers as ints, 0 for No and 1 for
 * Yes.
 */
using Client.Framework.Core;
using Client.Game.View.Dialog;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Game.Dialog
{
  public class DialogController : SceneSingleton<DialogController>
  {
    [SerializeField] TextDialog okDialog;
    [SerializeField] YesNoDialog yesNoDialog;
    [SerializeField] InputTextDialog inputDialog;
    /// <summary>
    /// Non-null exactly while a dialog is on screen; it is the lock that keeps Update from opening
    /// a second one.
    /// </summary>
    Client.Framework.View.IDialog currentDialog;

    /// <summary>
    /// First-in, first-out queue of requests not yet shown; entries are removed as they are
    /// displayed.
    /// </summary>
    List<DialogWork> dialogList = new List<DialogWork>();

    class DialogWork {
      public enum DialogType {
        Ok = 0,
        YesNo,
        Input,
      }

      public enum Result {
        No = 0,
        Yes,
      }

      public DialogType type;
      public string title;
      public string message;

      public Action callBack;
      public Action<int> selectedCallback;
      public Action<int, string> inputCallback;

      /// <summary>
      /// The three constructors differ only in the callback's delegate type, so the static type of
      /// the argument picks the overload. The Show methods pass typed parameters, which keeps a
      /// null callback unambiguous.
      /// </summary>
      public DialogWork(DialogType type, string title, string message, Action callback) {
        this.type = type;
        this.title = title;
        this.message = message;
        this.callBack = callback;
      }

      public DialogWork(DialogType type, string title, string message, Action<int> selectedCallback) {
        this.type = type;
        this.title = title;
        this.message = message;
        this.selectedCallback = selectedCallback;
      }

      /// <summary>
      /// For input dialogs the default text is kept in message.
      /// </summary>
      public DialogWork(DialogType type, string title, string defaultText, Action<int, string> inputedCallback) {
        this.type = type;
        this.title = title;
        this.message = defaultText;
        this.inputCallback = inputedCallback;
      }
    }

    /// <summary>
    /// Reports only the dialog currently displayed; requests still waiting in the queue do not
    /// count.
    /// </summary>
    public bool IsActive() {
        return (currentDialog != null) ? true : false;
    }

    public void ShowOkDialog(
        string title,
        string message,
        Action onClicked = null)
    {
        dialogList.Add(new DialogWork(DialogWork.DialogType.Ok, title, message, onClicked));
    }

    public void ShowYesNoDialog(
        string title,
        string message,
        Action<int> onClicked = null)
    {
        dialogList.Add(new DialogWork(DialogWork.DialogType.YesNo, title, message, onClicked));
    }
    public void ShowInputDialog(string title, string defaultText, Action<int, string> onClicked=null)
    {
        dialogList.Add(new DialogWork(DialogWork.DialogType.Input, title, defaultText, onClicked));
    }

    void Update() {
        if (currentDialog != null) {
            return;
        }

        if (dialogList.Count == 0) {
            return;
        }

        // Removing the entry before showing it means each request is displayed once, even if its
        // callbacks later enqueue more.
        DialogWork work = dialogList[0];
        dialogList.RemoveAt(0);
        switch (work.type) {
        case DialogWork.DialogType.Ok:
            currentDialog = okDialog;
            okDialog.Show(
              work.title,
              work.message, () =>
              {
                currentDialog = null;
                if (work.callBack != null) {
                  work.callBack();
                }
              });
            break;
        case DialogWork.DialogType.YesNo:
            currentDialog = yesNoDialog;
            yesNoDialog.Show(
              work.title, 
              work.message, 
              () =>
              {
                // Yes
                yesNoDialog.Hide(() =>
                {
                  currentDialog = null;
                  if (work.selectedCallback != null) {
                    work.selectedCallback((int)DialogWork.Result.Yes);
                  }
                });
              },
              () =>
              {
                // No
                yesNoDialog.Hide(() =>
                {
                  currentDialog = null;
                  if (work.selectedCallback != null) {
                    work.selectedCallback((int)DialogWork.Result.No);
                  }
                });
              });

            break;
        case DialogWork.DialogType.Input:
            currentDialog = inputDialog;
            inputDialog.SetTitle(work.title);
            inputDialog.SetDefaultText(work.message);
            // Reassigned on every input request so the cancel handler closes over this work item's
            // callback, not a previous one.
            inputDialog.onClickedNoButton = () =>
            {
              currentDialog = null;
              if (work.inputCallback != null) {
                    work.inputCallback((int)DialogWork.Result.No, string.Empty);
              }
            };

            inputDialog.Show(work.message, (string text) =>
            {
                // Yes
                currentDialog = null;
                if (work.inputCallback != null) {
                    work.inputCallback((int)DialogWork.Result.Yes, text);
                }
            });
            break;
        }
    }
  }
}
