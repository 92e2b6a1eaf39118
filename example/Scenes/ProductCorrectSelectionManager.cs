using System.Linq;
using EduUtils.Interface;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] ProductKinds = { "Apple", "Carrot", "Cheese" };

        /// <summary>A product falls swaying over three bowls; tap while it is over its own bowl.</summary>
        public static MainGameScript ProductCorrectSelectionManager()
        {
            var game = Game<ProductCorrectSelectionManager>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.SPAWN_Y = 4;
            game.toAsk = 4;

            // Bowls 3 wide apart: each catches x within its 2-wide collider and offset 0.5 either side.
            game.clickableBowls = ProductKinds.Select((kind, i) =>
            {
                var bowl = Button(kind + "Bowl", null, (i - 1) * 4, -3.5f, 2, 1).With<Bowl>();
                bowl.offset = 0.5f;
                bowl.edges = new[] { Make(kind + "BowlLeftEdge", bowl.gameObject, sprite: false).transform,
                                     Make(kind + "BowlRightEdge", bowl.gameObject, sprite: false).transform };
                return bowl;
            }).ToArray();

            var barrier = Make("Barrier", null, 0, -4.75f, sprite: false);
            barrier.tag = "barrier";
            barrier.With<BoxCollider2D>().size = new Vector2(20, 0.5f);

            // The product sways x = 5 sin(1.5 t) as it falls 1 unit a second from SPAWN_Y.
            var product = Make("Product", sprite: false).With<SequenceProductController>();
            product.frequency = 1.5f;
            product.magnitude = 5;
            product.jumpPower = 2;
            product.numJumps = 1;
            product.jumpDuration = 1;
            product.children = ProductKinds.Select(kind =>
            {
                var item = Make(kind, product.gameObject);
                item.With<BoxCollider2D>();
                item.With<SimpleProduct>();
                item.With<_2dxFX_DesintegrationFX>();
                return item;
            }).ToArray();
            product.setCurrentChildIndex(0);
            game.sequenceProductPrefab = product.Prefab();
            return game;
        }
    }
}
