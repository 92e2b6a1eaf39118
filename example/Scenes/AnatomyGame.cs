/*
 * Builds the anatomy game and its two levels. A level gets a button, a hidden part and a
 * one-second voice clip for each body part, all in the order of parts. That order makes index i of
 * buttons, anatomyPart and sounds name the same part, and each level starts inactive.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Two levels of body-part buttons; a voice names a part, click its button.</summary>
        public static MainGameScript AnatomyGame()
        {
            var game = Game<AnatomyGame>();
            game.lifeHud = Lives();
            game.goodSound = Clip("good");
            game.badSound = Clip("bad");
            // The replay button sits top right at (6, 4) and is 1 by 1.
            game.replayButton = Button("Replay", game.gameObject, 6, 4, 1, 1);
            game.levels = new[]
            {
                AnatomyLevel("BodyLevel", game.gameObject, 3, "Head", "Arm", "Leg"),
                AnatomyLevel("OrganLevel", game.gameObject, 2, "Heart", "Lungs", "Stomach"),
            };
            return game;
        }

        /// <summary>An inactive level: a button, a hidden part and a voice clip per body part.</summary>
        static AnatomyLevel AnatomyLevel(string name, GameObject parent, int toAsk, params string[] parts)
        {
            var level = Make(name, parent, sprite: false).With<AnatomyLevel>();
            level.toAsk = toAsk;
            // For three parts, (i - 1) * 3 places the buttons at x -3, 0 and 3, all at y -3.
            level.buttons = parts.Select((p, i) => Button(p, level.gameObject, (i - 1) * 3, -3)).ToArray();
            // Each part sits above its button, at the same x and at y 1.
            level.anatomyPart = parts.Select((p, i) => Make(p + "Part", level.gameObject, (i - 1) * 3, 1)).ToArray();
            foreach (var part in level.anatomyPart)
                part.SetActive(false);
            // Each clip is named after its part, so a clip's name matches its button's name.
            level.sounds = Clips(parts);
            level.gameObject.SetActive(false);
            return level;
        }
    }
}
