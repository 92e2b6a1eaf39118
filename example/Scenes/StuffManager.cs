/*
 * Builds the stuff manager game: a listen button, a voice clip per item kind and four clickable
 * cards starting low at y -8. Each card is a sequence of one group per kind. Every group carries
 * an ElementsGroup index and a two-way sequence, its own pictures at index 0 and one picture of
 * each other kind at index 1.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The item kinds, neighbours paired in groups (fruit, toys), with pictures of each.</summary>
        static readonly string[][] StuffKinds =
        {
            new[] { "Apple", "Red_Apple", "Green_Apple" }, new[] { "Pear", "Yellow_Pear", "Green_Pear" },
            new[] { "Ball", "Red_Ball", "Blue_Ball" }, new[] { "Doll", "Pink_Doll", "Blue_Doll" },
        };

        /// <summary>A voice names an item kind; click the one card of four showing a picture of it.</summary>
        public static MainGameScript StuffManager()
        {
            var game = Game<StuffManager>();
            game.lifeHud = Lives();
            game.confettiFX = Effect("Confetti", 1);
            game.listenButton = Button("Listen", null, 7, 3.5f, 1, 1);
            // The clips follow StuffKinds: Apple, Pear, Ball, Doll, each 0.8 seconds.
            game.stuffClips = StuffKinds.Select(k => Clip(k[0], 0.8f)).ToArray();
            game.goodClickFXClip = Clip("good");
            game.badClickFXClip = Clip("bad");
            game.toAsk = 4;
            game.clickableStuffs = Enumerable.Range(1, 4).Select(n =>
            {
                // For n = 1 to 4, (n - 2.5) * 3.6 places the cards at x -5.4, -1.8, 1.8 and 5.4.
                var card = Button("Card" + n, null, (n - 2.5f) * 3.6f, -8, 3, 4).With<ClickableStuffSequence>();
                card.hoverSprite = new Sprite { name = "CardHover" };
                card.defaultSprite = new Sprite { name = "Card" };
                card.children = StuffKinds.Select((kind, i) =>
                {
                    var group = Make(kind[0], card.gameObject, sprite: false);
                    // Integer division pairs the rows: Apple and Pear get group 0, Ball and Doll
                    // group 1.
                    group.With<ElementsGroup>().groupIndex = i / 2;
                    // The check compares array references, and each row is its own array, so it
                    // drops only this kind. For Apple this leaves Yellow_Pear, Red_Ball and
                    // Pink_Doll.
                    var others = StuffKinds.Where(k => k != kind).Select(k => k[1]).ToArray();
                    var element = group.With<ObjectSequence>();
                    element.children = new[]
                    {
                        Sequence(kind[0] + "s", group, 0, 0, kind.Skip(1).ToArray()).gameObject,
                        Sequence("Not" + kind[0] + "s", group, 0, 0, others).gameObject,
                    };
                    // Each group starts on its own-kind pictures.
                    element.setCurrentChildIndex(0);
                    return group;
                }).ToArray();
                // Each card starts on the Apple group.
                card.setCurrentChildIndex(0);
                return card;
            }).ToArray();
            return game;
        }
    }
}
