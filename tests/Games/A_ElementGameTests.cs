/*
 * Plays A_ElementGame with seed 3, checking the field every half second. In each pass it clicks
 * every active capsule whose letter is A, plus the first capsule without an A, and only once, so
 * the game should end in a win with one life lost.
 */
using System.Linq;
using EduUtils.Visual;
using Example;
using UnityEngine;
using Xunit;

public class A_ElementGameTests
{
    [Fact]
    public void ClickingTheAsWinsAfterOneWrongCapsule()
    {
        var host = new Host("A_ElementGame", 3);
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(0.5f);
            // The newest group is the last one found; until one is spawned the loop only waits.
            var group = Object.FindObjectsOfType<A_ElementSequence>().LastOrDefault();
            if (group == null)
                continue;
            foreach (var capsule in group.capsuleElements.Where(c => c.activeSelf))
            {
                // The letter sits in the second ObjectSequence under the capsule.
                bool isA = capsule.GetComponentsInChildren<ObjectSequence>()[1].CurrentChild.name == "A";
                if (isA || !wrongClicked)
                    host.Click("CapsuleGroup(Clone)/" + capsule.name);
                wrongClicked |= !isA;
            }
        }
        Assert.Equal(1, host.Game.result);
        Assert.Equal(2, Play.LivesLeft());
    }
}
