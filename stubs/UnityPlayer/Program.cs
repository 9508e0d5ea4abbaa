// Stand-in for the Unity player executable: `dotnet run --project stubs/UnityPlayer [commands-file]`.
using System;
using System.IO;

namespace UnityPlayer
{
	public static class Program
	{
		// Commands come one a line from the file given, else from standard input; the server's data folder is
		// MOTM_SERVER_DATA, else ./MotMData/Server.
		public static int Main(string[] args)
		{
			string serverData = Environment.GetEnvironmentVariable("MOTM_SERVER_DATA");
			if (string.IsNullOrEmpty(serverData))
			{
				serverData = Path.Combine("MotMData", "Server");
			}
			TextReader input = Console.In;
			if (args.Length > 0)
			{
				if (!File.Exists(args[0]))
				{
					Console.Error.WriteLine("No commands file " + args[0]);
					return 1;
				}
				input = File.OpenText(args[0]);
			}
			Game game = new Game();
			try
			{
				Console.Out.Write(game.Start(Path.GetFullPath(serverData)));
				game.Run(input, Console.Out);
			}
			finally
			{
				game.Stop();
				input.Dispose();
			}
			return 0;
		}
	}
}
