/*
 * Drives the footer bar of the main scene: setters write formatted text into its labels and toggle
 * the dust and movie buttons. The OnClicked methods, wired to UI buttons, forward each click to a
 * public Action field that other code assigns. The fields start as empty lambdas, so a click
 * before anything is assigned does nothing instead of failing.
 */
using System;
using Client.Framework.Core;
using Client.Game.Scene.Main;
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.View;
using DG.Tweening;

namespace Client.Game.Common
{
  public class FooterView : SceneSingleton<FooterView>
  {
    [SerializeField] private Text countText;
    [SerializeField] private Text timeText;
    [SerializeField] private Text dustText;
    [SerializeField] private Text villageName;
    [SerializeField] private GameObject dustButton;
    [SerializeField] private GameObject movieButton;
    [SerializeField] AnimationObserver buttonAnimation;
    [SerializeField] AnimationObserver footerAnimation;

    /// <summary>
    /// Replace these rather than add to them. Each OnClicked method calls its field directly with
    /// no null check, so assigning null would make the matching click throw.
    /// </summary>
    public Action onClickedDustButton = () => { };
    public Action onClickedMovieButton = () => { };
    public Action onClickedTwitterButton = () => { };
    public Action onClickedMenuButton = () => { };

    private void Start()
    {
    }

    /// <summary>
    /// 時間更新
    /// </summary>
    /// <param name="time"></param>
    public void UpdateTime(int time)
    {
      // The incoming value is in GameConfig.HEIGHT_UNIT steps, the same scale MainSceneDebug uses
      // for DecTime, so dividing first yields whole seconds. For example, 125 seconds prints as
      // 2:05, with seconds padded to two digits and minutes unpadded.
      time /= GameConfig.HEIGHT_UNIT;

      int minutes = time / 60; //1分＝60秒
      int seconds = time % 60;
      timeText.text = string.Format("{0:D}:{1:D2}", minutes, seconds);
    }

    public void SetName(string name) {
        villageName.text = name;
    }

    /// <summary>
    /// ゴミ掃除ボタン有効
    /// </summary>
    /// <param name="active"></param>
    public void SetDustButton(bool active)
    {
      dustButton.SetActive(active);
    }

    public void SetMovieButton(bool active)
    {
      movieButton.SetActive(active);
    }

    /// <summary>
    /// 猫数々演出
    /// </summary>
    /// <param name="currentCount"></param>
    /// <param name="addCount"></param>
    /// <param name="decCount"></param>
    public void UpdateCountEffect(int currentCount, int addCount, int decCount)
    {
      countText.text = string.Format("{0} 匹", currentCount);
    }

    /// <summary>
    /// ゴミ数演出
    /// </summary>
    /// <param name="dust"></param>
    public void UpdateDust(int dust)
    {
      dustText.text = string.Format("{0} %", dust);
    }

    /// <summary>
    /// ゴミ掃除
    /// </summary>
    public void OnClickedDustButton()
    {
      onClickedDustButton();
    }

    public void OnClickedMovieButton()
    {
      onClickedMovieButton();
    }

    public void OnClickedTwitterButton() {
      onClickedTwitterButton();
    }

    /// <summary>
    /// メニューを開く
    /// </summary>
    public void OnClickedMenuButton()
    {
      onClickedMenuButton();
    }
  }
}
