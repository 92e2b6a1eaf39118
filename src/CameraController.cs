/*
 * Keeps one camera reachable through Instance and destroys any later duplicate's GameObject. It
 * tweens the camera to a point with the set ease and duration, then raises MoveDoneEvent.
 */
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine;

public class CameraController : MonoBehaviour {
  static CameraController _instance;

  public static CameraController Instance {
    get {
      return _instance;
    }
  }

  public Ease moveType;
  public float duration;
  public event UnityAction MoveDoneEvent;

  private void Awake() {
    if (_instance != null && _instance != this) {
      Destroy(this.gameObject);
      return;
    }
    _instance = this;
  }

  /// <summary>
  /// The z is fixed at -10 whatever the target's z is. Listeners stay subscribed after the event
  /// fires, so one-shot listeners must remove themselves.
  /// </summary>
  public void Move(Vector3 position) {
    transform.DOMove(new Vector3(position.x, position.y, -10), duration)
             .SetEase(moveType)
             .OnComplete(() => {
               MoveDoneEvent?.Invoke();
             });
  }
}
