/*
 * Plays StuffManager with seed 3, clicking the card of the named kind, and in the first round a
 * different card first. It expects a win after four questions, with two lives left.
 */
using System.Linq;
using Example;
using Xunit;

public class StuffManagerTests
{
    [Fact]
    public void PickingTheCardOfTheNamedKindWinsAfterOneWrongCard()
    {
        var host = new Host("StuffManager", 3);
        var game = (StuffManager)host.Game;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(1);
            // Child index 0 marks the card of the named kind, and exactly one card must have it.
            var good = game.clickableStuffs.Single(c => c.CurrentStuffSequence.CurrentChildIndex == 0);
            if (!wrongClicked)
                host.Click(game.clickableStuffs.First(c => c != good).name);
            wrongClicked = true;
            host.Click(good.name);
            host.Wait(1.5f);
        }
        Assert.Equal(1, game.result);
        Assert.Equal(4, game.asked);
        Assert.Equal(2, Play.LivesLeft());
    }
}
