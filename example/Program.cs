/*
 * Runs the game in a console. The optional argument is the saves folder (persistentDataPath), so a
 * run can continue a saved game; without it the saves go to a new temporary folder. Commands, one a
 * line on standard input:
 *   click PATH        a visible control by its names from the screen down ("#N": the Nth of a name)
 *   drag PATH PATH    press on the first, move onto the second, release
 *   wait SECONDS      let game time pass
 *   quit
 * After each command a few seconds of game time pass and the visible screen is printed.
 */
using System;
using System.IO;

public static class Program
{
	const float CommandTime = 6f;

	public static int Main(string[] args)
	{
		string saves = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), "saves-" + Guid.NewGuid().ToString("N"));
		Host host = new Host(saves);
		Console.WriteLine("saves: " + saves);
		host.Start(CommandTime);
		PrintScreen(host);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string command = line.Split(' ')[0];
			string rest = line.Substring(command.Length).Trim();
			if (command == "quit") break;

			if (command == "click")
			{
				if (!host.Click(rest)) Console.WriteLine("no control to click at " + rest);
				host.Run(CommandTime);
			}
			else if (command == "drag")
			{
				if (!Drag(host, rest)) Console.WriteLine("no controls to drag between in " + rest);
				host.Run(CommandTime);
			}
			else if (command == "wait" && float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
			{
				host.Run(seconds);
			}
			else
			{
				Console.WriteLine("commands: click PATH | drag PATH PATH | wait SECONDS | quit");
				continue;
			}
			PrintScreen(host);
		}
		return 0;
	}

	/// <summary>Names may hold spaces, so the two paths are split where both name a control.</summary>
	static bool Drag(Host host, string paths)
	{
		for (int i = paths.IndexOf(' '); i > 0; i = paths.IndexOf(' ', i + 1))
		{
			string from = paths.Substring(0, i), to = paths.Substring(i + 1);
			if (host.Find(from) != null && host.Find(to) != null) return host.Drag(from, to);
		}
		return false;
	}

	static void PrintScreen(Host host)
	{
		Console.WriteLine("--- screen at " + UnityEngine.Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s ---");
		Console.Write(host.Screen());
	}
}
