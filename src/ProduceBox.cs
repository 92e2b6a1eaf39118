/*
 * A box that slides along x to X_POSITION and accepts clicks only after the slide ends;
 * ProduceBoxMouseEvent lets mouse handlers receive the clicked ProduceBox.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using DG;
using DG.Tweening;

public class ProduceBox : MonoBehaviour
{
    [Header("Settings")]
    public Transform[] atachedPathPoints;
    public float X_POSITION;
    public float duration;
    public Ease easeType = Ease.Linear;
    public bool interactable=true;

    public void Awake()
    {
        // Overrides the Inspector value, so a box is not clickable before its first Move finishes.
        interactable = false;
    }

    public void Move()
    {
        transform.DOMoveX(X_POSITION,duration,false).SetEase(easeType).OnComplete(()=> {
            interactable = true;
        });
    }



}

public class ProduceBoxMouseEvent : GenericMouseEvent<ProduceBox>
{

}
