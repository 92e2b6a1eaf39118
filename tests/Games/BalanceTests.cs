/*
 * Clicks right, left and right on the Balance scene, then checks what was printed, the right
 * plate's mass and that the highlights have gone three seconds later.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class BalanceTests
{
    [Fact]
    public void TheHeavierPlateIsBadAndTheLighterGetsTheOtherPlateWeighed()
    {
        var host = new Host("Balance");
        var output = Play.Output(() =>
        {
            host.Click("RightPlate");
            host.Click("LeftPlate");
            host.Click("RightPlate");
        });
        // Only the lines ending in an exclamation mark are the verdicts; any other output is
        // ignored.
        Assert.Equal(new[] { "Bad!", "Good!" }, output.Where(l => l.EndsWith("!")));
        // The mass is compared to three decimal places.
        Assert.Equal(1.05f, GameObject.FindObjectsOfType<Rigidbody2D>().Single(b => b.name == "RightPlate").mass, 3);
        host.Wait(3);
        Assert.DoesNotContain(GameObject.FindObjectsOfType<SpriteRenderer>(), r => r.name.EndsWith("Highlight"));
    }
}
