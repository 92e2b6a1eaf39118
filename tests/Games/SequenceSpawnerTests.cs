/*
 * Plays SequenceSpawner with seed 1, picking the good picture each round and a bad one once. It
 * expects a win, two lives left and the camera climbed to a height of 48.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class SequenceSpawnerTests
{
    [Fact]
    public void PickingTheGoodPicturesClimbsToTheWinAfterOneBadPick()
    {
        var host = new Host("SequenceSpawner", 1);
        bool wrongClicked = false;
        while (!host.Ended)
        {
            // The picked one slides for 0.5 s, then the camera climbs for 1 s before clicks open.
            host.Wait(1.6f);
            var pictures = Object.FindObjectsOfType<ElementSequence>();
            if (!wrongClicked)
                host.Click(pictures.First(p => p.CurrentChildIndex == 1).name);
            wrongClicked = true;
            host.Click(pictures.First(p => p.CurrentChildIndex == 0).name);
        }
        Assert.Equal(1, host.Game.result);
        Assert.Equal(2, Play.LivesLeft());
        // The camera's height is compared to three decimal places.
        Assert.Equal(48f, Camera.main.transform.position.y, 3);
    }
}
