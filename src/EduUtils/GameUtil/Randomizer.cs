using System;
using System.Collections.Generic;
using System.Linq;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws numbers from min to max, both included, or from an array's indexes, with no number drawn
    /// twice until its rule is reset.
    /// </summary>
    public class Randomizer
    {
        public RandomRule randomRule;

        public Randomizer(Array items, bool enableBlock = false) : this(0, items.Length - 1, enableBlock)
        {
        }

        public Randomizer(int min, int max, bool enableBlock = false)
        {
            randomRule = new RandomRule(min, max, enableBlock);
        }

        /// <summary>
        /// Draws a number neither drawn nor blocked, and blocks it. When none is left the rule is reset
        /// first if resetRequired, otherwise -1 is returned.
        /// </summary>
        public int getRandom(bool resetRequired = true)
        {
            if (!randomRule.hasNumbersLeft())
            {
                if (!resetRequired)
                {
                    return -1;
                }
                randomRule.Reset();
            }

            List<int> left = randomRule.NumbersLeft();
            if (left.Count == 0)
            {
                return -1;
            }

            int number = left[UnityEngine.Random.Range(0, left.Count)];
            randomRule.addBlock(number);
            randomRule.lastDrawn = number;
            return number;
        }
    }

    /// <summary>
    /// The range of a Randomizer and the numbers blocked in it.
    /// </summary>
    public class RandomRule
    {
        readonly int min;
        readonly int max;
        readonly bool enableBlock;
        readonly List<int> blocks = new List<int>();
        internal int? lastDrawn;

        internal RandomRule(int min, int max, bool enableBlock)
        {
            this.min = min;
            this.max = max;
            this.enableBlock = enableBlock;
        }

        public void addBlock(int number)
        {
            blocks.Add(number);
        }

        public bool hasNumbersLeft()
        {
            return NumbersLeft().Count > 0;
        }

        /// <summary>
        /// Clears the blocks; with enableBlock the number drawn last stays blocked, so it can't come
        /// twice in a row.
        /// </summary>
        public void Reset()
        {
            blocks.Clear();
            if (enableBlock && lastDrawn.HasValue)
            {
                blocks.Add(lastDrawn.Value);
            }
        }

        /// <summary>
        /// The newest block, drawn or added; -1 when there is none.
        /// </summary>
        public int getLastBlock()
        {
            return blocks.Count == 0 ? -1 : blocks[blocks.Count - 1];
        }

        internal List<int> NumbersLeft()
        {
            return Enumerable.Range(min, Math.Max(0, max - min + 1)).Where(n => !blocks.Contains(n)).ToList();
        }
    }
}
