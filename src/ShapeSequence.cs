/*
 * Wraps a two-level object sequence as one clickable table piece: the outer current child is a
 * variant whose own ObjectSequence picks the displayed shape. SetShape selects that inner shape
 * and hooks its mouse events. Clicks are forwarded once through OnShapeClickEvent, and the owner
 * then calls OnGood, OnBad or MoveBack to animate or retire the piece.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine;

public class ShapeSequence : ObjectSequence {
    bool onceClicked;
    public bool isGoodShape { get; private set; }
    ObjectSequence childShape;
    public Vector3 startPosition { get; set; }

    public event UnityAction<ShapeSequence> OnShapeClickEvent;

    public int shapeIndex => childShape.CurrentChildIndex;
    public GameObject Shape => childShape.CurrentChild; 

    public void SetShape(int shapeIndex = -1, bool isGoodTarget = false) {
        // Reads the outer current child, so the caller must set the outer index first; shapeIndex
        // and Shape can't be used until this runs.
        childShape = this.CurrentChild.GetComponent<ObjectSequence>();
        this.isGoodShape = isGoodTarget;
        if (shapeIndex == -1) {
            childShape.setRandomCurrentChildIndex();
        } else {
            childShape.setCurrentChildIndex(shapeIndex);
        }

        childShape.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += OnShapeClick;
    }

    public void MoveBack() {
        transform.DOMove(startPosition, 0.5f).OnComplete(() => { Destroy(gameObject);});
    }

    public void OnBad() {
        // Unhooking the click handler makes a wrong piece inert, and the gray-scale component
        // marks it.
        Shape.GetComponent<MouseEventSystem>().MouseEvent -= OnShapeClick;
        Shape.AddComponent<_2dxFX_GrayScale>();
    }

    public void OnGood() {
        // Tilts 10 degrees either way at random; the piece is destroyed 0.6 s later, just after
        // the 0.5 s scale tween.
        float rot = Random.value >= 0.5f ? -10f : 10;
        transform.DORotate(new Vector3(0, 0, rot), 0.45f);
        transform.DOScale(1.05f, 0.5f);
        Destroy(gameObject, 0.6f);
    }

    void OnShapeClick(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click) {
            // Only the first click is forwarded; later clicks on this piece are dropped.
            if (onceClicked)
                return;

            OnShapeClickEvent?.Invoke(this);
            onceClicked = true;
        }
    }
}
