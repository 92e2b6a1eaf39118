/*
 * Builds the letter race: three tracks starting at x -8 and a race car prefab with a red and a
 * blue variant. Each variant is a clickable body that carries a letter sequence and a battery
 * ScalingBar. The bar's Charge child is its fill.
 */
using System.Linq;
using EduUtils.Detail;
using EduUtils.Interface;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Letter cars drive along three tracks; click the cars carrying M (letter index 5).</summary>
        public static MainGameScript M_LetterRaceGame()
        {
            var game = Game<M_LetterRaceGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.goodFX = Effect("GoodStars");
            game.badFX = Effect("BadSmoke");
            game.toAsk = 3;
            game.time = 0.5f;
            game.spawnRate = 1.5f;
            // Each tuple gives a track name and its y, so the tracks sit at 2.5, 0 and -2.5.
            game.tracks = new[] { ("TopTrack", 2.5f), ("MiddleTrack", 0f), ("BottomTrack", -2.5f) }
                .Select(t => Make(t.Item1, null, -8, t.Item2).With<Track>()).ToArray();

            var car = Make("RaceCar", sprite: false).With<RaceCar>();
            car.endX = 9;
            car.speed = 3;
            car.maxSpeed = 12;
            car.growthRate = 8;
            car.fillSpeed = 1;
            car.children = new[] { "RedCar", "BlueCar" }.Select(name =>
            {
                var variant = Button(name, car.gameObject, 0, 0, 2, 1.2f);
                // M sits at index 5, and N, at index 0, is shown first.
                Sequence("Letter", variant, 0, 0, "N", "W", "A", "H", "V", "M", "K");
                // The battery hangs 0.5 below the centre of its variant.
                var battery = Make("Battery", variant, 0, -0.5f).With<ScalingBar>();
                battery.fill = Make("Charge", battery.gameObject).transform;
                return variant;
            }).ToArray();
            // The red variant is shown first.
            car.setCurrentChildIndex(0);
            // The car is marked as a prefab only after both variants exist, so the prefab holds
            // both.
            game.carPrefab = car.Prefab();
            return game;
        }
    }
}
