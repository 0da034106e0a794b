using System;
using System.IO;

/// <summary>
/// The start. Usage: dotnet run --project host [-- --data DIR] [--sponsor-service]
/// Loads the first scene and reads commands, one a line, from standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Directory.GetCurrentDirectory(), "playerdata");
		bool service = false;
		string scene = Scenes.SPLASH_SCENE;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--sponsor-service") service = true;
			else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
		}
		SponsorService sponsor = service ? new SponsorService() : null;
		try
		{
			GameHost host = new GameHost(data);
			Console.WriteLine("[host] player data in " + data);
			Console.WriteLine("[host] " + GameHost.HELP);
			host.Start(scene);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!host.Command(line)) break;
			}
		}
		finally
		{
			if (sponsor != null) sponsor.Dispose();
		}
		return 0;
	}
}
