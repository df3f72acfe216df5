// The scene list and one builder per scene: the fewest objects each scene's code needs.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
	public static readonly string[] List = MakeList();

	static string[] MakeList()
	{
		List<string> l = new List<string> { "StartLogo", "MainMenu", "WorldMap", "Shop", "SoldierCamp", "MonsterCamp" };
		for (int i = 1; i <= 58; i++) l.Add("SP_" + i);
		return l.ToArray();
	}

	static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>
	{
		{ "StartLogo", StartLogo },
		{ "MainMenu", MainMenu },
		{ "WorldMap", WorldMap },
		{ "SP_33", SP_33 },
		{ "SP_42", SP_42 },
		{ "Shop", Shop },
		{ "SoldierCamp", SoldierCamp },
		{ "MonsterCamp", MonsterCamp },
	};

	public static bool Build(string name)
	{
		Action b;
		if (!s_Builders.TryGetValue(name, out b) && (b = BattleBuilder(name)) == null) return false;
		b();
		Make.FillArt();
		return true;
	}

	/// <summary>A fade prefab: the fade picture's own animation is art, so this is a blank placeholder.</summary>
	static GameObject Fade(string name) { return Make.Prefab(name); }

	static void StartLogo()
	{
		StartLogo s = Make.Obj("StartLogo", typeof(StartLogo)).GetComponent<StartLogo>();
		s.m_TitleImage = Make.Tex("StartLogo.m_TitleImage", 512, 256);
		s.m_TitleImage2 = Make.Texs("StartLogo.m_TitleImage2", 4, 512, 256);
		s.m_FadeIn = Fade("FadeIn");
		s.m_FadeOut = Fade("FadeOut");
	}
}
