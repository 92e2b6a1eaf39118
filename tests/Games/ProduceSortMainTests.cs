/*
 * Plays ProduceSortMain with seed 1, putting each produce into its box after one wrong box. It
 * expects the game to end in a win after four items, with two lives left.
 */
using Example;
using Xunit;

public class ProduceSortMainTests
{
    [Fact]
    public void SortingEachProduceIntoItsBoxWinsAfterOneWrongBox()
    {
        var host = new Host("ProduceSortMain", 1);
        var game = (ProduceSortMain)host.Game;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(0.1f);
            var produce = game.spawner.SpawnedProduce;
            // The loop waits while nothing is spawned, while the item is already chosen, or while
            // the boxes do not yet take clicks.
            if (produce == null || produce.isSelected || !game.boxes[0].interactable)
                continue;
            // Box 0 takes vegetables (child 0), box 1 fruits (child 1).
            int kind = produce.CurrentChildIndex;
            // The first click goes to the other box, 1 - kind; after that every click goes to the
            // matching box.
            host.Click(game.boxes[wrongClicked ? kind : 1 - kind].name);
            wrongClicked = true;
        }
        Assert.Equal(1, game.result);
        Assert.Equal(4, game.asked);
        Assert.Equal(2, Play.LivesLeft());
    }
}
