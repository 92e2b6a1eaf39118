using UnityEngine;

namespace EduUtils.Detail
{
    /// <summary>
    /// A bar whose fill is scaled along x to precentage, from 0 to 100.
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        public Transform fill;
        [SerializeField]
        float value = 100f;

        public float precentage
        {
            get { return value; }
            set
            {
                this.value = value;
                Vector3 scale = fill.localScale;
                fill.localScale = new Vector3(value / 100f, scale.y, scale.z);
            }
        }
    }
}
