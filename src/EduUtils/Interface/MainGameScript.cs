using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// Base of every game's main script: die ends the game with its result.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        public static class Result
        {
            public const int GOOD = 1;
            public const int BAD = 0;
        }

        [ReadOnly]
        public bool gameIsDead;

        /// <summary>
        /// What die was called with: 1 won, 0 lost; -1 while the game runs.
        /// </summary>
        [ReadOnly]
        public int result = -1;

        public void die(int result)
        {
            gameIsDead = true;
            this.result = result;
            Debug.Log("Game ended with result " + result);
        }
    }
}
