/*
 * Reads the scene and folder options, builds a Player on standard output, loads the scene, then
 * feeds it standard input line by line until input ends or Execute returns false.
 */
using System;
using System.IO;

namespace SequinsPlayer
{
	/// <summary>
	/// The one start: dotnet run --project player -- SCENE [--resources DIR] [--data DIR] [--gallery FILE]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "Main", resources = "resources", data = "data", gallery = null;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--resources" && i + 1 < args.Length) {
					resources = args[++i];
				} else if (args[i] == "--data" && i + 1 < args.Length) {
					data = args[++i];
				} else if (args[i] == "--gallery" && i + 1 < args.Length) {
					gallery = args[++i];
				} else if (!args[i].StartsWith("--")) {
					scene = args[i];
				} else {
					Console.Error.WriteLine("usage: player SCENE [--resources DIR] [--data DIR] [--gallery FILE]");
					return 2;
				}
			}
			// The folders are made absolute against the current directory.
			Player player = new Player(Console.Out, Path.GetFullPath(resources), Path.GetFullPath(data), gallery);
			if (!player.Load(scene)) {
				return 2;
			}
			string line;
			while ((line = Console.ReadLine()) != null && player.Execute(line)) {
			}
			return 0;
		}
	}
}
