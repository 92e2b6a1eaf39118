using System;
using System.Linq;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children: the current one is active, the others inactive.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        public GameObject[] children;
        [SerializeField]
        int currentChildIndex;
        Array savedComponents;

        public int CurrentChildIndex
        {
            get { return currentChildIndex; }
        }

        public GameObject CurrentChild
        {
            get { return children[currentChildIndex]; }
        }

        /// <summary>
        /// The children's components saved by the first GetSavedComponentAt or GetCurrentSavedComponent.
        /// </summary>
        public Array SavedComponents
        {
            get { return savedComponents; }
        }

        /// <summary>
        /// Shows the child at index at once.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            currentChildIndex = index;
            Update();
        }

        public void setRandomCurrentChildIndex()
        {
            setCurrentChildIndex(UnityEngine.Random.Range(0, children.Length));
        }

        public void Update()
        {
            for (int i = 0; i < children.Length; i++)
            {
                children[i].SetActive(i == currentChildIndex);
            }
        }

        public T GetSavedComponentAt<T>(int index)
        {
            if (!(savedComponents is T[]))
            {
                savedComponents = children.Select(child => child.GetComponent<T>()).ToArray();
            }
            return ((T[])savedComponents)[index];
        }

        public T GetCurrentSavedComponent<T>()
        {
            return GetSavedComponentAt<T>(currentChildIndex);
        }
    }
}
