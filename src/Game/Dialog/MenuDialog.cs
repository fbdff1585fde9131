/*
 * Settings and progress menu: Show refreshes the labels, stores the selection and close callbacks
 * and opens the dialog through AnimationDialog. The BGM title and achievement totals must be set
 * beforehand with SetBGMTitle and SetAhivement, because UpdateText reads them from fields.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System;
using Client.Framework.Core;
using Client.Framework.View;
using Client.Framework.Dao;
using Client.Framework.Sounds;

namespace Client.Game.Dialog
{
  public class MenuDialog : AnimationDialog
  {
    public Action<int> onSelectedButton = (int c) => { };
    public Action onClosedButton = () => { };

    [SerializeField] private Text SEVolumeText;
    [SerializeField] private Text BGMVolumeText;
    [SerializeField] private Text BGMText;
    [SerializeField] private Text AchievementText;

    string bgmTitle;
    int hanabiMaxCount;
    int bgmMaxCount;

    public void Show(Action<int> onSelected, Action onClosed)
    {
      UpdateText();
      onSelectedButton = onSelected;
      onClosedButton = onClosed;
      base.Show(onClosed);
    }

    public void OnSelected(int index)
    {
      onSelectedButton(index);
    }

    public void SetBGMTitle(string title)
    {
      bgmTitle = title;
    }

    public void SetAhivement(int maxCount, int bgmMaxCount)
    {
      hanabiMaxCount = maxCount;
      this.bgmMaxCount = bgmMaxCount;
    }

    public void UpdateText()
    {
      // Volumes are fractions scaled to percent and truncated, so 0.755 shows 75%.
      SEVolumeText.text = string.Format("SE: {0}%", (int)(SoundManager.Instance.volume.SE*100));
      BGMVolumeText.text = string.Format("BGM: {0}%", (int)(SoundManager.Instance.volume.BGM*100));

      BGMText.text = string.Format("曲名: {0}", bgmTitle);

      // Saved achievement values are the reward index reached, 0 on a fresh install, and one is
      // added for display, so a saved 3 shows 4 out of the maximum.
      int bgmCurrent = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementBGM.ToString(), 0) + 1;
      int hanabiCurrent = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 0) + 1;
      AchievementText.text = string.Format("達成率: 花火 {0}/{1} BGM {2}/{3}", hanabiCurrent, hanabiMaxCount, bgmCurrent, bgmMaxCount); 
    }
  }
}
