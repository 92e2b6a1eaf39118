/*
 * When the product enters a trigger tagged barrier while still active, it tweens the
 * disintegration effect to 1 over one second. It raises OnTriggerEnter when the tween ends and
 * destroys its GameObject after 1.1 seconds, which leaves the tween time to finish. Setting active
 * false, here or from outside, stops later triggers from repeating this.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class SimpleProduct : MonoBehaviour {
  public event UnityAction OnTriggerEnter; 
  public bool active = true;

  _2dxFX_DesintegrationFX desintegrationFX;
  
  void Start() {
    desintegrationFX = GetComponent<_2dxFX_DesintegrationFX>();
  }

  void OnTriggerEnter2D(Collider2D trigger) {
    if (!active) {
      return;
    }

    if (trigger.tag == "barrier") {
      this.active = false;
      DOTween.To(() => desintegrationFX.Desintegration, x => desintegrationFX.Desintegration = x, 1, 1)
             .OnComplete(()=> {
               OnTriggerEnter?.Invoke();
             });
      Destroy(this.gameObject, 1.1f);
    }
  }
}
