/*
 * Builds the balance game: a camera, a Balance object, and two clickable plates at x -3 and 3.
 * Each plate carries a Rigidbody2D and an ObjectSequence over blank item sprites, with 3 items on
 * the left plate and 4 on the right.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Two plates of a balance; the lighter one, holding fewer items, is the right tap.</summary>
        public static MainGameScript Balance()
        {
            var balance = Game<Balance>();
            balance.plates = new[]
            {
                Plate("LeftPlate", balance.gameObject, -3, 3),
                Plate("RightPlate", balance.gameObject, 3, 4),
            };
            return null;
        }

        /// <summary>A plate: its highlight first, then its arrangement of items.</summary>
        static ObjectSequence Plate(string name, GameObject parent, float x, params int[] itemCounts)
        {
            var plate = Button(name, parent, x, 0, 3, 2);
            plate.With<Rigidbody2D>();
            // The highlight is a child of the plate but is left out of sequence.children, so the
            // sequence never switches it.
            Make(name + "Highlight", plate).SetActive(false);
            var sequence = plate.With<ObjectSequence>();
            sequence.children = itemCounts.Select(count =>
            {
                var arrangement = Make(count + "Items", plate, sprite: false);
                for (int i = 1; i <= count; i++)
                    Make("Item" + i, arrangement, (i - count / 2f) * 0.5f, 0);
                return arrangement;
            }).ToArray();
            return sequence;
        }
    }
}
