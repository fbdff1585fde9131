/*
 * Static helpers that look up a prefab by name in ResourceManager and create an instance through
 * the scene's ObjectPool. The generic forms return component T from the root of the created
 * object.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Resource;

namespace Client.Framework.View
{
public class GameObjectGenerater
{
  //生成
  public static GameObject Create(string name)
  {
    return Create(GameSingleton<ResourceManager>.Instance.Get<GameObject>(name));
  }

  public static GameObject Create(GameObject prefab)
  {

    return SceneSingleton<ObjectPool>.Instance.CreateGameObject(prefab);
  }

  public static T Create<T>(string name)
  {
    return Create<T>(GameSingleton<ResourceManager>.Instance.Get<GameObject>(name));
  }

  public static T Create<T>(GameObject prefab)
  {
    var go = Create(prefab);
    return go.GetComponent<T>();
  }
}
}
