/*
 * An ObjectSequence that travels along Catmull-Rom paths and then waits a limited time to be
 * sorted. Init moves it from where it stands to (0, 2, 0). When a path finishes on a disabled
 * item, it raises OnWaitTimeEnd; otherwise it starts a wait timer and raises DestinationReached,
 * saying whether the path led to a box. If the timer runs out before KillTimer is called, the item
 * disables itself and drops along a path to (0, -7, 0).
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine.Events;

public class Produce: ObjectSequence
{
    public enum Direction
    {
        CENTER,
        BOX,
        BOTTOM
    }

    [Header("Produce path settings")] 
    public float toCenterPathDuration;
    public float toBoxPathDuration;
    public float toBottomPathDuration;
    public Ease moveType = Ease.Linear;

    public float delay;
    public float waitDuration;
    public bool isDisabled;
    public bool isSelected;

    Vector3[] OnWaitEndPath;
    Tween produceWaitTween;
    Direction pathDirection;

    public event UnityAction<bool, Produce> DestinationReached;
    public event UnityAction OnWaitTimeEnd;

    public void Init()
    {
        OnWaitEndPath = new Vector3[] { new Vector3(0, 2, 0), new Vector3(0, -7, 0) };
        Vector3[] pt = new Vector3[] { transform.position, new Vector3(0, 2, 0) };
        DoPath(pt, 0, false);
    }

    public void DoPath(Vector3[] pathPoints, int direction, bool isBoxPath)
    {
        float duration = 0;
        // The int is cast to Direction: 0 is CENTER, 1 is BOX, and any other value, such as the -1
        // from BlockProduce, gets the bottom duration.
        pathDirection = (Direction)direction;
        switch (pathDirection)
        {
            case Direction.CENTER:
                duration = toCenterPathDuration;
                break;
            case Direction.BOX:
                duration = toBoxPathDuration;
                break;
            default:
                duration = toBottomPathDuration;
                break;
        }

        transform.DOPath(pathPoints, duration, PathType.CatmullRom, PathMode.Full3D)
            .SetEase(moveType)
            .SetDelay(delay)
            .OnComplete(() =>
            {
                ProccessTweenDone(isBoxPath);
                return;
            });
    }

    //important!
    public void KillTimer()
    {
        // Stops the wait timer, so an item already sent to a box is not later disabled and
        // dropped.
        produceWaitTween.Kill(false);
    }

    void ProccessTweenDone(bool isBoxPath)
    {

        // A disabled item has just finished the drop path, so it reports the end instead of
        // waiting again.
        if (isDisabled)
        {
            OnWaitTimeEnd?.Invoke();
            return;
        }

        // The tween animates waitDuration itself down to 0, so while it runs the field holds the
        // time left, and it ends at 0 when the timer completes.
        produceWaitTween = DOTween.To(() => { return waitDuration; }, (x) => { waitDuration = x; }, 0, waitDuration)
            .OnComplete(() =>
            {
                BlockProduce();
            });

        DestinationReached?.Invoke(isBoxPath, this);
    }



    void BlockProduce()
    {
        isDisabled = true;
        DoPath(OnWaitEndPath, -1, false);
    }
}
