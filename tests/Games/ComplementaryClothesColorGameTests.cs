/*
 * Plays ComplementaryClothesColorGame with seed 1 and paints each garment with its complementary
 * colour. The first round first clicks the garment's own colour twice, so the game should still
 * end in a win with two lives left.
 */
using EduUtils.Visual;
using Example;
using Xunit;

public class ComplementaryClothesColorGameTests
{
    [Fact]
    public void ColouringEachGarmentWithTheComplementWinsAfterOneWrongShape()
    {
        string[] shapes = { "RedShape", "OrangeShape", "YellowShape", "GreenShape", "BlueShape", "VioletShape" };
        var host = new Host("ComplementaryClothesColorGame", 1);
        var game = (ComplementaryClothesColorGame)host.Game;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(1.1f);
            // The index of the first garment's colour runs from 1 to 6, so subtracting one gives
            // an index into shapes.
            int colour = game.clothes[0].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex - 1;
            if (!wrongClicked)
            {
                host.Click(shapes[colour]); // its own colour: wrong, and only once a life
                host.Click(shapes[colour]);
                wrongClicked = true;
            }
            // The complement is three steps round the six colours, for example red (0) to green
            // (3) and yellow (2) to violet (5).
            host.Click(shapes[(colour + 3) % 6]);
            // The second garment must then show that colour, shifted back to sequence indices from
            // 1 to 6.
            Assert.Equal((colour + 3) % 6 + 1, game.clothes[1].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex);
            host.Wait(2.5f);
        }
        Assert.Equal(1, game.result);
        Assert.Equal(2, Play.LivesLeft());
    }
}
