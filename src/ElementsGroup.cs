/*
 * Holds only a public integer group index, editable in the Inspector.
 */
using EduUtils.GameUtil;
using UnityEngine;

public class ElementsGroup : MonoBehaviour
{
        
    public int groupIndex;

}
