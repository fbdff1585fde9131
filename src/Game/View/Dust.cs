using UnityEngine;
using DG.Tweening;
using Client.Framework.Core;

namespace Client.Game.View
{
  /// <summary>
  /// 里に落ちているゴミ。ObjectPoolで使い回すので、片付いたら非アクティブにする
  /// </summary>
  public class Dust : SystemBehaviour
  {
    // 置く範囲(ローカル座標)
    [SerializeField] private Vector2 fieldMin = new Vector2(-3f, -4f);
    [SerializeField] private Vector2 fieldMax = new Vector2(3f, -1f);
    // 片付く時間
    [SerializeField] private float playTime = 0.5f;

    private Vector3 defaultScale;

    void Awake()
    {
      defaultScale = cachedTransform.localScale;
    }

    /// <summary>
    /// 範囲内のランダムな位置に置く
    /// </summary>
    public void SetAutoPosition()
    {
      cachedTransform.localScale = defaultScale;
      cachedTransform.localPosition = new Vector3(AMath.FRand(fieldMin.x, fieldMax.x), AMath.FRand(fieldMin.y, fieldMax.y), cachedTransform.localPosition.z);
    }

    /// <summary>
    /// 縮んで消え、プールに戻る
    /// </summary>
    public void Play()
    {
      cachedTransform.DOScale(Vector3.zero, playTime).OnComplete(() => {
        SetActive(false);
        cachedTransform.localScale = defaultScale;
      });
    }
  }
}
