/*
 * Records a shape's starting height on Awake so hover tweens can move between def_Y and y.
 */
using EduUtils.Events;
using UnityEngine;

public class ClickableColorShape : MonoBehaviour
{
    public int complementaryIndex;

    public float y;
    [ReadOnly]
    public float def_Y;

    public void Awake()
    {
        def_Y = transform.position.y;
    }
}
