using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player as the program does, on a fresh data folder.</summary>
static class Play
{
	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "wd-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Boot(string data = null, string scene = null)
	{
		data = data ?? NewData();
		Player.Boot(1024, 768, data, scene);
		return data;
	}
}
