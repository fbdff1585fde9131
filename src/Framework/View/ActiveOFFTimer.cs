using UnityEngine;

namespace Client.Framework.View
{
/// <summary>
/// 指定時間後にActiveをOFFにする
/// </summary>
public class ActiveOFFTimer : MonoBehaviour
{
  /// <summary>
  /// Seconds the object stays active after Start.
  /// </summary>
  [SerializeField]
  private float offTime = 1.0f;

  private float timer;

  // Use this for initialization
  public void Start()
  {
    // Start resets the count, but a later re-enable does not call Start again, so the timer keeps
    // its old value.
    timer = 0.0f;
  }

  // Update is called once per frame
  void Update()
  {
    timer += Time.deltaTime;
    // Once the elapsed time reaches offTime the object deactivates, and Update stops running until
    // it is re-enabled.
    if (offTime <= timer)
    {
      gameObject.SetActive(false);
    }
  }
}
}
