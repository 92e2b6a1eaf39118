/*
 * Runs a two-pan balance choice. Start gives each plate a mouse listener, and a press compares how
 * many active Transforms sit under the clicked plate and under the other plate. Fewer under the
 * clicked plate counts as correct: OnPlateClickEvent gets true, the other plate's Rigidbody2D
 * gains massModifier of mass, and later clicks are locked. Either way the clicked plate's
 * highlight sprite flashes and fades out.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Balance : MonoBehaviour {
  [Header("References")]
  public ObjectSequence[] plates;

  [Header("Settings")]
  public float massModifier = 0.05f;

  public event UnityAction<bool, Balance, GameObject> OnPlateClickEvent;
  bool canClick = true;

  /// <summary>
  /// GetComponentsInChildren includes the root and skips inactive objects by default, so a plate
  /// holding 3 active items gives 4.
  /// </summary>
  public int this[Transform target] {
    get {
      return target.GetComponentsInChildren<Transform>().Length;
    }
  }

  public SpriteRenderer this[int index] {
    get {
      return plates[index].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
    }
  }

  public void Start() {
    foreach (var p in plates) {
      p.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += Balance_MouseEvent;
    }
  }

  private void Balance_MouseEvent(ObjectSequence target, MouseEventType type) {
    if (type == MouseEventType.MouseDown) {
      if (canClick) {
        var goodPan = target.transform;
        // The first plate that is not the clicked one becomes the comparison pan.
        var badPan = plates.Where(x => x.gameObject != target.gameObject).FirstOrDefault().transform;

        OnPlateClickEvent?.Invoke(this[goodPan] < this[badPan], this, target.gameObject);

        if (this[goodPan] < this[badPan]) {
          canClick = false;
          Debug.Log("Good!");
          badPan.GetComponent<Rigidbody2D>().mass += massModifier;
        }
        else {
          Debug.Log("Bad!");
        }

        // DOKill stops a fade left over from an earlier press, so the highlight restarts from
        // opaque white with a single tween running.
        var selectRenderer = this[Array.IndexOf(plates, target)];
        selectRenderer.DOKill();
        selectRenderer.gameObject.SetActive(true);
        selectRenderer.color = Color.white;
        selectRenderer.DOFade(0, 2.5f).OnComplete(() => {
          selectRenderer.gameObject.SetActive(false);
        });
      }
    }
  }
}
