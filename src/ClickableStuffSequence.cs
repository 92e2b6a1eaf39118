/*
 * A clickable ObjectSequence whose current child is itself an ObjectSequence; a click reports,
 * through OnStuffClickEvent, whether that inner sequence sits at index 0, together with this
 * object. While clicks are allowed, hovering swaps to hoverSprite and tilts the object 10 degrees
 * either way, and leaving restores it. MoveIn and MoveOut tween the object between two fixed
 * heights: arriving in enables clicks, while finishing the move out strips the grayscale,
 * straightens the object and raises StuffSequenceReadyEvent. AddGrayScale disables clicks and
 * greys every sprite beneath the object.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class ClickableStuffSequence : ObjectSequence
{
    [Header("General references")]
    public UnityEngine.Sprite hoverSprite;
    public UnityEngine.Sprite defaultSprite;
    public bool canClick;
    /// <summary>
    /// The current child must carry an ObjectSequence, because OnStuffClick reads its
    /// CurrentChildIndex.
    /// </summary>
    public ObjectSequence CurrentStuffSequence { get { return CurrentChild.GetComponent<ObjectSequence>(); } }

    [Header("Settings")]
    public float duration = 0.5f;
    public Ease easeType = Ease.OutExpo;
    public readonly float Y_Pos1 = -1.68f;
    public readonly float Y_Pos2 = -8f;


    private UnityEngine.SpriteRenderer _renderer;

    public event UnityAction<bool, ClickableStuffSequence> OnStuffClickEvent;
    public event UnityAction StuffSequenceReadyEvent;

    private void Start()
    {
        // The sprite renderer and mouse handler are set up only in play mode.
        if (Application.isPlaying)
        {
            _renderer = GetComponent<SpriteRenderer>();
            gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += OnStuffClick;
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }
    }

    private void OnStuffClick(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        // The bool argument is true when the inner sequence shows its first child.
        if (type == EduUtils.Events.MouseEventType.CLICK)
            if (canClick)
                OnStuffClickEvent?.Invoke(CurrentStuffSequence.CurrentChildIndex == 0, this);

        if (type == EduUtils.Events.MouseEventType.ENTER)
            if (canClick)
            {
                _renderer.sprite = hoverSprite;
                // Stops any running tween on the transform first, so an unfinished enter or exit
                // rotation cannot keep turning against the new one.
                transform.DOKill(false);
                Vector3 rot = new Vector3(0, 0, UnityEngine.Random.value >= 0.5 ? 10 : -10);
                transform.DORotate(rot, 0.25f).SetEase(Ease.OutExpo);
                
            }

        if (type == EduUtils.Events.MouseEventType.EXIT)
        {
            if (canClick)
            {
                _renderer.sprite = defaultSprite;
                transform.DOKill(false);
                transform.DORotate(Vector3.zero, 0.25f).SetEase(Ease.OutExpo);
            }
            
        }
    }

    public void MoveIn(float delay)
    {



        // Clears grayscale left from an earlier AddGrayScale before the object comes back in.
        foreach(SpriteRenderer renderer in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            if(renderer.GetComponent<_2dxFX_GrayScale>()!=null)
                Destroy(renderer.GetComponent<_2dxFX_GrayScale>());
        }

        transform.DOMoveY(Y_Pos1, duration, false)
            .SetEase(easeType)
            .SetDelay(delay)
            .OnComplete(() =>
            {
                canClick = true;
            });



    }


    public void MoveOut(float delay)
    {
 

        transform.DOMoveY(Y_Pos2, duration, false)
            .SetEase(easeType)
            .SetDelay(delay)
            .OnComplete(() =>
            {
                RemoveGrayScale();
            }); 
    }

    public void AddGrayScale()
    {
        canClick = false;

        // GetComponentsInChildren includes this object's own SpriteRenderer, so the parent sprite
        // is greyed too.
        foreach (SpriteRenderer renderer in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            renderer.gameObject.AddComponent<_2dxFX_GrayScale>();
        }
    }

    public void RemoveGrayScale()
    {
        foreach (SpriteRenderer renderer in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            if (renderer.GetComponent<_2dxFX_GrayScale>() != null)
                Destroy(renderer.GetComponent<_2dxFX_GrayScale>());
        }
        
        // Straightens any hover tilt left over when clicks were cut off while the pointer was
        // still over the object.
        transform.rotation = Quaternion.Euler(Vector3.zero);
        StuffSequenceReadyEvent?.Invoke();
    }

}
