/*
 * Plays TableShapesGame with seed 4. Each round it clicks, by position, every piece that has the
 * spoken colour and shape, and in the first round one other piece first. It expects a win, one
 * pass per game round and two lives left.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class TableShapesGameTests
{
    [Fact]
    public void TappingEveryPieceOfTheSpokenColourAndShapeWinsAfterOneWrongPiece()
    {
        var host = new Host("TableShapesGame", 4);
        var game = (TableShapesGame)host.Game;
        bool wrongClicked = false;
        int rounds = 0;
        while (!host.Ended)
        {
            host.Wait(1.5f);
            var pieces = Object.FindObjectsOfType<ShapeSequence>();
            rounds++;
            if (!wrongClicked)
                host.ClickAt(pieces.First(p => !p.isGoodShape).Shape.transform.position);
            wrongClicked = true;
            foreach (var piece in pieces.Where(p => p.isGoodShape))
                host.ClickAt(piece.Shape.transform.position);
            host.Wait(2);
        }
        Assert.Equal(1, game.result);
        // One loop pass is made per round, so the count must equal the game's number of rounds.
        Assert.Equal(game.rounds, rounds);
        Assert.Equal(2, Play.LivesLeft());
    }
}
