using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] BadWords = { "Hammer", "Spoon", "Brick" };
        static readonly string[] GoodWords = { "Rose", "Tulip", "Daisy" };

        /// <summary>
        /// The truck drives a road that forks into an upper and a lower branch and joins an end road;
        /// at each stop two cards speak a word each, and the card showing a flower (its "good" child) is right.
        /// </summary>
        public static MainGameScript TruckGame()
        {
            var game = Game<TruckGame>();
            game.pathDuration = 10;
            var truck = Make("Truck", null, -8, -2);
            truck.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            game.truck = truck.transform;

            var end = TruckPath("EndRoad", (6, -2), (4, -2), (8, -2));
            var upper = TruckPath("UpperRoad", (0.5f, -0.5f), (-1, -0.5f), (2, -0.5f));
            var lower = TruckPath("LowerRoad", (0.5f, -3.5f), (-1, -3.5f), (2, -3.5f));
            upper.connectedPaths = lower.connectedPaths = new[] { end };
            game.startingPath = TruckPath("Road", (-4.5f, -2), (-6, -2), (-3, -2));
            game.startingPath.connectedPaths = new[] { upper, lower };

            var question = Make("Question", null, 0, 2.5f, sprite: false).With<TruckQuestion>();
            question.lifeHud = Lives();
            question.goodSound = Clip("good");
            question.badSound = Clip("bad");
            question.flowerSounds = Clips(BadWords.Concat(GoodWords).ToArray());
            question.cards = new[] { Card("Card1", question.gameObject, -2.5f), Card("Card2", question.gameObject, 2.5f) };
            question.soundButtons = question.cards.Select((c, i) => Button("Speaker" + (i + 1), c.gameObject, 0, -1.6f, 0.8f, 0.8f)).ToArray();
            question.gameObject.SetActive(false);
            game.tQuestion = question;
            return question;
        }

        /// <summary>A path through its points, with a stop on it.</summary>
        static TruckPath TruckPath(string name, (float x, float y) stop, params (float x, float y)[] points)
        {
            var path = Make(name, sprite: false).With<TruckPath>();
            path.points = points.Select((p, i) => Make(name + "Point" + (i + 1), path.gameObject, p.x, p.y, false).transform).ToArray();
            Button("Stop" + name, path.gameObject, stop.x, stop.y, 0.6f, 0.6f);
            return path;
        }

        /// <summary>A card showing its "bad" or its "good" child, each a sequence of words.</summary>
        static ObjectSequence Card(string name, GameObject parent, float x)
        {
            var card = Button(name, parent, x, 0, 2, 2).With<ObjectSequence>();
            card.children = new[] { Sequence("bad", card.gameObject, 0, 0, BadWords).gameObject, Sequence("good", card.gameObject, 0, 0, GoodWords).gameObject };
            card.setCurrentChildIndex(0);
            return card;
        }
    }
}
