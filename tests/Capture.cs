using System;
using System.IO;

/// <summary>The lines a piece of play printed.</summary>
static class Capture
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
}
