/*
 * Moves a group of clickable capsules to END_Y with a tween and forwards left clicks as each
 * capsule's letter ObjectSequence. When the move ends, it logs how many still-visible capsules
 * showed the correct letter and then destroys itself. Activate must be called after instantiation,
 * because it wires the clicks and starts the move.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class A_ElementSequence : MonoBehaviour
{
    [Header("References")]
    public GameObject[] capsuleElements;
    /// <summary>
    /// Filled by Activate; A_ElementGame shuffles it and assigns letters right after.
    /// </summary>
    [ReadOnly] public ObjectSequence[] letterSequenceArray;

    [Header("Settings")]
    public readonly int correctIndex = 5;
    public float END_Y;
    public float moveDuration;
    public Ease moveType = Ease.OutExpo;

    public event UnityAction<ObjectSequence> OnCapsuleClickEvent;

    public void Activate()
    {
        foreach (GameObject go in capsuleElements)
        {
            go.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnCapsuleElementClick;
        }

        letterSequenceArray = new ObjectSequence[capsuleElements.Length];

        for (int i = 0; i < letterSequenceArray.Length; i++)
        {
            // Index [1] skips the first ObjectSequence found under each capsule; CheckElements and
            // the click handler use the same index.
            letterSequenceArray[i] = capsuleElements[i].GetComponentsInChildren<ObjectSequence>()[1];
        }

        this.transform.DOMoveY(END_Y, moveDuration).SetEase(moveType).OnComplete(CheckElements);
    }

    void CheckElements()
    {
        int badCount = 0;

        foreach (GameObject go in capsuleElements)
        {
            ObjectSequence seq = go.GetComponentsInChildren<ObjectSequence>(true)[1];
            // Capsules hidden after a correct click are skipped, so only correct letters that were
            // never clicked are counted.
            if (seq.transform.parent.gameObject.activeSelf)
            {
                if (seq.CurrentChildIndex == correctIndex)
                {
                    badCount++;
                }
            }
        }

        if (badCount > 0)
        {
            Debug.Log(string.Format("You missed {0} items with the letter A",badCount));
        }

        Destroy(this.gameObject, 0.1f);
    }

    private void OnCapsuleElementClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_BUTTON_0)
        {
            OnCapsuleClickEvent?.Invoke(target.GetComponentsInChildren<ObjectSequence>()[1]);
        }
    }
}
