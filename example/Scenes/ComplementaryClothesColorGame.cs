using System.Linq;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] ShapeColours = { "red", "orange", "yellow", "green", "blue", "violet" };

        /// <summary>A garment slides in coloured on the left and uncoloured on the right; click the complementary colour.</summary>
        public static MainGameScript ComplementaryClothesColorGame()
        {
            var game = Game<ComplementaryClothesColorGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Effect("Stars");
            game.toAsk = 3;
            game.clothes = new[] { Clothes("Left", -3), Clothes("Right", 3) };
            game.clickableColorShapes = ShapeColours.Select((colour, i) =>
            {
                var shape = Button(char.ToUpper(colour[0]) + colour.Substring(1) + "Shape", null, (i - 2.5f) * 2, -3.5f).With<ClickableColorShape>();
                shape.y = -3;
                return shape;
            }).ToArray();
            return game;
        }

        /// <summary>One side's garments, each a sequence of its uncoloured version and then the colours; it slides in from off screen.</summary>
        static ObjectSequence Clothes(string name, float x)
        {
            var side = Make(name, null, x * 4, 1, sprite: false).With<ObjectSequence>();
            side.children = new[] { "Shirt", "Dress", "Hat" }
                .Select(g => Sequence(g, side.gameObject, 0, 0, new[] { "uncoloured" }.Concat(ShapeColours).ToArray()).gameObject).ToArray();
            side.setCurrentChildIndex(0);
            var slide = side.gameObject.With<DOTweenAnimation>();
            slide.endValueV3 = new Vector3(x, 1);
            slide.id = "CLOTHE";
            slide.autoKill = false;
            return side;
        }
    }
}
