/*
 * Builds the picture-pair game around a camera that moves. The camera gets a linear
 * CameraController, and the lives HUD is parented to the camera so that it moves along. The pair
 * prefab holds a left and a right ElementSequence, each a 3 by 3 clickable. Index 0 of each shows
 * a good-picture sequence and index 1 a bad one.
 */
using EduUtils.Interface;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Pairs of pictures climb stepY at a time; pick the one showing a good picture.</summary>
        public static MainGameScript SequenceSpawner()
        {
            // MainCamera is called directly because Game<T> would make a second Main Camera.
            var camera = MainCamera().gameObject.With<CameraController>();
            camera.moveType = DG.Tweening.Ease.Linear;
            camera.duration = 1;
            // The game object is made and named here by hand, since Game<T> is not used.
            var game = Make("SequenceSpawner", sprite: false).With<SequenceSpawner>();
            game.lifeHud = Lives();
            game.lifeHud.transform.parent = camera.transform;
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.xOffset = 2;
            game.toAsk = 4;

            var pair = Make("Pair", sprite: false);
            // The two pictures sit at x -2.5 and 2.5 under the pair.
            foreach (var (side, x) in new[] { ("LeftPicture", -2.5f), ("RightPicture", 2.5f) })
            {
                var element = Make(side, pair, x, 0, sprite: false).With<ElementSequence>();
                element.gameObject.With<BoxCollider2D>().size = new Vector2(3, 3);
                element.children = new[]
                {
                    Sequence("good", element.gameObject, 0, 0, "WashingHands", "BrushingTeeth", "EatingFruit").gameObject,
                    Sequence("bad", element.gameObject, 0, 0, "Littering", "EatingCandy", "BreakingToys").gameObject,
                };
                element.setCurrentChildIndex(0);
            }
            // The pair holds no component of its own, so its transform is passed to Prefab, which
            // needs a Component.
            game.sequencePrefab = pair.transform.Prefab().gameObject;
            return game;
        }
    }
}
