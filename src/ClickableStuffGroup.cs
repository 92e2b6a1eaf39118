/*
 * Shows a group of ObjectSequence items that is clicked as a whole, serving as one answer choice.
 * Activate plays the group's DOTween animation forward and shows either an exact count of items or
 * a count from a randomizer, while DoBack plays the animation backwards. Clicks are forwarded
 * through OnClickableStuffClickEvent only while no tween is playing. state is 1 only for the group
 * given an exact count.
 */
using EduUtils.Events;
using System;
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Common;
using UnityEngine.Events;

public class ClickableStuffGroup : MonoBehaviour
{
    [Header("References")]
    public ObjectSequence[] groupElements;
    public GameObject groupBorder;
    public DOTweenAnimation stuffTween;

    [Header("Settings")]
    [ReadOnly] public int state = -1;
    /// <summary>
    /// Ready reads the tween of the DOTweenAnimation component that Start assigns, so it is valid
    /// only after Start has run.
    /// </summary>
    public bool Ready { get { return !stuffTween.tween.IsPlaying(); } }

    public event UnityAction<ClickableStuffGroup> OnClickableStuffClickEvent;

    public void Start()
    {
        stuffTween = this.GetComponent<DOTweenAnimation>();

        if (stuffTween == null)
        {
            throw new Exception("No component of type " + typeof(DOTweenAnimation) + " atached on this gameObject! ");
        }

        if (groupBorder == null)
        {
            groupBorder = transform.GetChild(0).gameObject;
        }

        this.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ClickableStuffGroup_MouseEvent;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    public void DoBack()
    {
        stuffTween.DOPlayBackwards();
    }

    public void Activate(int count, int blockedIndex, int childIndex)
    {
        DoReset();
        stuffTween.DOPlayForward();
        // After DoReset hides all items, the shuffle decides which slots the first count items
        // occupy; count must not exceed groupElements.Length.
        ArrayUtils.randomize(ref groupElements);

        if (count != -1)
        {
            state = 1;
            for (int i = 0; i < count; i++)
            {
                groupElements[i].gameObject.SetActive(true);
                groupElements[i].setCurrentChildIndex(childIndex);
            }
        }
        else
        {
            // blockedIndex goes to addBlock on a draw over 1 to groupElements.Length, and the
            // number of items shown is read back through getLastBlock().
            Randomizer rd = new Randomizer(1, groupElements.Length, false);
            rd.randomRule.addBlock(blockedIndex);
            rd.getRandom(false);

            for (int i = 0; i < rd.randomRule.getLastBlock(); i++)
            {
                groupElements[i].gameObject.SetActive(true);
                groupElements[i].setCurrentChildIndex(childIndex);
            }
        }
    }

    public void DoReset()
    {
        state = -1;
        foreach (ObjectSequence os in groupElements)
        {
            os.gameObject.SetActive(false);
        }
    }

    private void ClickableStuffGroup_MouseEvent(GameObject target, MouseEventType type)
    {
        // While the tween plays, hover events are ignored as well, so the border does not change
        // then.
        if (!this.Ready)
        {
            return;
        }

        if (type == MouseEventType.MOUSE_BUTTON_0)
        {
            if (OnClickableStuffClickEvent != null)
            {
                this.OnClickableStuffClickEvent(this);
            }
        }

        if (type == MouseEventType.ENTER)
        {
            groupBorder.SetActive(true);
        }

        if (type == MouseEventType.EXIT)
        {
            groupBorder.SetActive(false);
        }
    }

}
