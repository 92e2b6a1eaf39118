/*
 * Plays SpoiltStuffGame with seed 2, clicking the word button of each shown object's good word
 * after one click on its normal word. It expects three objects, a win and two lives left.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using Example;
using Xunit;

public class SpoiltStuffGameTests
{
    [Fact]
    public void PickingTheRightWordOfEachObjectWinsAfterOneWrongWord()
    {
        var host = new Host("SpoiltStuffGame", 2);
        var game = (SpoiltStuffGame)host.Game;
        bool wrongClicked = false;
        int objects = 0;
        while (!host.Ended)
        {
            host.Wait(3.2f);
            // The object shown is the instantiated clone, and its child index selects its entry in
            // the definitions.
            var shown = UnityEngine.Object.FindObjectsOfType<ObjectSequence>().Single(s => s.name == "Stuff(Clone)");
            var words = game.spoiltStuffDefinition[shown.CurrentChildIndex];
            objects++;
            if (!wrongClicked)
                host.Click("Word" + (Array.IndexOf(words.stuff, words.normalStuff) + 1));
            wrongClicked = true;
            host.Click("Word" + (Array.IndexOf(words.stuff, words.goodStuff) + 1));
            host.Wait(3.6f);
        }
        Assert.Equal(1, game.result);
        Assert.Equal(3, objects);
        Assert.Equal(2, Play.LivesLeft());
    }
}
