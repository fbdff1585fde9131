/*
 * Cat actor view: it forwards animation requests to its LegacyAnimationObserver, scales the body
 * through scaleTransform, and reports taps through onTouched. Initialize takes a parameter label
 * from ObjectPool, parents it under the given UI transform and binds it to paramTransform. Every
 * name, height, hunger and stress call just forwards to that label, so Initialize has to run
 * first.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.View;

namespace Client.Game.View
{
  public class CatView : SystemBehaviour
  {
    [SerializeField] private GameObject paramViewPrefab;
    public LegacyAnimationObserver animation;
    public Transform paramTransform;
    public Transform scaleTransform;

    private CatParamView catParam;

    /// <summary>
    /// Defaults to an empty lambda so OnTouched can invoke it before a listener is assigned.
    /// </summary>
    public System.Action<CatView> onTouched = (c) => 
    { 
    };

    public void Initialize(Transform paramParent)
    {
      //フキダシ
      catParam = ObjectPool.Instance.CreateGameObject<CatParamView>(paramViewPrefab);
      // SetParent keeps the world scale by default, which changes localScale under a scaled
      // canvas; the next line resets it to one.
      catParam.transform.SetParent(paramParent);
      // Scaleの調整が必要なので一旦設定
      catParam.transform.localScale = Vector3.one;
      // paramTransform, not the cat root, is what the label follows on screen.
      catParam.Initialize(paramTransform);
    }

    public void SetAnimation(string animationName, System.Action<string> keyFrame, System.Action onCompleted)
    {
      animation.PlayTransition(animationName, keyFrame, onCompleted, false);
    }

    public void SetAnimation(string animationName, System.Action onCompleted) {
        animation.PlayTransition(animationName, onCompleted, false);
    }

    public void SetAnimation(string animationName)
    {
      animation.PlayTransition(animationName, false);
    }

    public bool IsDispName()
    {
      return catParam.IsDispName();
    }

    public void DispName(bool active)
    {
        catParam.DispName(active);
    }

    public void SetName(string name)
    {
        catParam.SetName(name);
    }

    /// <summary>
    /// 身長設定
    /// </summary>
    /// <param name="currentHeight"></param>
    public void SetHeight(int currentHeight)
    {
      catParam.SetHeight(currentHeight);
    }

    public bool IsDispHungry()
    {
        return catParam.IsDispHungry();
    }

    public void DispHungry(bool active)
    {
        catParam.DispHungry(active);
    }

    /// <summary>
    /// 空腹設定
    /// </summary>
    /// <param name="currentHungry"></param>
    public void SetHungry(int currentHungry)
    {
      catParam.SetHungry(currentHungry);
    }

    /// <summary>
    /// ストレス設定
    /// </summary>
    /// <param name="currentStress"></param>
    public void SetStress(int currentStress)
    {
      catParam.SetStress(currentStress);
    }

    public void SetScale(float scale)
    {
      scaleTransform.localScale = new Vector3(scale, scale, scale);
    }

    public void OnTouched()
    {
      onTouched(this);
    }
  }
}
