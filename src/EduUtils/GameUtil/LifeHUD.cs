using System.Linq;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The lives left, shown as icons.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        public GameObject[] lifeIcons;

        /// <summary>
        /// Hides one shown icon and returns how many are still shown.
        /// </summary>
        public int decreaseLifes()
        {
            GameObject shown = lifeIcons.LastOrDefault(icon => icon.activeSelf);
            if (shown != null)
            {
                shown.SetActive(false);
            }
            return lifeIcons.Count(icon => icon.activeSelf);
        }
    }
}
