/*
 * Plays AnatomyGame with seed 2 by reading the part's name from the console after each wait. It
 * clicks that part, and in the first round only it first clicks another button, so the game should
 * win both levels with two life icons left.
 */
using System.Linq;
using Example;
using Xunit;

public class AnatomyGameTests
{
    [Fact]
    public void ClickingEachNamedPartWinsBothLevelsAfterOneWrongButton()
    {
        var host = new Host("AnatomyGame", 2);
        var game = (AnatomyGame)host.Game;
        bool wrongClicked = false;
        while (true)
        {
            // The last line printed is the name of the part asked.
            string part = Play.Output(() => host.Wait(1)).Last();
            // Checked after the wait, so the last round's output is read but not answered.
            if (host.Ended)
                break;
            if (!wrongClicked)
                host.Click(game.levels[game.currentLevelIndex].buttons.First(b => b.name != part).name);
            wrongClicked = true;
            host.Click(part);
        }
        Assert.Equal(1, game.result);
        Assert.Equal(2, game.lifeHud.lifeIcons.Count(i => i.activeSelf));
    }
}
