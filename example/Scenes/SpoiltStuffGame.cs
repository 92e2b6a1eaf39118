/*
 * Builds the spoilt stuff game from SpoiltWords, where each row gives a sprite name and three
 * words. The clips, the stuff prefab's children and the definitions all follow the row order.
 * Three word buttons, three relisten buttons and three hidden lights share the x positions -4, 0
 * and 4.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The objects, each with its right word, its plural and another word; index 5 and 14 show as
        /// mirrored pairs, 6 and 12 swap to their own plural sprites.
        /// </summary>
        static readonly string[][] SpoiltWords =
        {
            new[] { "Cat", "cat", "cats", "mat" }, new[] { "Dog", "dog", "dogs", "frog" },
            new[] { "Ball", "ball", "balls", "wall" }, new[] { "Car", "car", "cars", "star" },
            new[] { "Cup", "cup", "cups", "pup" }, new[] { "Glove", "glove", "gloves", "dove" },
            new[] { "Shoe", "shoe", "shoes", "blue" }, new[] { "Book", "book", "books", "hook" },
            new[] { "Fish", "fish", "fishes", "dish" }, new[] { "Bell", "bell", "bells", "shell" },
            new[] { "Boat", "boat", "boats", "goat" }, new[] { "Key", "key", "keys", "tree" },
            new[] { "Sock", "sock", "socks", "clock" }, new[] { "Bed", "bed", "beds", "bread" },
            new[] { "Ear", "ear", "ears", "pear" },
        };

        /// <summary>An object is shown and three words spoken; click the button of the right word.</summary>
        public static MainGameScript SpoiltStuffGame()
        {
            var game = Game<SpoiltStuffGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            // Skip(1) drops the sprite name, leaving three clips per row in row order. That makes
            // 45 clips, with row r's words at 3r, 3r + 1 and 3r + 2.
            game.clips = SpoiltWords.SelectMany(w => w.Skip(1)).Select(w => Clip(w, 0.6f)).ToArray();
            // The stars last 3.5 seconds, longer than the default half second.
            game.starsFX = Effect("Stars", 3.5f);
            game.shoesPluralSprite = new Sprite { name = "ShoesPlural" };
            game.socksPluralSprite = new Sprite { name = "SocksPlural" };
            // The normal sprites are named Shoe and Sock, like rows 6 and 12's children of the
            // stuff prefab.
            game.shoesNormalSprite = new Sprite { name = "Shoe" };
            game.socksNormalSprite = new Sprite { name = "Sock" };
            // Child i of the stuff prefab is named after row i, Cat through Ear.
            game.stuffPrefab = Sequence("Stuff", null, 0, 1.5f, SpoiltWords.Select(w => w[0]).ToArray()).Prefab();
            // Columns 1, 2 and 3 fill goodStuff, pluralStuff and normalStuff in that order, so
            // normalStuff receives the row's other word.
            game.spoiltStuffDefinition = SpoiltWords.Select(w =>
                new SpoiltWordsDefinitions { goodStuff = w[1], pluralStuff = w[2], normalStuff = w[3] }).ToList();
            // For i = 1 to 3, (i - 2) * 4 gives x -4, 0 and 4.
            game.buttons = Enumerable.Range(1, 3).Select(i => Button("Word" + i, null, (i - 2) * 4, -2.5f, 3, 1)).ToArray();
            game.relistenButtons = Enumerable.Range(1, 3).Select(i => Button("Relisten" + i, null, (i - 2) * 4, -4, 1, 1)).ToArray();
            // The lights sit just above their buttons at y -1.5.
            game.buttonsLights = Enumerable.Range(1, 3).Select(i => Make("Light" + i, null, (i - 2) * 4, -1.5f)).ToArray();
            // All lights start hidden.
            foreach (var light in game.buttonsLights)
                light.SetActive(false);
            game.blinkDelay = 0.4f;
            game.toAsk = 3;
            return game;
        }
    }
}
