/*
 * Plays StuffCountGame with seed 1, clicking the group with exactly one more item than the table.
 * The first round first clicks the other group twice, and the game should still end in a win with
 * two lives left.
 */
using System.Linq;
using Example;
using Xunit;

public class StuffCountGameTests
{
    [Fact]
    public void PickingTheGroupWithOneMoreWinsAfterOneWrongGroup()
    {
        var host = new Host("StuffCountGame", 1);
        var game = (StuffCountGame)host.Game;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(1.7f);
            // Only the active sequences on the table are counted, and only active elements in each
            // group; exactly one group must have one more.
            int onTable = game.stuffOnTableSequences.Count(s => s.gameObject.activeSelf);
            var good = game.groups.Single(g => g.groupElements.Count(e => e.gameObject.activeSelf) == onTable + 1);
            if (!wrongClicked)
            {
                host.Click(game.groups.Single(g => g != good).name); // a life, once
                host.Click(game.groups.Single(g => g != good).name);
                wrongClicked = true;
            }
            host.Click(good.name);
        }
        Assert.Equal(1, game.result);
        Assert.Equal(2, Play.LivesLeft());
    }
}
