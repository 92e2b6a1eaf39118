// Stand-in for Unity's Time, Application, Debug and Random. Time follows the host's game time;
// Debug.Log writes a line to standard output.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.WriteLine("Error: " + exception);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            generator.Next(minInclusive, maxExclusive);

        /// <summary>Both bounds are included.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + value * (maxInclusive - minInclusive);

        /// <summary>From 0 to 1, both included.</summary>
        public static float value => (float)(generator.Next() / (double)(int.MaxValue - 1));
    }
}
