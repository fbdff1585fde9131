/*
 * Holds save-key names and a count table for a review prompt; Resume ignores its arguments and
 * always returns false.
 */
using Client.Framework.Dao;
using UnityEngine;

namespace Client.Game.Dialog
{
  public static class ReviewDialog
  {
    // SAVE KEY.
    const string SAVE_KEY = "ReviewDialogResumeCount";
    const string HIDE_KEY = "ReviewDialogHide";

    // DIALOG FLAG.
    static int[] DIALOG_COUNT = new int[] { 10, 20, 30, 40 };

    // Public method.
    public static bool Resume(string decide, string cancel, string title, string comment)
    {
      return false;
    }
  }
}
