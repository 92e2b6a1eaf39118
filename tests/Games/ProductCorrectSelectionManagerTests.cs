/*
 * Plays ProductCorrectSelectionManager with seed 1 and taps the product's own bowl when the
 * product is over it. Once, it taps while the product is not over that bowl. At the end it expects
 * a win, two lives left and no Bowl objects left in the scene.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ProductCorrectSelectionManagerTests
{
    [Fact]
    public void TappingOverTheOwnBowlWinsAfterOneBadlyPlacedTap()
    {
        var host = new Host("ProductCorrectSelectionManager", 1);
        var game = (ProductCorrectSelectionManager)host.Game;
        SequenceProductController tapped = null;
        bool wrongTapped = false;
        while (!host.Ended)
        {
            host.Wait(0.1f);
            var product = Object.FindObjectsOfType<SequenceProductController>().LastOrDefault();
            // Each product gets a single round of clicks; until a new one is spawned the loop only
            // waits.
            if (product == null || product == tapped)
                continue;
            // The product's child index is the index of its bowl.
            var own = game.clickableBowls[product.CurrentChildIndex];
            float x = product.transform.position.x;
            // The product is over the bowl when its x lies inside the bowl's limits, both ends
            // included.
            bool over = x >= own.limits[0] && x <= own.limits[1];
            // While the product is not over its bowl, the test taps at most once in the whole
            // game, then waits for the next product.
            if (over || !wrongTapped)
            {
                host.Click(over ? own.name : game.clickableBowls.First(b => b != own).name);
                if (!over) // another bowl while the product jumps away neither relaunches it nor costs a life
                    host.Click(game.clickableBowls.Last(b => b != own).name);
                tapped = product;
                wrongTapped |= !over;
            }
        }
        Assert.Equal(1, game.result);
        Assert.Equal(2, Play.LivesLeft());
        Assert.Empty(Object.FindObjectsOfType<Bowl>());
    }
}
