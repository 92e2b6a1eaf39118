/*
 * Builds the produce sort game: a spawner with a spawn point, a produce prefab and two boxes. The
 * produce is a sequence of two sequences, vegetables at index 0 and fruits at index 1, which
 * matches box 0 and box 1. Each box is a clickable that starts 12 units out to the side and
 * carries two path points.
 */
using EduUtils.Interface;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A vegetable or fruit flies to the centre; click the box of its kind to send it in.</summary>
        public static MainGameScript ProduceSortMain()
        {
            var game = Game<ProduceSortMain>();
            game.lifeHud = Lives();
            game.clickFXClip = Clip("click");
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFXParticleSystem = Effect("Stars");
            game.toAsk = 4;

            // One statement both stores the spawner on the game and keeps it in a local for the
            // lines below.
            var spawner = game.spawner = Make("ProduceSpawner", sprite: false).With<ProduceSpawner>();
            // The spawn point is a child sitting 7 units above the spawner.
            spawner.spawnPoint = Make("SpawnPoint", spawner.gameObject, 0, 7, sprite: false).transform;
            var produce = Make("Produce", sprite: false).With<Produce>();
            produce.children = new[]
            {
                Sequence("Vegetables", produce.gameObject, 0, 0, "Carrot", "Potato", "Onion", "Pepper").gameObject,
                Sequence("Fruits", produce.gameObject, 0, 0, "Apple", "Banana", "Pear", "Cherry").gameObject,
            };
            // New produce starts on the vegetable sequence.
            produce.setCurrentChildIndex(0);
            // Each of the three path steps takes one second, and waitDuration is five.
            produce.toCenterPathDuration = 1;
            produce.toBoxPathDuration = 1;
            produce.toBottomPathDuration = 1;
            produce.waitDuration = 5;
            spawner.producePrefab = produce.Prefab();

            // Box 0 takes vegetables, box 1 fruits; each slides in from off screen to X_POSITION.
            game.boxes = new[] { ProduceBox("VegetableBox", -1), ProduceBox("FruitBox", 1) };
            return game;
        }

        static ProduceBox ProduceBox(string name, int side)
        {
            // Side -1 starts the box at x -12, and side 1 starts it at x 12.
            var box = Button(name, null, side * 12, -2, 3, 2).With<ProduceBox>();
            // The box's target x is -5 on the left and 5 on the right.
            box.X_POSITION = side * 5;
            box.duration = 0.5f;
            // Both path points are children of the box, its top 2 above and its inside at its
            // centre, so they move with it.
            box.atachedPathPoints = new[] { Make(name + "Top", box.gameObject, 0, 2, sprite: false).transform,
                                            Make(name + "Inside", box.gameObject, 0, 0, sprite: false).transform };
            return box;
        }
    }
}
