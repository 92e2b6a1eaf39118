/*
 * Plays ElectricCarRace with seed 2, clicking the panel that shows the required count, with one
 * wrong panel in the first round. It also checks over seeds 0 to 9 that the answer can land on the
 * third panel.
 */
using System.Linq;
using Example;
using Xunit;

public class ElectricCarRaceTests
{
    [Fact]
    public void PickingTheMissingCountWinsAfterOneWrongPanel()
    {
        var host = new Host("ElectricCarRace", 2);
        var game = (ElectricCarRace)host.Game;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(1.5f);
            // A panel showing n cars has child index n - 1, and exactly one panel must match the
            // count.
            var right = game.carPanels.Single(p => p.CurrentChildIndex == game.requiredCars - 1);
            if (!wrongClicked)
                host.Click(game.carPanels.First(p => p != right).name);
            wrongClicked = true;
            host.Click(right.name);
            host.Wait(5);
        }
        Assert.Equal(1, game.result);
        Assert.Equal(2, Play.LivesLeft());
    }

    [Fact]
    public void TheAnswerCanBeOnTheLastPanel() => Assert.Contains(Enumerable.Range(0, 10), seed =>
    {
        var game = (ElectricCarRace)new Host("ElectricCarRace", seed).Game;
        return game.carPanels[2].CurrentChildIndex == game.requiredCars - 1;
    });
}
