/*
 * Builds the table shapes game: twelve table points in a 4 by 3 grid and a piece prefab. The piece
 * is a sequence of seven colour sequences, each holding one clickable button per form. The voice
 * clips are made from the ShapesSoundComposition's colour phrases followed by its form phrases,
 * and each clip is named after its phrase.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;

namespace Example
{
    public static partial class Scenes
    {
        // The pieces' colours and forms, in the order of ShapesSoundComposition's phrase lists.
        static readonly string[] PieceColours = { "Blue", "Yellow", "Purple", "Orange", "Red", "Pink", "Green" };
        /// <summary>
        /// A form's index here is its index inside every colour sequence.
        /// </summary>
        static readonly string[] PieceForms = { "Triangle", "Square", "Rectangle", "Circle" };

        /// <summary>A voice names a colour and a form; tap every piece on the table that has both.</summary>
        public static MainGameScript TableShapesGame()
        {
            var game = Game<TableShapesGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            var phrases = game.gameObject.With<ShapesSoundComposition>();
            game.soundComposition = phrases;
            // Colour phrases come first and form phrases after, each clip 0.6 seconds.
            game.clips = phrases.shapesColors.Concat(phrases.shapeForms).Select(p => Clip(p, 0.6f)).ToArray();
            game.destroyFX = Effect("Sparkle");
            game.relistenButton = Button("Relisten", null, 7, 3.5f, 1, 1);
            game.minGood = 2;
            game.maxGood = 4;
            game.rounds = 2;
            // With i % 4 the columns fall at x -4.5, -1.5, 1.5 and 4.5, and with i / 4 the rows
            // fall at y 2, 0 and -2.
            game.tablePoints = Enumerable.Range(0, 12)
                .Select(i => Make("TablePoint" + (i + 1), null, (i % 4 - 1.5f) * 3, 2 - i / 4 * 2, sprite: false).transform).ToArray();

            var piece = Make("Piece", sprite: false).With<ShapeSequence>();
            piece.children = PieceColours.Select(colour =>
            {
                var forms = Make(colour, piece.gameObject, sprite: false).With<ObjectSequence>();
                // A piece is picked by colour index, then by form index. Colour 4 with form 3
                // gives RedCircle.
                forms.children = PieceForms.Select(form => Button(colour + form, forms.gameObject, 0, 0, 1.2f, 1.2f)).ToArray();
                forms.setCurrentChildIndex(0);
                return forms.gameObject;
            }).ToArray();
            // A new piece starts as BlueTriangle, colour 0 with form 0.
            piece.setCurrentChildIndex(0);
            game.shapeSequencePrefab = piece.Prefab();
            return game;
        }
    }
}
