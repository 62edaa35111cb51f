// Play: starts one game's scene and plays it from typed commands, one a line, until input ends.
// dotnet run --project examples/Play -- GAME [--seed N] [--chapter N]
using System;
using System.Linq;

static class Program
{
    static int Main(string[] args)
    {
        int Option(string name, int otherwise)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : otherwise;
        }
        if (args.Length == 0 || !Host.Games.Contains(args[0]))
        {
            Console.WriteLine("usage: Play GAME [--seed N] [--chapter N]\ngames: " + string.Join(", ", Host.Games));
            return 2;
        }
        int seed = Option("--seed", Environment.TickCount & 0xffff);
        Console.WriteLine($"{args[0]}, seed {seed}. Commands: {Host.Commands}");
        Host.Load(args[0], seed, Option("--chapter", 0));
        for (string line; (line = Console.ReadLine()) != null;) Host.Do(line);
        return 0;
    }
}
