/*
 * Builds the A element game: the game object with its lives, clips and spawn settings, three
 * colour splash effects, and a capsule group prefab. The group holds three clickable capsules.
 * Each capsule has a colour sequence fixed to its own index and a letter sequence that starts on
 * B, and the group is handed over as elementSequencePrefab.
 */
using System.Linq;
using EduUtils.Interface;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// A sits at index 5. Index 0, B, is what every letter sequence shows when it is built.
        /// </summary>
        static readonly string[] Letters = { "B", "C", "D", "E", "F", "A", "G" };

        /// <summary>Groups of three letter capsules fall one at a time; click the capsules showing A.</summary>
        public static MainGameScript A_ElementGame()
        {
            var game = Game<A_ElementGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.toAsk = 3;
            game.SPAWN_Y = 6;
            game.X_LIMITS = 3;
            game._time = 6;
            game.repeatTime = 6;
            game.limitCount = 0;

            string[] colours = { "Red", "Blue", "Green" };
            // The splash effects are built in the same order as the Colour sequences, so index 0
            // is the red splash.
            game.splashEffects = colours.Select(c => Effect(c + "Splash")).ToArray();

            var group = Make("CapsuleGroup", sprite: false).With<A_ElementSequence>();
            group.END_Y = -3;
            group.moveDuration = 5;
            group.capsuleElements = Enumerable.Range(0, 3).Select(i =>
            {
                // Capsule i sits at x = (i - 1) * 1.5, which gives -1.5, 0 and 1.5.
                var capsule = Button("Capsule" + (i + 1), group.gameObject, (i - 1) * 1.5f, 0, 1.2f, 1.2f);
                // Capsule i shows colour i: Red, Blue and Green from left to right.
                Sequence("Colour", capsule, 0, 0, colours).setCurrentChildIndex(i);
                Sequence("Letter", capsule, 0, 0, Letters);
                return capsule;
            }).ToArray();
            // The group is marked as a prefab only after all three capsules are attached, so the
            // prefab holds them.
            game.elementSequencePrefab = group.Prefab();
            return game;
        }
    }
}
