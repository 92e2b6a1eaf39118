using System;
using System.IO;
using System.Linq;
using EduUtils.GameUtil;

/// <summary>What a piece of play printed, and the lives left on the scene's LifeHUD.</summary>
static class Play
{
    public static string[] Output(Action play)
    {
        var previous = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return writer.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    public static int LivesLeft() =>
        UnityEngine.Object.FindObjectsOfType<LifeHUD>()[0].lifeIcons.Count(i => i.activeSelf);
}
