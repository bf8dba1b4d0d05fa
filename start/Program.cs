// The program's start: `dotnet run --project start [game folder] [build type]`. Runs to the title,
// then reads commands from standard input (see README), and prints the screen at the end.
using System;
using System.IO;

static class Program
{
	static int Main(string[] args)
	{
		string data = Game.FindData(AppContext.BaseDirectory) ?? Game.FindData(Directory.GetCurrentDirectory());
		string game = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "Game");
		var buildType = args.Length > 1 ? Enum.Parse<Master.BaseData.BUILDTYPE>(args[1], true) : Master.BaseData.BUILDTYPE.Windows_StandAlone;
		Game.Launch(data, game, buildType);
		if (!Game.RunUntilTitle()) Console.WriteLine("The title did not come up.");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Game.Command(line, Console.Out)) break;
		foreach (var shown in Game.Screen()) Console.WriteLine(shown);
		return 0;
	}
}
