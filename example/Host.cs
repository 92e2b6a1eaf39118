// The host's part of the engine: builds one game's scene, runs its frames in game time and takes
// the player's typed mouse commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Drives one scene through the static Engine. The constructor builds the scene, each command
    /// steps one or more frames, and Ended stops both the command loop and any further frames.
    /// </summary>
    public class Host
    {
        /// <summary>The games, by the name of the script that starts them: one builder each in Scenes.</summary>
        public static readonly IReadOnlyDictionary<string, Func<MainGameScript>> Games =
            typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.ReturnType == typeof(MainGameScript) && m.GetParameters().Length == 0)
                .OrderBy(m => m.Name)
                .ToDictionary(m => m.Name, m => (Func<MainGameScript>)m.CreateDelegate(typeof(Func<MainGameScript>)));

        /// <summary>The scene's game script; null for a game without one.</summary>
        public MainGameScript Game { get; }

        /// <summary>
        /// Set by quit or when the game script reports itself dead; once set, Frame does nothing
        /// and Wait stops early.
        /// </summary>
        public bool Ended { get; private set; }

        /// <summary>Resets the world, builds the game's scene and runs its first frame.</summary>
        public Host(string game, int? seed = null)
        {
            Engine.Reset();
            // Without a seed, Unity's random state is left as it is; with one, draws made while
            // building and in later frames repeat from run to run.
            if (seed.HasValue)
                UnityEngine.Random.InitState(seed.Value);
            // An unknown name throws here, so Program checks Games before constructing.
            Game = Games[game]();
            Engine.StartScene();
            // One frame runs before any command is read, so the scene's first update has happened
            // before the player looks.
            Frame();
        }

        public void Execute(string line)
        {
            // Empty entries are dropped, so a blank line yields no words and hits case null, and
            // "click  Apple1" gives two words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Rejoins the rest with single spaces, so a name holding spaces can still be given,
            // but runs of spaces collapse to one.
            string argument = string.Join(" ", words.Skip(1));
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "look":
                    Look();
                    break;
                // Tried before the name form, so "click 1.5 -3" clicks world point (1.5, -3),
                // while "click Apple 2" falls through and looks for an object named "Apple 2".
                case "click" when words.Length == 3 && TryNumber(words[1], out float x) && TryNumber(words[2], out float y):
                    ClickAt(new Vector3(x, y));
                    break;
                case "click" when words.Length > 1:
                    Click(argument);
                    break;
                case "hover" when words.Length > 1:
                    Hover(argument);
                    break;
                // Needs exactly one number; "wait" alone or "wait abc" reaches the default
                // message.
                case "wait" when words.Length == 2 && TryNumber(words[1], out float seconds):
                    Wait(seconds);
                    break;
                case "quit":
                    Ended = true;
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line + " (commands: look, click NAME, click X Y, hover NAME, wait SECONDS, quit)");
                    break;
            }
        }

        public void Click(string name)
        {
            // Find prints its own message and returns null on no match, so nothing is clicked.
            if (Find(name) is Vector3 point)
                ClickAt(point);
        }

        /// <summary>Presses the mouse on a world point in one frame and releases it in the next.</summary>
        public void ClickAt(Vector3 point)
        {
            // Needs a camera tagged MainCamera, which Game<T> creates for every scene. Pressing
            // and releasing in separate frames over the same point lets MouseEventProccessor send
            // MouseDown and then CLICK.
            Vector3 screen = Camera.main.WorldToScreenPoint(point);
            Engine.SetMouse(screen, true);
            Frame();
            Engine.SetMouse(screen, false);
            Frame();
        }

        public void Hover(string name)
        {
            if (Find(name) is Vector3 point)
            {
                // The button stays up; the move yields ENTER or EXIT only while the processor
                // captures move events.
                Engine.SetMouse(Camera.main.WorldToScreenPoint(point), false);
                Frame();
            }
        }

        public void Wait(float seconds)
        {
            // Runs seconds / FrameTime frames, rounded to the nearest whole number, so a wait
            // under half a frame runs none.
            for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Ended; i++)
                Frame();
        }

        /// <summary>The screen's stand-in: every active object with its world position and what it shows.</summary>
        public void Look()
        {
            // Starts only at roots and recurses from there; inactive roots are not returned by
            // FindObjectsOfType.
            foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                Print(root, 0);
        }

        void Print(Transform t, int depth)
        {
            // Two spaces of indent per level, then name, position, and each note after a comma.
            Console.WriteLine($"{new string(' ', depth * 2)}{t.name} {t.position}{string.Concat(Notes(t).Select(n => ", " + n))}");
            var sequence = t.GetComponent<ObjectSequence>();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                // A sequence's shown child is named on the sequence's line; it is listed only if it holds more.
                bool named = sequence != null && child.gameObject == sequence.CurrentChild && child.childCount == 0 && Notes(child).Count == 0;
                // Inactive children are skipped along with their whole subtree.
                if (child.gameObject.activeSelf && !named)
                    Print(child, depth + 1);
            }
        }

        static List<string> Notes(Transform t)
        {
            var notes = new List<string>();
            if (t.GetComponent<ObjectSequence>() is ObjectSequence sequence)
                notes.Add("shows " + sequence.CurrentChild.name);
            if (t.GetComponent<Collider2D>() is Collider2D collider && collider.enabled)
                notes.Add("clickable");
            // Only the x scale is printed.
            if (t.localScale != Vector3.one)
                notes.Add("scale " + Number(t.localScale.x));
            if (t.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.color.a < 1f)
                notes.Add("alpha " + Number(sprite.color.a));
            if (t.GetComponent<_2dxFX_GrayScale>() != null)
                notes.Add("grey");
            if (t.GetComponent<_2dxFX_DesintegrationFX>() is _2dxFX_DesintegrationFX fx && fx.Desintegration > 0f)
                notes.Add("dissolved " + Number(fx.Desintegration));
            if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                notes.Add("mass " + Number(body.mass));
            return notes;
        }

        /// <summary>
        /// At most two decimals with a dot in every locale: 0.5 prints "0.5" and 1 prints "1".
        /// </summary>
        static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// The point to click on an active object named NAME, or by a Parent/Child path: its position.
        /// </summary>
        Vector3? Find(string path)
        {
            string[] names = path.Split('/');
            // Each transform is tested from the last path name upward through its parents, so
            // "Crate/Apple1" matches an Apple1 whose parent is named Crate, at any depth; with
            // several matches, the first found wins.
            var found = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => Matches(t, names, names.Length - 1));
            if (found == null)
            {
                Console.WriteLine("No active object named " + path);
                return null;
            }
            return found.position;
        }

        /// <summary>
        /// True once names[0] has matched; a null parent before that fails the match.
        /// </summary>
        static bool Matches(Transform t, string[] names, int i) =>
            t != null && t.name == names[i] && (i == 0 || Matches(t.parent, names, i - 1));

        /// <summary>
        /// Invariant culture makes "1.5" parse the same whatever the machine's locale.
        /// </summary>
        static bool TryNumber(string text, out float value) =>
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        void Frame()
        {
            if (Ended)
                return;
            Engine.Step();
            // Checked after every step, so the result is printed once, in the frame the game dies,
            // and no later frame runs.
            if (Game != null && Game.gameIsDead)
            {
                // Only result 1 counts as won; any other value is reported as lost.
                Console.WriteLine(Game.result == 1 ? "Result: 1 (won)" : "Result: " + Game.result + " (lost)");
                Ended = true;
            }
        }
    }
}
