/*
 * The start: builds the scene and reads commands from standard input, each followed by one frame:
 * click X Y, click NAME, hover X Y, type TEXT, frames N, screen, quit.
 * Options: --local (no server, loads the default save), --data FOLDER (the data folder, default Assets).
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		bool local = args.Contains("--local");
		int dataIndex = Array.IndexOf(args, "--data");
		string dataPath = dataIndex >= 0 ? Path.GetFullPath(args[dataIndex + 1]) : findAssets();
		Scene.Build(dataPath, !local);
		Host.Frame();
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Run(line.Trim())) break;
		}
		return 0;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run(string command)
	{
		string[] words = command.Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "quit":
				return false;
			case "screen":
				foreach (DrawnItem item in Host.drawn) Console.WriteLine(item.ToString().Replace("\n", "\\n"));
				Console.WriteLine("GL\t" + Host.triangles);
				break;
			case "frames":
				for (int i = 1; i < int.Parse(argument); i++) Host.Frame();
				break;
			case "hover":
				float[] at = point(argument);
				Host.Hover(at[0], at[1]);
				break;
			case "type":
				Host.Type(argument);
				break;
			case "click":
				if (!click(argument)) Console.WriteLine("no control " + argument);
				break;
			case "":
				return true;
			default:
				Console.WriteLine("unknown command " + words[0]);
				return true;
		}
		Host.Frame();
		return !Host.quitRequested;
	}

	static bool click(string argument)
	{
		float[] at = point(argument);
		if (at != null)
		{
			Host.Click(at[0], at[1]);
			return true;
		}
		DrawnItem control = Control(argument);
		if (control == null) return false;
		Host.Click(control.rect.x + control.rect.width / 2, control.rect.y + control.rect.height / 2);
		return true;
	}

	/// <summary>The enabled control drawn last frame whose tooltip or text is the name; the last drawn when several are.</summary>
	public static DrawnItem Control(string name)
	{
		return Host.drawn.LastOrDefault(d => d.enabled && (d.tooltip == name || d.text == name));
	}

	static float[] point(string argument)
	{
		string[] parts = argument.Split(' ');
		float x, y;
		if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return new[] { x, y };
		return null;
	}

	static string findAssets()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string candidate = Path.Combine(dir.FullName, "Assets");
			if (Directory.Exists(candidate)) return candidate;
		}
		return Path.GetFullPath("Assets");
	}
}
