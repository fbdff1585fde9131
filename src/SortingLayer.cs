/*
 * Applies a serialized sorting layer name and order to every Renderer on the object, both in Awake
 * and when inspector values change. Properties let code change either value and push it to all
 * renderers.
 */
using UnityEngine;


/// <summary>
/// 描画順管理用クラス
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
  [SerializeField]
  private int orderInLayer;

  private Renderer _renderer;

  [SerializeField, SortingLayer]
  private string layerName = "Default";

  //レイヤー名を返す
  public string LayerName
  {
    get { return layerName; }
    set
    {
      layerName = value;

      foreach (var rendrer in GetComponents<Renderer>())
      {
        rendrer.sortingLayerName = layerName;
      }
    }
  }

  public int OrderInLayer
  {
    get { return orderInLayer; }
    set
    {
      orderInLayer = value;

      foreach (var rendrer in GetComponents<Renderer>())
      {
        rendrer.sortingOrder = orderInLayer;
      }
    }
  }
  void Awake()
  {
    // Assigning each field to its own property runs the setter, which copies the value onto the
    // renderers.
    LayerName = layerName;
    OrderInLayer = orderInLayer;
  }

  void OnValidate()
  {
    LayerName = layerName;
    OrderInLayer = orderInLayer;
  }
}


/// <summary>
/// ドロップダウンリスト化
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{
}
