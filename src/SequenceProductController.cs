/*
 * Moves a spawned product downward in a sideways sine zigzag each frame until something stops it.
 * Jump stops it, shrinks it and tweens it to a target, then raises OnJumpComplete. The current
 * child's barrier trigger also stops it and raises OnProductNotValid. The selection manager
 * listens to both events to spawn the next product.
 */
using DG.Tweening;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SequenceProductController : ObjectSequence {
  [Header("ZigZag Settings")] public float frequency = 10;
  public float magnitude = 1;
  public float speed = 1;

  [Space(10)]
  [Header("Jump Settings")] public float jumpPower;
  public int numJumps;
  public float jumpDuration;
  public bool snapping;

  public event UnityAction OnJumpComplete;
  public event UnityAction OnProductNotValid;

  bool active = true;
  Vector3 pos;
  Vector3 axis;

  /// <summary>
  /// Records the start position and the right axis as the zigzag's base. It then waits until the
  /// end of the first frame before subscribing, so the child watched is whichever one is current by
  /// then.
  /// </summary>
  IEnumerator Start() {
    base.Update();
    if (Application.isPlaying) {
      pos = transform.position;
      axis = transform.right;
      yield return new WaitForEndOfFrame();
      CurrentChild.GetComponent<SimpleProduct>().OnTriggerEnter += SequenceProductController_OnTriggerEnter;
    }
  }

  private void SequenceProductController_OnTriggerEnter() {
    active = false;
    OnProductNotValid?.Invoke();
  }

  private void Update() {
    if (!active) {
      return;
    }
    if (Application.isPlaying) {
      pos += Vector3.down * Time.deltaTime * speed;
      // pos falls by speed units per second while the sine adds up to magnitude units along axis.
      // With frequency 10, one full sway takes about 0.63 seconds.
      transform.position = pos + axis * Mathf.Sin(Time.time * frequency) * magnitude;
    }
  }

  /// <summary>
  /// Clearing active first keeps Update from overwriting the position set by the jump tween.
  /// </summary>
  public void Jump(Vector3 target) {
    active = false;
    transform.DOScale(.25f, jumpDuration);
    transform.DOJump(target, jumpPower, numJumps, jumpDuration, snapping)
             .OnComplete(() => {
               OnJumpComplete?.Invoke();
             });
  }
}
