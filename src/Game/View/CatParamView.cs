/*
 * Floating label for one cat, kept on a UI canvas: Initialize stores the main camera and the cat's
 * transform, and Update moves this view each frame to the cat's screen position. Setters show
 * name, height and percentage gauges, and the Disp methods toggle the name and parameter groups.
 */
using Client.Framework.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Game.View
{
  public class CatParamView : SystemBehaviour
  {
    [SerializeField] private GameObject nameObject;
    [SerializeField] private Text nameText;
    [SerializeField] private Text weightText;
    [SerializeField] private GameObject paramObject;
    // お腹
    [SerializeField] private Text hungryText;
    [SerializeField] private RectTransform hungryGuageSprite;
    // ストレス
    [SerializeField] private Text stressText;
    [SerializeField] private RectTransform stressGuageSprite;

    private Camera camera;
    private Transform catTransform;

    private void Update()
    {
      // Until Initialize has run both are null, so the label stays where it is.
      if (camera == null || catTransform == null)
      {
        return;
      }

      // ゲーム用オブジェクトの画面上での座標を、キャンバス上のUI座標に変換する
      cachedTransform.position = RectTransformUtility.WorldToScreenPoint(camera, catTransform.position);
    }

    public void Initialize(Transform catParentTransform)
    {
      camera = Camera.main;
      catTransform = catParentTransform;

      Debug.Log("camera:" + camera.name + " / catTransform:" + catTransform);
    }

    public bool IsDispName()
    {
      return nameObject.activeSelf;
    }

    public void DispName(bool active)
    {
      nameObject.SetActive(active);
    }

    public void SetName(string name)
    {
      nameText.text = name;
    }

    public void SetHeight(int height)
    {
      // Height is stored in HEIGHT_UNIT steps, e.g. a value of 1500 shows 150.00000.
      weightText.text = string.Format("身長{0:F5}cm", (float)(height / (double)GameConfig.HEIGHT_UNIT));
    }

    public bool IsDispHungry()
    {
        return paramObject.activeSelf;
    }

    public void DispHungry(bool active)
    {
        paramObject.SetActive(active);
    }

    public void SetHungry(int currentHungry)
    {
      // Integer math truncates before clamping to 0–100. A value at half of
      // GameConfig.HUNGRY_MAX_GAUGE gives 50 and a 0.5 bar scale, while anything above the maximum
      // stays full.
      int per = Mathf.Clamp(currentHungry * 100 / GameConfig.HUNGRY_MAX_GAUGE, 0, 100);
      hungryText.text = string.Format("おなか{0:D}%", per);
      hungryGuageSprite.localScale = new Vector2(per / 100f, 1f);
    }

    public void SetStress(int currentStress)
    {
      // Scaled with the same maximum as hunger and drawn the same way.
      int per = Mathf.Clamp(currentStress * 100 / GameConfig.HUNGRY_MAX_GAUGE, 0, 100);
      stressText.text = string.Format("ストレス{0:D}%", per);
      stressGuageSprite.localScale = new Vector2(per / 100f, 1f);
    }
  }
}
