/*
 * Specializes GenericMouseEvent so that its handlers receive a ClickableColorShape along with the
 * mouse event type.
 */
using EduUtils.Events;
using UnityEngine;

public class ClickableColorShapeEvent : GenericMouseEvent<ClickableColorShape>
{

}
