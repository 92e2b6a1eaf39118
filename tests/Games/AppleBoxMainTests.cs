/*
 * Plays AppleBoxMain with seed 2. Whenever clicks are allowed it reads the crate's number and adds
 * or removes apples until the count matches, then presses Next. One wrong Next is made in the
 * first round where it can be, so the test should end in a win with two lives left.
 */
using System.Linq;
using Example;
using Xunit;

public class AppleBoxMainTests
{
    [Fact]
    public void MatchingEachCrateNumberWinsAfterOneWrongNext()
    {
        var host = new Host("AppleBoxMain", 2);
        var game = (AppleBoxMain)host.Game;
        var box = game.appleBox;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(0.5f);
            if (!game.canClick)
                continue;
            int number = int.Parse(box.countNumberSequence.CurrentChild.name);
            // The wrong answer adds one apple and submits that count, which works only when that
            // count differs from the number; for example, with 0 apples and the number 3, one
            // apple is submitted.
            if (!wrongClicked && box.currentCount + 1 != number)
            {
                host.Click("AddApple");
                host.Click("Next");
                wrongClicked = true;
            }
            while (box.currentCount < number)
                host.Click("AddApple");
            while (box.currentCount > number)
                host.Click(box.apples.First(a => a.activeSelf).name);
            host.Click("Next");
        }
        Assert.Equal(1, game.result);
        Assert.Equal(2, game.lifeHud.lifeIcons.Count(i => i.activeSelf));
    }
}
