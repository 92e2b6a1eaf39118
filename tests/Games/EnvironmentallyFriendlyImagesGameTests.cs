/*
 * Plays EnvironmentallyFriendlyImagesGame with seed 2, picking the picture whose shown child ends
 * in good. The first round also picks a wrong one first. It records the slot of each good pick and
 * expects the game to end in a win with two lives left.
 */
using System.Linq;
using EduUtils.Visual;
using Example;
using UnityEngine;
using Xunit;

public class EnvironmentallyFriendlyImagesGameTests
{
    [Fact]
    public void PickingEachFriendlyPictureWinsAfterOneWrongPick()
    {
        var host = new Host("EnvironmentallyFriendlyImagesGame", 2);
        string goodSlots = "";
        host.Wait(1.2f);
        while (!host.Ended)
        {
            var pictures = Object.FindObjectsOfType<ObjectSequence>().Where(s => s.name.StartsWith("Picture")).ToList();
            var good = pictures.Single(p => p.CurrentChild.name.EndsWith("good"));
            // The slot string is empty only in the first round, so the wrong pick happens once.
            if (goodSlots == "")
                host.Click(pictures.First(p => p != good).name);
            host.Click(good.name);
            // The last character of the picture's name is its slot, so the three rounds spell out
            // the slots used.
            goodSlots += good.name.Last();
            host.Wait(0.1f);
            Assert.NotEqual(1f, good.transform.localScale.x); // punched, in a slot used before too
            host.Wait(4.2f);
        }
        // Slot 4 appears twice, so the same slot can hold the answer in two rounds.
        Assert.Equal("424", goodSlots);
        Assert.Equal(1, host.Game.result);
        Assert.Equal(2, Play.LivesLeft());
    }
}
