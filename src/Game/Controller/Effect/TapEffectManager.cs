/*
 * On each frame where a touch begins, shows a tap effect at the touch point. It reuses an inactive
 * effect from its list or, if all are active, instantiates the prefab named by effectPrefabName
 * through ResourceManager. The list therefore grows to the largest number of effects that have
 * been active at once. OnTap does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Client.Framework.Core;
using Client.Framework.View;
using Client.Framework.Resource;
using Client.Framework.Actor;
using Client.Game.Actor;
using Client.Framework.InputDevice;

namespace Client.Game.Controller.Effect
{
    public class TapEffectManager : SceneSingleton<TapEffectManager> 
    {
        [SerializeField]
        private string effectPrefabName;

        [SerializeField]
        private Camera uguiCamera;

        private List<AnimationObserver> touchEffectList = new List<AnimationObserver>();

        void Update()
        {
            if (InputManager.Instance.phase != InputManager.Touch.Began) return;

            AnimationObserver currentEffectObserver = null;
            // The first inactive effect is reused. Active ones are still playing from earlier
            // taps.
            foreach (AnimationObserver observer in touchEffectList) {
                if (observer.cachedGameObject.activeSelf) continue ;

                currentEffectObserver = observer;
                break;
            }

            if (null == currentEffectObserver) {
                GameObject prefab = ResourceManager.Instance.Get<GameObject>(effectPrefabName);

                GameObject instance = (GameObject)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
                instance.transform.SetParent(transform);
                currentEffectObserver = instance.GetComponent<AnimationObserver>();

                // New instances join the list so later taps can reuse them.
                touchEffectList.Add(currentEffectObserver);
            }

            // Activated before it is positioned and played, so the animation starts on an active
            // object.
            currentEffectObserver.SetActive(true);
            // The position comes from touch 0 as seen through uguiCamera.
            currentEffectObserver.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(uguiCamera, InputManager.Instance.GetTouchScreenPosition(0, uguiCamera));

            currentEffectObserver.Play("Start");
        }

        public void OnTap(PointerEventData ped)
        {
        }
    }
}
