using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player as the program does, on a fresh data folder, and the steps the tests
/// share (1024x768; taps in top-left pixels).</summary>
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

	/// <summary>A new account ann (the splash reads the empty folder), its progress set by the game's
	/// own calls and saved, then the scene.</summary>
	public static string User(string scene, Action progress = null)
	{
		string data = Boot();
		GameData.AddNewUser("ann");
		progress?.Invoke();
		GameData.SaveGameData();
		Player.Boot(1024, 768, data, scene);
		return data;
	}

	/// <summary>No script threw on the way.</summary>
	public static void NoException() { Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception in")); }

	/// <summary>Runs frames until done() or `seconds` of frame time have passed.</summary>
	public static bool Until(Func<bool> done, float seconds)
	{
		for (int n = (int)(seconds * 30); n > 0 && !done(); n--) Host.Frame();
		return done();
	}

	public static bool Shows(string text) { return Host.ScreenText().Contains(text); }

	/// <summary>Taps the middle of the first screen line that contains text.</summary>
	public static void TapOn(string text)
	{
		string line = Host.ScreenText().Split('\n').First(l => l.Contains(text));
		int[] r = line.Substring(line.IndexOf('[') + 1, line.IndexOf(']') - line.IndexOf('[') - 1).Split(',').Select(int.Parse).ToArray();
		Host.Tap(r[0] + r[2] / 2, r[1] + r[3] / 2);
	}

	public static void TapAt(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		Host.Tap(s.x, Screen.height - s.y);
	}

	public static void TapButton(GUIButton b)
	{
		Rect r = b.guiTexture.pixelInset;
		Vector3 p = b.transform.position;
		Host.Tap(p.x * Screen.width + r.x + r.width / 2, Screen.height - (p.y * Screen.height + r.y + r.height / 2));
	}

	// The battle scenes.
	public static PlayerController Pc { get { return PlayerController.Inst; } }
	public static ActionBase[] Actors(string tag) { return Object.FindObjectsOfType(typeof(ActionBase)).Cast<ActionBase>().Where(a => a.tag == tag).ToArray(); }
	public static ActionBase[] Enemies() { return Actors("Enemy"); }
	public static int Count(string name) { return Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name); }
	public static GUIButtonItem[] Items() { return Object.FindObjectsOfType(typeof(GUIButtonItem)).Cast<GUIButtonItem>().ToArray(); }
	public static GUIButtonItem Item(GameData.ItemMapID id) { return Items().First(b => b.m_ItemID == id); }

	/// <summary>Taps the toolbar button, then the cell.</summary>
	public static void Place(GameData.ItemMapID id, int x, int z)
	{
		TapButton(Item(id));
		TapAt(new Vector3(x + 0.5f, 0, z + 0.5f));
	}

	/// <summary>Taps the guard, waits for its flash buttons to open, taps the one named (Sale, Upgrade).</summary>
	public static void Flash(ActionBase guard, string button)
	{
		TapAt(guard.transform.position + Vector3.up);
		Host.Wait(0.3f);
		TapButton(GameObject.Find("Button " + button + "(Clone)").GetComponent<GUIButton>());
		Host.Tap(10, 400);	// the release after a flash button's is swallowed (PlayerController m_CanRay)
	}

	/// <summary>The HUD number as its glyphs read, left to right, from screen x0: score 52, wave 303, life 559, meat 754.</summary>
	public static string Hud(int x0)
	{
		const string glyph = "guitexture Number(Clone)[";
		return new string(Host.ScreenText().Split('\n').Where(l => l.StartsWith(glyph) && l.Contains(",7,"))
			.Select(l => (x: int.Parse(l.Substring(glyph.Length + 4).Split(',')[0]), c: l[glyph.Length]))
			.Where(g => g.x >= x0 && g.x < x0 + 150).OrderBy(g => g.x).Select(g => g.c).ToArray());
	}
}
