// The console host: `dotnet run --project example -- <GameScript> [seed]`, then commands on standard
// input, one a line: look, click NAME, click X Y, hover NAME, wait SECONDS, quit.
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Host.Games.ContainsKey(args[0]))
            {
                Console.WriteLine("Usage: <GameScript> [seed]. Games: " + string.Join(", ", Host.Games.Keys));
                return 1;
            }
            var host = new Host(args[0], args.Length > 1 ? int.Parse(args[1]) : (int?)null);
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null)
                host.Execute(line);
            return 0;
        }
    }
}
