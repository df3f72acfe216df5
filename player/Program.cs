// The start: does the host's part of the engine. It owns the scene list, builds each scene when it
// is loaded (Scenes.cs), fills missing art with named placeholders (Make.cs), runs frames and reads
// typed commands from standard input, one a line, until `quit` or the end of input.
using System;
using System.IO;
using UnityEngine;

public static class Player
{
	/// <summary>Sets up the host with the player's scene list and builders and loads the first scene.</summary>
	public static void Boot(int width, int height, string dataPath, string firstScene = null)
	{
		Directory.CreateDirectory(dataPath);
		Host.Scenes = Scenes.List;
		Host.Builder = Scenes.Build;
		Host.Boot(width, height, dataPath, firstScene);
		Host.Frame();
	}

	/// <summary>Runs one typed command; answers what it prints, or null for `quit`.</summary>
	public static string Run(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		line = line.Trim();
		if (line.Length == 0) return "";
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": Host.Wait(F(w[1])); return "";
			case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Host.Frame(); return "";
			case "tap": Host.Tap(F(w[1]), F(w[2])); return "";
			case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); return "";
			case "type": Host.Type(line.Substring(4).Trim()); Host.Frame(); return "";
			case "screen": return Host.ScreenText();
			case "objects": return Host.ObjectsText();
			case "quit": Host.Quit(); return null;
			default: return "unknown command: " + w[0];
		}
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
}

static class Program
{
	static int Main(string[] args)
	{
		int width = 1024, height = 768;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wild-defense");
		string scene = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--screen") { string[] s = args[i + 1].Split('x'); width = int.Parse(s[0]); height = int.Parse(s[1]); }
			else if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--scene") scene = args[i + 1];
			else { Console.Error.WriteLine("usage: Player [--screen WxH] [--data DIR] [--scene NAME]"); return 2; }
		}
		Host.LogSink = l => Console.Error.WriteLine("log: " + l);
		Player.Boot(width, height, data, scene);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output;
			try { output = Player.Run(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { output = "bad command: " + line; }
			if (output == null) return 0;
			if (output.Length > 0) Console.WriteLine(output.TrimEnd('\n'));
			if (Host.Quitting) return 0;
		}
		Host.Quit();
		return 0;
	}
}
