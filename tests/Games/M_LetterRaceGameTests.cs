/*
 * Plays M_LetterRaceGame with seed 4, clicking each car that shows M. Before the first mistake it
 * clicks whatever car comes first, so one wrong car is clicked before the game should end in a win
 * with two lives left.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class M_LetterRaceGameTests
{
    [Fact]
    public void ClickingTheMCarsWinsAfterOneWrongCar()
    {
        var host = new Host("M_LetterRaceGame", 4);
        // Clicked cars are remembered so that a car still on screen is not clicked again.
        var clicked = new HashSet<RaceCar>();
        bool wrongClicked = false;
        while (!host.Ended)
        {
            host.Wait(0.2f);
            var car = Object.FindObjectsOfType<RaceCar>().FirstOrDefault(c => !clicked.Contains(c) && (c.Letter == "M" || !wrongClicked));
            if (car == null)
                continue;
            wrongClicked |= car.Letter != "M";
            clicked.Add(car);
            // The cars move, so the click goes to the car's current world position, not to its
            // name.
            host.ClickAt(car.transform.position);
        }
        Assert.Equal(1, host.Game.result);
        Assert.Equal(2, Play.LivesLeft());
    }
}
