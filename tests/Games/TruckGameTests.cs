using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class TruckGameTests
{
    [Fact]
    public void AnsweringAtEveryStopDrivesToTheEndAfterOneWrongCard()
    {
        var host = new Host("TruckGame", 2);
        var question = (TruckQuestion)host.Game;
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(0.5f);
            if (!question.gameObject.activeSelf)
                continue;
            host.Wait(2.5f); // both cards grow and speak their words
            var good = question.cards.Single(c => c.CurrentChild.name == "good");
            if (!wrongClicked)
                host.Click(question.cards.Single(c => c != good).name);
            wrongClicked = true;
            host.Click(good.name);
        }
        Assert.Equal(1, question.result);
        Assert.Equal(2, question.lifeHud.lifeIcons.Count(i => i.activeSelf));
        // Each of the three stops on the route asked and was hidden; only the other branch's stop is left.
        Assert.Single(Object.FindObjectsOfType<BoxCollider2D>(), c => c.name.StartsWith("Stop"));
    }
}
