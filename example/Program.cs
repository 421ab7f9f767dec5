// Starts a level: dotnet run --project example -- VEHICLE [BACKGROUND] [STEP ...]
// Each STEP is KEY:FRAMES (Right, Left, Up, Down, Space or None) or Break:PART; one line is printed after each.
using System;
using System.Linq;

int background = args.Length > 1 && int.TryParse(args[1], out int bg) ? bg : 0;
Level level = new Level(int.Parse(args[0]), background);
// The first frame starts the level: the rider is posed and strapped to its car.
level.RunFrames(1);
foreach (string step in args.Skip(1).Where(a => a.Contains(':')))
{
    level.Run(step);
    Console.WriteLine(level.Report());
}
