/*
 * Runs the world map scene. Start builds the scaled on-screen UI, and each frame is then routed
 * through a state machine whose nested states (main, pause, edit, loading) decide which input is
 * polled. In the main state, MainMenuMain.Execute checks a pending level choice first, then the
 * menu buttons, then the level marks hit by touch raycasts. Choosing a level moves to the edit
 * state, which shows the toolbar, the level description and the confirm buttons. Scene changes
 * happen only in the loading state, which spawns a fade, waits out m_Timer and then loads
 * m_NextLevelName. Fields such as m_CurrentLevel, m_CurrentBut and m_NextLevelName are written by
 * one step and read by a later one, often on the next frame.
 */
using System.Collections;
using UnityEngine;
using Webman;

public class WorldMap : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake. Each new WorldMap overwrites it, so it points at the most
	/// recently awakened map.
	/// </summary>
	public static WorldMap Inst;

	public GUISkin m_skin;

	public LayerMask m_ButtonLayer;
	/// <summary>
	/// Holds the GUIButton instances built from m_ConfirmButtons in Start. The entry at index 1 is
	/// shifted left and is deactivated while GameData.ActivGuardItemCount is zero or less.
	/// </summary>
	public ArrayList m_ConfirmButtonList = new ArrayList();

	public GameObject m_FadeOutImage;
	public GameObject m_FadeImage;

	public Texture m_MapToolBar;
	protected GUITexture m_Mapbar;

	public GameObject m_TextPrefab;
	internal GUIText m_LevelDesc;

	/// <summary>
	/// Index 0 is instantiated for the arcade flag or mark 1001. Index 1 is instantiated for the
	/// tower flag or mark 1002.
	/// </summary>
	public GameObject[] m_MapPackages;

	public Texture[] m_Icons;
	/// <summary>
	/// Indexed by level number minus one, so level 1 uses element 0. It needs an entry for every
	/// mark id up to 1000 that can be picked.
	/// </summary>
	public Texture[] m_Levels;
	protected GUITexture m_LevelShow;

	public GameObject m_PlayerController;

	public GameObject[] m_MenuButtonPrefabs;
	protected GUIButton[] m_MenuButtons;

	public GameObject[] m_ConfirmButtons;

	public GameObject m_AchievmentWindow;
	public GameObject m_PurchaseWindow;
	public GameObject m_PurchaseWindow2;

	/// <summary>
	/// Created in Start and advanced once per Update. Every screen change in this class is a
	/// SetState call on it.
	/// </summary>
	public StateMachine<WorldMap> m_state;
	/// <summary>
	/// Seconds left before MainMenuLoading loads the next scene. It is set to 0.4 on entering that
	/// state.
	/// </summary>
	protected float m_Timer;

	/// <summary>
	/// Mark confirmed by a touch released over it. UpdateLevelMarks clears it on any frame without
	/// a hit, and MainMenuMain.Enter and the back confirm button clear it too.
	/// </summary>
	protected GUILevelMark3D m_CurrentBut;
	protected Vector3 m_CurrentMarkPos;
	protected int m_CurrentSmallbut = -1;

	/// <summary>
	/// Mark that is under a touch but not yet confirmed. It is reset to Normal when a different
	/// mark takes its place.
	/// </summary>
	protected GUILevelMark3D m_HighlightBut;
	protected Texture m_MapTexture;

	protected GameCamera m_Camera;

	/// <summary>
	/// Scene name that MainMenuLoading passes to Core.LoadLevel. It must be assigned before
	/// switching to that state.
	/// </summary>
	protected string m_NextLevelName = string.Empty;
	protected string m_MapInfo = string.Empty;
	/// <summary>
	/// -1 means nothing is selected. Values up to 1000 are level numbers, and 1001 and 1002 request
	/// the two map packages.
	/// </summary>
	internal int m_CurrentLevel = -1;

	// UI
	private float m_butWidth = 100;
	private float m_butHeight = 100;

	/// <summary>
	/// Set in Start to Screen.height/768 capped at 1. It is forced to 0.5 when the screen is under
	/// 512 pixels wide.
	/// </summary>
	protected float m_uiScale = 1;

	protected int m_totalScore;

	/// <summary>
	/// Indexed by level minus one. Indices 32 and 41 are never filled and stay null.
	/// </summary>
	internal string[] m_LevelDescs;

	public GameObject m_SoundPlayerPrefab;
	protected SoundPlayer m_sPlayer;

	/// <summary>
	/// -1 hides the tooltip. Otherwise it is an index into m_tooltips, recomputed each frame by
	/// UpdateMenuButtons.
	/// </summary>
	private int m_tooltipID = -1;
	private Vector3 m_tooltipPos = new Vector3();
	/// <summary>
	/// Ten slots are allocated, but only 0 to 3 are filled, matching TOOLTIPID SHOP through
	/// ACHIVEMENT.
	/// </summary>
	private string[] m_tooltips;

	/// <summary>
	/// Registers the instance, clamps gold, caches the total high score and fills the description
	/// and tooltip texts for Language 0 or 1. For any other Language value, both text arrays stay
	/// entirely null.
	/// </summary>
	private void Awake()
	{
		Inst = this;

		// Keeps the gold label drawn by OnMainMenu at eight digits or fewer.
		if (GameData.Gold > 99999999)
		{
			GameData.Gold = 99999999;
		}

		m_totalScore = GameData.GetTotalHiscores();
		GameData.IsContinue = 0;

		// The highest index written below is 57, so GameData.MAX_LEVELS must be at least 58 or
		// these assignments throw IndexOutOfRangeException.
		m_LevelDescs = new string[GameData.MAX_LEVELS];
		m_tooltips = new string[10];
		if (GameData.Language == 0)
		{
			m_LevelDescs[0] = "第1章 序曲(5波)\n-观察士兵的攻击范围!\n-注意用弓箭手防空!";
			m_LevelDescs[1] = "第2章 一小波怪物(15波)\n-驯兽师可降低敌人的防守力!\n-在驯兽师后方组织打击更有效!";
			m_LevelDescs[2] = "第3章 狼烟四起(15波)\n-宠物狼可以为前期节省大量资源!\n-将士兵放在拐角会获得更多攻击时间!";
			m_LevelDescs[3] = "第4章 战争升级(20波)\n-升级可取得更好的攻击效果!\n-高级驯兽师的辅助效果更明显!";

			m_LevelDescs[4] = "第5章 混战(20波)\n-观察不同敌人的行动路线!\n-危急时刻可用落石!";
			m_LevelDescs[5] = "第6章 阴影渐近(25波)\n-敌人有两条完全不同的进攻路线!\n-3级驯兽师是胜利的保障!";
			m_LevelDescs[6] = "第7章 运气之战(10波)\n-完全凭运气过关!\n-将前期无用的士兵卖掉换肉!";
			m_LevelDescs[7] = "第8章 破坏之王(25波)\n-不要被破坏之王吓倒!\n-注意驯兽师和弓箭手的分布!";

			m_LevelDescs[8] = "第9章 敌人在对岸(20波)\n-普通单位对水中的敌人攻击力会降低!\n-近战单位无法攻击水中的敌人!";
			m_LevelDescs[9] = "第10章 打渔斗士(25波)\n-渔夫对水中的敌人会增加攻击力!\n-陆地是最后的防线!";
			m_LevelDescs[10] = "第11章 落进水里的箱子(25波)\n-可以用箱子将怪物赶出水面!\n-驯兽师是渔夫的最佳拍档!";
			m_LevelDescs[11] = "第12章 少数精锐(30波)\n-鹿大师携精兵出战,量少质高!\n-青蛙是水中作战的好帮手!";

			m_LevelDescs[12] = "第13章 速战速决?(30波)\n-突袭变成拉锯战!\n";
			m_LevelDescs[13] = "第14章 水中激战(30波)\n-本关没有陆地!\n-这里是渔夫的世界!";
			m_LevelDescs[14] = "第15章 让运气随风(15波)\n-好运不是常有!\n-坏运也不一定总来!";
			m_LevelDescs[15] = "第16章 最后的光明(30波)\n-敌人决定发动一次大规模攻击!\n-注意如何有效利用有限的陆地空间!";

			m_LevelDescs[16] = "第17章 午夜舞者(25波)\n-夜晚关掉落肉减半,人容易睡着!\n-舞娘可增加周围伙伴的能力并不会睡着!";
			m_LevelDescs[17] = "第18章 黑暗精灵(30波)\n-蝙蝠是对空作战的好帮手!\n-注意扩张地盘的时机!";
			m_LevelDescs[18] = "第19章 平行线(30波)\n-可攻击下方出口的点很少!\n-留意越来越多的空军!";
			m_LevelDescs[19] = "第20章 机关重重(30波)\n-笼子适合放在战场后方埋伏!\n-用笼子消灭敌人可以获得更多的肉!";

			m_LevelDescs[20] = "第21章 孤立无援(30波)\n-被包围了?\n-敌人的空军越来越强大!";
			m_LevelDescs[21] = "第22章 冰雪女王来袭(30波)\n-再强大的敌人也可以把它毒倒!\n-毒药可以有效克制敌人的密集进攻!";
			m_LevelDescs[22] = "第23章 梦中猜想(20波)\n-运气不好就多睡一会儿!";
			m_LevelDescs[23] = "第24章 黎明前的黑暗(30波)\n-本关有3个敌人出生点!\n-挺过最后的黑夜就进入冬天了!";

			m_LevelDescs[24] = "第25章 冬日黎明(25波)\n-3级大力士的攻击范围非常大!\n-舞娘可以适当加快大力士的攻击速度!";
			m_LevelDescs[25] = "第26章 时间暂停(30波)\n-冰冻可以将全屏怪物冻结!";
			m_LevelDescs[26] = "第27章 雪原对决(30波)\n-现在，已经没有什么可以阻挡我们!";
			m_LevelDescs[27] = "第28章 背水一战(30波)\n-这里是冰河!\n-渔夫又回来了!";

			m_LevelDescs[28] = "第29章 冰与火之歌(30波)\n-在冰与雪之中，接受战火的洗礼吧!";
			m_LevelDescs[29] = "第30章 决战将近(30波)\n-已经可以看到冰雪女王的老巢!\n-对付强悍的敌人需要强悍的武器!";
			m_LevelDescs[30] = "第31章 力量的凯旋(25波)\n-在决战之前尽情的奔放吧!";
			m_LevelDescs[31] = "第32章 螺旋迷宫(40波)\n-这将是最后的考验!\n-但这不是终点!";

			// Indices 33 to 40 describe levels 34 to 41. Index 32 (level 33) gets no text, and
			// EditCurrentLevel sends level 33 straight to loading without the edit view.
			m_LevelDescs[33] = "壹 火龙再现(20波)\n-神龙大侠可以同时攻击多个目标!\n-烟花可以对全屏的敌人造成伤害!";
			m_LevelDescs[34] = "贰 蜿蜒曲折(25波)\n-这里的路很长!\n-时刻不要放松警惕!";
			m_LevelDescs[35] = "参 兵分两路(30波)\n-上方的道路很短!\n-下方的道路很长!";
			m_LevelDescs[36] = "肆 蛇形前进(30波)\n-敌人的成长超过预期!\n-战斗已经成为拉锯战!";
			m_LevelDescs[37] = "伍 三管齐下(30波)\n-牛魔王发威!\n-必须集中优势兵力!";
			m_LevelDescs[38] = "陆 齐头并进(35波)\n-小心下方的敌人!\n-请让士兵们集中注意力!";
			m_LevelDescs[39] = "柒 漫天烟花(30波)\n-烟花大量供应!\n-新夜格外美丽!";
			m_LevelDescs[40] = "捌 龙年大吉(40波)\n-龙虾米已经变得精疲力尽了!\n-快准备过新年吧!";

			m_LevelDescs[42] = "第一层 丛林(25波)\n-过关奖励30个贝壳!";
			// From index 43 on, the cost grows by 15 per level and the reward is three times the
			// cost. For example, index 49 is level 50, costing (50 - 43) * 15 = 105, which is the
			// amount UpdateConfirmButtons deducts.
			m_LevelDescs[43] = "第二层 丛林(30波)\n-作战经费" + 15 + "个贝壳!\n-过关奖励" + 45 + "个贝壳!";
			m_LevelDescs[44] = "第三层 河流(30波)\n-作战经费" + 30 + "个贝壳!\n-过关奖励" + 90 + "个贝壳!";
			m_LevelDescs[45] = "第四层 河流(30波)\n-作战经费" + 45 + "个贝壳!\n-过关奖励" + 135 + "个贝壳!";
			m_LevelDescs[46] = "第五层 黑夜(30波)\n-作战经费" + 60 + "个贝壳!\n-过关奖励" + 180 + "个贝壳!";
			m_LevelDescs[47] = "第六层 丛林(35波)\n-作战经费" + 75 + "个贝壳!\n-过关奖励" + 225 + "个贝壳!";
			m_LevelDescs[48] = "第七层 雪地(35波)\n-作战经费" + 90 + "个贝壳!\n-过关奖励" + 270 + "个贝壳!";
			m_LevelDescs[49] = "第八层 黑夜(35波)\n-作战经费" + 105 + "个贝壳!\n-过关奖励" + 315 + "个贝壳!";
			m_LevelDescs[50] = "第九层 冰河(40波)\n-作战经费" + 120 + "个贝壳!\n-过关奖励" + 360 + "个贝壳!";
			m_LevelDescs[51] = "第十层 冰河(40波)\n-作战经费" + 135 + "个贝壳!\n-过关奖励" + 405 + "个贝壳!";
			m_LevelDescs[52] = "第十一层 河流(40波)\n-作战经费" + 150 + "个贝壳!\n-过关奖励" + 450 + "个贝壳!";
			m_LevelDescs[53] = "第十二层 黑夜(40波)\n-作战经费" + 165 + "个贝壳!\n-过关奖励" + 495 + "个贝壳!";
			m_LevelDescs[54] = "第十三层 雪地(40波)\n-作战经费" + 180 + "个贝壳!\n-过关奖励" + 540 + "个贝壳!";
			m_LevelDescs[55] = "第十四层 龙之谷(40波)\n-作战经费" + 195 + "个贝壳!\n-过关奖励" + 585 + "个贝壳!";
			m_LevelDescs[56] = "第十五层 龙之谷(40波)\n-作战经费" + 210 + "个贝壳!\n-过关奖励" + 630 + "个贝壳!";
			m_LevelDescs[57] = "第十六层 龙之谷(40波)\n-作战经费" + 225 + "个贝壳!\n-过关奖励" + 675 + "个贝壳!";

			m_tooltips[0] = "商店:用贝壳购买武器或道具,你可以在战斗中积累贝壳!";
			m_tooltips[1] = "兵营:查看士兵或道具的详细信息!";
			m_tooltips[2] = "兽栏:查看怪物的详细信息!";
			m_tooltips[3] = "成就:查看自己的成就完成情况!";
		}
		else if(GameData.Language == 1)
		{
			m_LevelDescs[0] = " 1. Prelude (5 waves)\n-Pay attention to defense area.\n-Use Archer against aerial units.";
			m_LevelDescs[1] = " 2. Waves of animals (15 waves)\n-Tamer can weaken the enemies.\n-Build your defense behind her.";
			m_LevelDescs[2] = " 3. Wolfdogs everywhere (15 waves)\n-Pet Wolfdogs are free.\n-Strategically place soldiers.";
			m_LevelDescs[3] = " 4. Escalation of war (20 waves)\n-Upgrade your soldiers.";

			m_LevelDescs[4] = " 5. Tough Battle (20 waves)\n-Pay attention to enemy's routes.\n-Be quick to use the Falling Stone.";
			m_LevelDescs[5] = " 6. Shadow is near (25 waves)\n-There are two routes of attack.\n-Upgrade your Tamers will help.";
			m_LevelDescs[6] = " 7. Try your luck (10 waves)\n-This is all about your luck.\n-Sell useless soldiers early to gain meat.";
			m_LevelDescs[7] = " 8. King of Destruction (25 waves)\n-Don't be afraid of the Armadillo Devil.\n-Create combo with Tamers and Archers.";

			m_LevelDescs[8] = " 9. Enemy across the river (20 waves)\n-Combat soldier can not attack in water.\n-Archer is also weak in water.";
			m_LevelDescs[9] = " 10. The Fisherman fighter (25 waves)\n-The Fisherman is best in waterway.\n-Pay attention to utilize ground field.";
			m_LevelDescs[10] = " 11. Wooden crate (25 waves)\n-Use the wooden crate in water.\n-Tamers will help fishermen.";
			m_LevelDescs[11] = " 12. The Elites (30 waves)\n-The Deer Devil has come out.\n-Pet frogs are helpers in the waterway.";

			m_LevelDescs[12] = " 13. Quick and Decisive (30 waves)\n-Build defense over the waterway.";
			m_LevelDescs[13] = " 14. Battle over water (30 waves)\n-No ground field in this level.\n-Fishermen rule the waterway.";
			m_LevelDescs[14] = " 15. Let your luck play out (15 waves)\n-Good luck is hard to come by.\n-But bad luck is not always.";
			m_LevelDescs[15] = " 16. Dusk (30 waves)\n-Last battle before darkness falls.\n-Use the ground field effectively.";

			m_LevelDescs[16] = " 17. Midnight Dancer (25 waves)\n-Can only get half of the meat at night.\n-Dancer can keep soldiers awake.";
			m_LevelDescs[17] = " 18. Spirits of the Darkness (30 waves)\n-Bats are good helper for aerial defense.\n-Pay attention to when to expand.";
			m_LevelDescs[18] = " 19. The Parellel (30 waves)\n-Select your defense positions carefully.\n-Pay attention to increasing aerial attack.";
			m_LevelDescs[19] = " 20. Traps after traps (30 waves)\n-Use cage to collect more meat.\n-Place the cage close to your home.";

			m_LevelDescs[20] = " 21. Surrounded (30 waves)\n-Your are surrounded on all sides.\n-Watch for strong aerial attack.";
			m_LevelDescs[21] = " 22. Attack of the Ice Devil (30 waves)\n-The poison has strong effect on devils.\n-It's the best against a dense wave.";
			m_LevelDescs[22] = " 23. Guessing in your dream (20 waves)\n-Not so lucky? Go back to sleep.";
			m_LevelDescs[23] = " 24. Darkness before dawn (30 waves)\n-This level has 3 spawn points.\n-Winter will come after tonight.";

			m_LevelDescs[24] = " 25. Winter Dawn (25 waves)\n-Giant has unbelievable defense area.\n-Dancer can speed up his action.";
			m_LevelDescs[25] = " 26. Time Freezer (30 waves)\n-Ice can freeze time.\n-Everything stops.";
			m_LevelDescs[26] = " 27. Ice field battle (30 waves)\n-Now, nothing can hold us back.";
			m_LevelDescs[27] = " 28. Battle over the icy river (30 waves)\n-Bring the Fisherman back.\n-You need him for this battle.";

			m_LevelDescs[28] = " 29. Song of Fire and Ice (30 waves)\n-Tense battle amidst snow and ice.\n-Fight to protect your home.";
			m_LevelDescs[29] = " 30. End is near (30 waves)\n-Almost see the home of the Ice Devil.\n-Upgrade your weapons.";
			m_LevelDescs[30] = " 31. Triumph of the force (25 waves)\n-Recharge yourself before the final battle.";
			m_LevelDescs[31] = " 32. Spiral Maze (40 waves)\n-This is the final battle.\n-But it is not the end.";

			m_LevelDescs[33] = " 1. Fire Dragon Appears(20 waves)\n-Dragon Warrior shows his power!\n-Firework can damage all the enemies!";
			m_LevelDescs[34] = " 2. Long way ahead(25 waves)\n-Path is long, keep your focus!\n-Be strategic in unit placement!";
			m_LevelDescs[35] = " 3. Double-side attack(30 waves)\n-Upper path is short. Be careful!\n-Lower path is long! Be strategic!";
			m_LevelDescs[36] = " 4. Winding Path(30 waves)\n-Enemy is stronger than expected!\n-Battles have intensified!";
			m_LevelDescs[37] = " 5. Triple Attacks(30 waves)\n-Power of the Bull Devil!\n-You need elite soldier formation!";
			m_LevelDescs[38] = " 6. Double Dragons(35 waves)\n-Be weary of the enemy coming from below!";
			m_LevelDescs[39] = " 7. Firework(30 waves)\n-Plenty of Fireworks!\n-The night is beautiful!";
			m_LevelDescs[40] = " 8. Lucky Dragon(40 waves)\n-The \"Lobsters\" are tired.\n-Get ready to celebrate the new year!";

			m_LevelDescs[42] = "Level1 Forest(25 waves)\n-Award of 30 shells for winning!";
			m_LevelDescs[43] = "Level2 Forest(30 waves)\n-Cost 15 shells for this battle.\n-Award of " + 45 + " shells for winning!";
			m_LevelDescs[44] = "Level3 River(30 waves)\n-Cost 30 shells for this battle.\n-Award of " + 90 + " shells for winning!";
			m_LevelDescs[45] = "Level4 River(30 waves)\n-Cost 45 shells for this battle.\n-Award of " + 135 + " shells for winning!";
			m_LevelDescs[46] = "Level5 Darkness(30 waves)\n-Cost 60 shells for this battle.\n-Award of " + 180 + " shells for winning!";
			m_LevelDescs[47] = "Level6 Forest(35 waves)\n-Cost 75 shells for this battle.\n-Award of " + 225 + " shells for winning!";
			m_LevelDescs[48] = "Level7 Snow(35 waves)\n-Cost 90 shells for this battle.\n-Award of " + 270 + " shells for winning!";
			m_LevelDescs[49] = "Level8 Darkness(35 waves)\n-Cost 105 shells for this battle.\n-Award of " + 315 + " shells for winning!";
			m_LevelDescs[50] = "Level9 Icy River(35 waves)\n-Cost 120 shells for this battle.\n-Award of " + 360 + " shells for winning!";
			m_LevelDescs[51] = "Level10 Icy River(35 waves)\n-Cost 135 shells for this battle.\n-Award of " + 405 + " shells for winning!";
			m_LevelDescs[52] = "Level11 River(35 waves)\n-Cost 150 shells for this battle.\n-Award of " + 450 + " shells for winning!";
			m_LevelDescs[53] = "Level12 Darkness(40 waves)\n-Cost 165 shells for this battle.\n-Award of " + 495 + " shells for winning!";
			m_LevelDescs[54] = "Level13 Snow(40 waves)\n-Cost 180 shells for this battle.\n-Award of " + 540 + " shells for winning!";
			m_LevelDescs[55] = "Level14 Dragon Valley(35 waves)\n-Cost 195 shells for this battle.\n-Award of " + 585 + " shells for winning!";
			m_LevelDescs[56] = "Level15 Dragon Valley(35 waves)\n-Cost 210 shells for this battle.\n-Award of " + 630 + " shells for winning!";
			m_LevelDescs[57] = "Level16 Dragon Valley(40 waves)\n-Cost 225 shells for this battle.\n-Award of " + 675 + " shells for winning!";

			m_tooltips[0] = "STORE: Buy powerful weapons by using the shells you have earned from doing battles.";
			m_tooltips[1] = "ARMY BASE: Go to the ARMY BASE to see descriptions of the various soldiers.";
			m_tooltips[2] = "ANIMAL BASE: Visit the ANIMAL BASE to see description of the animals who are attacking you.";
			m_tooltips[3] = "ACHIEVEMENT: Go to the Board to see what you have achieved so far.";

			// Only on the iPhone player does the fourth English tooltip get an extra sentence. The
			// Language 0 tooltip is left unchanged.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				m_tooltips[3] += " Visit Game Center to check your status!";
			}
		}
	}

	/// <summary>
	/// Runs on application quit, not when the scene changes, so the release happens once at process
	/// end.
	/// </summary>
	private void OnApplicationQuit()
	{
		UnityIOSKit.ReleaseGameCenterManager();
	}

public ArrayList m_LevelMarkList = new ArrayList();


	/// <summary>
	/// The order matters here. The toolbar, texts, confirm buttons, PlayerController and menu
	/// buttons are all created before m_state, because MainMenuMain.Enter calls ShowEditMode, which
	/// touches every one of them.
	/// </summary>
	private void Start()
	{
		Instantiate(m_FadeOutImage);

		m_Camera = Camera.main.GetComponent<GameCamera>();

		// A 600-pixel-high screen gives 0.78, while a 1536-pixel screen is capped to 1.
		m_uiScale = Screen.height / 768.0f;
		if (m_uiScale > 1)
		{
			m_uiScale = 1;
		}

		// lower limit of uiScale
		float overscale = Screen.width / 1024.0f;
		if (overscale < 0.5f)
		{
			m_uiScale = 0.5f;
		}

// Confirm Button
		float fScale = 0;
		// The confirm buttons are only floored at 0.5 and never capped, so on a 1536-pixel-high
		// screen they scale to 2.
		fScale = Screen.height / 768.0f;
		if (fScale < 0.5f)
		{
			fScale = 0.5f;
		}

		for (int i = 0; i < m_ConfirmButtons.Length; i++)
		{
			GameObject go = (GameObject)Instantiate(m_ConfirmButtons[i]);
			GUIButton button = go.GetComponent<GUIButton>();
			button.Ini();

			fScale = Screen.height / 768.0f;
			if (fScale < 0.5f)
			{
				fScale = 0.5f;
			}
			button.SetScale(fScale);

			// At scale 1, button 0 sits at (455, 43) and button 1 at (365, 43) in screen pixels.
			// At scale 0.5 these become (227.5, 21.5) and (182.5, 21.5).
			Vector3 screenPos = new Vector3(455 * fScale, 43 * fScale, 1);

			if (i == 1)
			{
				screenPos.x -= (90) * fScale;
			}
			button.SetScreenPosition(screenPos);

			m_ConfirmButtonList.Add(button);
		}

		// The toolbar and level preview use a scale clamped to the range 0.5 to 1, unlike the
		// confirm buttons above.
		fScale = Screen.height / 768.0f;
		if (fScale > 1)
		{
			fScale = 1;
		}

		if (fScale < 0.5f)
		{
			fScale = 0.5f;
		}

// Map ToolBar
		Vector3 pos = Camera.main.ScreenToViewportPoint(new Vector3(80 * fScale, Screen.height - (m_MapToolBar.height + 10) * fScale, 1));

		m_Mapbar = Core.CreateGUITexture(m_MapToolBar, fScale, false).GetComponent<GUITexture>();
		m_Mapbar.transform.position = pos;
		m_Mapbar.enabled = false;

		Vector3 pos2 = pos;
		// The description text starts 27 percent of the bar width to the right. z is raised by 1
		// so the text draws in front of the bar.
		pos2.x += Camera.main.ScreenToViewportPoint(new Vector3(m_Mapbar.texture.width * fScale * 0.27f, 0, 0)).x;
		pos2.z += 1;

		// Screens under 384 pixels high use a 35-pixel margin instead of 42 for the text's
		// vertical offset.
		if (Screen.height < 384)
		{
			pos2.y += (m_Mapbar.guiTexture.pixelInset.height - 35 * fScale) / Screen.height;
		}
		else
		{
			pos2.y += (m_Mapbar.guiTexture.pixelInset.height - 42 * fScale) / Screen.height;
		}

		m_LevelDesc = Core.CreateText2D(m_TextPrefab, pos2, new Color(1, 1, 1), string.Empty);

		// Starts hidden with m_Levels[0], so m_Levels must not be empty. UpdateLevelMarks and
		// EditCurrentLevel swap the texture once a level is chosen.
		m_LevelShow = Core.CreateGUITexture(m_Levels[0], fScale, false).GetComponent<GUITexture>();
		m_LevelShow.enabled = false;

		Vector3 pos3 = pos;
		// Offset by 4 percent of the bar width and 23 percent of its height. A z of +0.2 puts it
		// in front of the bar but behind the description text at +1.
		pos3.x += Camera.main.ScreenToViewportPoint(new Vector3(m_Mapbar.texture.width * fScale * 0.04f, 0, 0)).x;
		pos3.y += Camera.main.ScreenToViewportPoint(new Vector3(0, m_Mapbar.texture.height * fScale * 0.23f, 0)).y;
		pos3.z += 0.2f;
		m_LevelShow.transform.position = pos3;

// Player Controller
		Instantiate(m_PlayerController);
		// PlayerController is spawned before ShowEditMode runs, because that method calls
		// PlayerController.Inst.Show.
		PlayerController.Inst.m_State = PlayerController.StateID.Edit;

// Set Menu Button
		CreateMenuButtons();

		m_state = new StateMachine<WorldMap>(this);
		m_state.SetState(MainMenuMain.Inst);

		// Reuses an existing SoundPlayer singleton and only spawns the prefab when none exists.
		// Several paths later destroy m_sPlayer before loading a level.
		if (SoundPlayer.Instance == null)
		{
			m_sPlayer = ((GameObject)Instantiate(m_SoundPlayerPrefab)).GetComponent<SoundPlayer>();
		}
		else
		{
			m_sPlayer = SoundPlayer.Instance;
		}

		// When the arcade flag is set on arrival, the map opens paused with map package 0
		// instantiated over it.
		if (ArcadeData.ShowMe)
		{
			m_state.SetState(MainMenuPause.Inst);
			Instantiate(m_MapPackages[0]);
		}
	}

	private void Update()
	{
		m_state.UpdateState();
	}

	/// <summary>
	/// Draws the tooltip whenever m_tooltipID is set, and draws the score and gold labels only in
	/// the main and pause states. These labels are hidden during edit and loading.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = m_skin;

		if (m_tooltipID >= 0)
		{
			float background_width = 300;
			float background_height = 80;

			if (m_tooltipPos.x < 0)
			{
				m_tooltipPos.x = 0;
			}
			else if (m_tooltipPos.x + background_width > Screen.width)
			{
				m_tooltipPos.x = Screen.width - background_width;
			}

			// The tooltip is centered horizontally with its top at 90 percent of the height minus
			// 80. On a 1024x768 screen the rectangle is (362, 611.2, 300, 80).
			m_tooltipPos.x = (Screen.width * 0.5f) - (background_width * 0.5f);
			m_tooltipPos.y = (Screen.height * 0.9f) - background_height;

			GUI.Label(new Rect(m_tooltipPos.x, m_tooltipPos.y, background_width, background_height), m_tooltips[m_tooltipID], "tooltip");
		}

		if (m_state.IsState(MainMenuMain.Inst)
		    || m_state.IsState(MainMenuPause.Inst))
		{
			OnMainMenu();
		}
	}

	/// <summary>
	/// The score icon is drawn at 45 percent of the width, 0.8 times its scaled size, with the
	/// total score label just to its right. An icon 64 pixels wide at scale 1 puts the label at
	/// 0.45 * width + 51.2.
	/// </summary>
	private void OnMainMenu()
	{
		GUI.DrawTexture(new Rect(Screen.width * 0.45f, (Screen.height - m_Icons[0].height * m_uiScale), m_Icons[0].width * m_uiScale * 0.8f, m_Icons[0].height * m_uiScale * 0.8f), m_Icons[0]);
		GUI.color = new Color(1, 1, 0.7f);
		GUI.Label(new Rect(Screen.width * 0.45f + m_Icons[0].width * m_uiScale * 0.8f, (Screen.height - m_Icons[0].height * m_uiScale * 0.9f), 150, 50), m_totalScore.ToString(), "NumberText");
		GUI.color = new Color(1, 1, 1);

		GUI.color = new Color(1, 1, 0.7f);
		float fScale = m_uiScale;
		if (fScale < 0.5f)
		{
			fScale = 0.5f;
		}

		float offset = m_Icons[1].width * 0.9f;
		// The gold label's x offset comes from the first skin texture of menu-button prefab 4
		// times 1.2. m_Icons[1] only sets the label's height, so at least five prefabs must be
		// assigned.
		offset = m_MenuButtonPrefabs[4].GetComponent<GUIButton>().m_ButtonSkin[0].width * 1.2f;

		float nOffset = offset * fScale;
		float nHeight = Screen.height - m_Icons[1].height * m_uiScale * 0.9f;
		// On screens under 384 pixels high the gold label moves 10 percent closer to the left and
		// sits higher.
		if (Screen.height < 384)
		{
			nOffset = offset * fScale * 0.9f;
			nHeight = Screen.height - m_Icons[1].height * m_uiScale * 1.08f;
		}

		GUI.Label(new Rect(nOffset, nHeight, 150, 50), GameData.Gold.ToString(), "NumberText");
		GUI.color = new Color(1, 1, 1);
	}

	/// <summary>
	/// Instantiates and scales one button per prefab, then places buttons 0 to 6 by index, so at
	/// least seven prefabs are needed once any exist. An empty prefab array returns early and
	/// leaves m_MenuButtons null.
	/// </summary>
	protected void CreateMenuButtons()
	{
		if (m_MenuButtonPrefabs.Length <= 0)
		{
			return;
		}

		m_MenuButtons = new GUIButton[m_MenuButtonPrefabs.Length];
		float fScale = Screen.height / 768.0f;
		// lower limit of uiScale
		if (fScale < 0.5f)
		{
			fScale = 0.5f;
		}

		for (int i = 0; i < m_MenuButtonPrefabs.Length; i++)
		{
			m_MenuButtons[i] = ((GameObject)Instantiate(m_MenuButtonPrefabs[i])).GetComponent<GUIButton>();
			m_MenuButtons[i].Ini();
			m_MenuButtons[i].SetScale(fScale);
		}

		// Viewport positions: four buttons across the upper area at y 0.84, button 4 at the bottom
		// right, and buttons 5 and 6 stacked at the bottom left.
		m_MenuButtons[0].SetPosition(new Vector3(0.01f, 0.84f, 1));
		m_MenuButtons[1].SetPosition(new Vector3(0.3f, 0.84f, 1));
		m_MenuButtons[2].SetPosition(new Vector3(0.6f, 0.84f, 1));
		m_MenuButtons[3].SetPosition(new Vector3(0.89f, 0.84f, 1));

		m_MenuButtons[4].SetPosition(new Vector3(0.92f, 0.01f, 1));
		m_MenuButtons[5].SetPosition(new Vector3(0.0f, 0.01f, 1));
		m_MenuButtons[6].SetPosition(new Vector3(0.0f, 0.10f, 1));

		// Locked features are greyed out only after GameData is initialized. Before
		// initialization, all four buttons stay active.
		if (!GameData.IsUnlockKey(GameData.KeyID.Shop) && GameData.IsInitialized)
		{
			m_MenuButtons[0].SetActiv(false);
		}

		if (!GameData.IsUnlockKey(GameData.KeyID.SoldierCamp) && GameData.IsInitialized)
		{
			m_MenuButtons[1].SetActiv(false);
		}

		if (!GameData.IsUnlockKey(GameData.KeyID.MonsterCamp) && GameData.IsInitialized)
		{
			m_MenuButtons[2].SetActiv(false);
		}

		if (!GameData.IsUnlockKey(GameData.KeyID.Achievment) && GameData.IsInitialized)
		{
			m_MenuButtons[3].SetActiv(false);
		}
	}

	/// <summary>
	/// Polls every menu button each frame. A button reporting a value of 0 or more, -2 or -3 counts
	/// as touched and can select a tooltip. The last button returning 0 or more decides the result.
	/// Codes 0 to 2 and 4 load a scene, 3, 10 and 11 open a window and pause, and other codes of 0
	/// or more are returned without any action.
	/// </summary>
	protected int UpdateMenuButtons()
	{
		int ret = -1;
		int tooltipID = -1;

		for (int i = 0; i < m_MenuButtons.Length; i++)
		{
			int tmpRet = m_MenuButtons[i].UpdateState();

			if (tmpRet >= 0 || tmpRet == -3 || tmpRet == -2)
			{
				// Converts the button's viewport position to screen pixels and flips y, because
				// OnGUI measures y from the top.
				m_tooltipPos = Camera.main.ViewportToScreenPoint(m_MenuButtons[i].m_transform.position);
				m_tooltipPos.y = Screen.height - m_tooltipPos.y;

				// Only buttons whose m_ID equals SHOP, ARMY, MONSTER or ACHIVEMENT produce a
				// tooltip. Any other touched button leaves the earlier choice unchanged.
				if (m_MenuButtons[i].m_ID == (int)TOOLTIPID.SHOP)
				{
					tooltipID = (int)TOOLTIPID.SHOP;
				}
				else if (m_MenuButtons[i].m_ID == (int)TOOLTIPID.ARMY)
				{
					tooltipID = (int)TOOLTIPID.ARMY;
				}
				else if (m_MenuButtons[i].m_ID == (int)TOOLTIPID.MONSTER)
				{
					tooltipID = (int)TOOLTIPID.MONSTER;
				}
				else if (m_MenuButtons[i].m_ID == (int)TOOLTIPID.ACHIVEMENT)
				{
					tooltipID = (int)TOOLTIPID.ACHIVEMENT;
				}
			}
			
			if (tmpRet >= 0)
			{
				ret = tmpRet;
			}
		}

		if (tooltipID >= 0)
		{
			m_tooltipID = tooltipID;
		}
		else
		{
			m_tooltipID = -1;
		}

		if (ret < 0)
		{
			return ret;
		}

		if (ret == 0)
		{
			m_NextLevelName = "Shop";
			m_state.SetState(MainMenuLoading.Inst);
		}
		else if (ret == 1)
		{
			m_NextLevelName = "SoldierCamp";
			m_state.SetState(MainMenuLoading.Inst);
		}
		else if (ret == 2)
		{
			m_NextLevelName = "MonsterCamp";
			m_state.SetState(MainMenuLoading.Inst);
		}
		else if (ret == 3)
		{
			Instantiate(m_AchievmentWindow);
			m_state.SetState(MainMenuPause.Inst);
		}
		else if (ret == 4)
		{
			m_NextLevelName = "MainMenu";
			m_state.SetState(MainMenuLoading.Inst);

			// Saving and destroying the sound player happen only while m_sPlayer is non-null.
			// Without one, the scene still loads but neither save call runs.
			if (m_sPlayer != null)
			{
				GameData.SaveUserData();
				GameData.SaveGameData();
				Destroy(m_sPlayer.gameObject);
			}
		}
// Call Purchase Window
		else if (ret == 10)
		{
			Instantiate(m_PurchaseWindow);
			m_state.SetState(MainMenuPause.Inst);
		}
		else if (ret == 11)
		{
			Instantiate(m_PurchaseWindow2);
			m_state.SetState(MainMenuPause.Inst);
		}

		return ret;
	}

	/// <summary>
	/// Loops over the prefab count and indexes m_MenuButtons, which CreateMenuButtons sized to
	/// match.
	/// </summary>
	protected void ShowMenuButtons(bool isshow)
	{
		for (int i = 0; i < m_MenuButtonPrefabs.Length; i++)
		{
			m_MenuButtons[i].Show(isshow);
		}
	}

	#region NEW_MAP_FUNC

	/// <summary>
	/// Reads only touch 0. It feeds the drag deltas to the camera, then raycasts only on the frame
	/// that touch ends, since bOnTouch survives only then. Any frame without a hit clears both
	/// marks and sets m_CurrentLevel to -1. A level chosen on release therefore lives for one
	/// frame, until MainMenuMain.Execute's UpdateLevelButtons call consumes it next frame before
	/// this method runs again.
	/// </summary>
	public int UpdateLevelMarks()
	{
		RaycastHit lastHit = new RaycastHit();
		bool bEnd = false;
		bool bDrag = false;
		Vector3 pos;
		pos = new Vector3();
		bool bOnTouch = true;
		float deltaX = 0;
		float deltaY = 0;

		deltaX = 0;
		deltaY = 0;
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				bDrag = true;
				deltaX = Input.GetTouch(0).deltaPosition.x;
				deltaY = Input.GetTouch(0).deltaPosition.y;
			}

			pos.x = Input.GetTouch(0).position.x;
			pos.y = Input.GetTouch(0).position.y;
		}

		if (Input.touches.Length > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				bEnd = true;
			}
			else
			{
				bOnTouch = false;
			}
		}
		else
		{
			bOnTouch = false;
		}

		if (Input.touches.Length > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				// Overwrites the raw deltas set above with a scaled version. A 20-pixel drag
				// becomes 1.0 for GameCamera.Control.
				deltaX = Input.GetTouch(0).deltaPosition.x * 0.05f;
				deltaY = Input.GetTouch(0).deltaPosition.y * 0.05f;
			}
		}
		m_Camera.Control(bDrag, deltaX, deltaY);

		Ray ray = Camera.main.ScreenPointToRay(pos);
		bool bRay = false;
		if (bOnTouch)
		{
			// The ray goes out to 1000 units and only considers colliders on m_ButtonLayer. Every
			// such collider is expected to carry a GUILevelMark3D.
			bRay = Physics.Raycast(ray, out lastHit, 1000, (int)m_ButtonLayer);
		}

		if (bRay)
		{
			GUILevelMark3D tempMark = lastHit.collider.GetComponent<GUILevelMark3D>();

			// A mark with id n is usable when n - 1 <= GetUnlockLevel(). With unlock level 5, ids
			// up to 6 respond, and ids above 1000 always do.
			if (tempMark.m_ID - 1 <= GameData.GetUnlockLevel() || tempMark.m_ID > 1000)
			{
				if (bEnd)
				{
					if (m_CurrentBut)
					{
						m_CurrentBut.SetState(GUILevelMark3D.StateID.Normal);
					}

					m_CurrentBut = lastHit.collider.GetComponent<GUILevelMark3D>();
					m_CurrentBut.SetState(GUILevelMark3D.StateID.Activate);

					m_HighlightBut = null;
				}
				else
				{
					if (m_HighlightBut != null && m_HighlightBut != m_CurrentBut)
					{
						m_HighlightBut.SetState(GUILevelMark3D.StateID.Normal);
					}
					m_HighlightBut = lastHit.collider.GetComponent<GUILevelMark3D>();
					if (m_HighlightBut != m_CurrentBut)
					{
						m_HighlightBut.SetState(GUILevelMark3D.StateID.Highlight);
					}
				}
			}
		}
		else
		{
			if (m_CurrentBut)
			{
				m_CurrentBut.SetState(GUILevelMark3D.StateID.Normal);
			}

			if (m_HighlightBut)
			{
				m_HighlightBut.SetState(GUILevelMark3D.StateID.Normal);
			}

			m_CurrentBut = null;
			m_HighlightBut = null;
			m_CurrentLevel = -1;
		}

		if (m_CurrentBut)
		{
			// Ids up to 1000 copy the mark's info, small map and meat, and set the preview to
			// m_Levels[id - 1]. Ids 1001 and 1002 only record the id, and higher ids return -1.
			if (m_CurrentBut.m_ID <= 1000)
			{
				m_CurrentLevel = m_CurrentBut.m_ID;
				m_CurrentMarkPos = m_CurrentBut.transform.position;
				m_MapInfo = m_CurrentBut.m_info;
				m_MapTexture = m_CurrentBut.m_SmallMap;
				PlayerController.Inst.SetMeat(m_CurrentBut.m_Meat);
				m_LevelShow.texture = m_Levels[m_CurrentLevel - 1];
			}
			else if(m_CurrentBut.m_ID == 1001)
			{
				m_CurrentLevel = m_CurrentBut.m_ID;
			}
			else if(m_CurrentBut.m_ID == 1002)
			{
				m_CurrentLevel = m_CurrentBut.m_ID;
			}
			else
			{
				return -1;
			}
			
			return m_CurrentBut.m_ID;
		}

		return -1;
	}

	/// <summary>
	/// Selects a level by id from outside the map. Levels 33 and 42 skip the edit view and load
	/// "SP_33" or "SP_42" at once. Any other id of 0 or more updates the preview and enters
	/// MainMenuEdit, while a negative id only stores the value.
	/// </summary>
	public void EditCurrentLevel(int levelid)
	{
		m_CurrentLevel = levelid;

		if (m_CurrentLevel == 33
		    || m_CurrentLevel == 42)
		{
			m_NextLevelName = "SP_" + m_CurrentLevel.ToString();
			GameManager.LevelNum = m_CurrentLevel;
			if (SoundPlayer.Instance != null)
			{
				Destroy(m_sPlayer.gameObject);
			}
			m_state.SetState(MainMenuLoading.Inst);

			return;
		}

		if (m_CurrentLevel >= 0)
		{
			m_LevelShow.texture = Inst.m_Levels[m_CurrentLevel - 1];
		}

		if (levelid >= 0)
		{
			m_state.SetState(MainMenuEdit.Inst);
		}
	}

	/// <summary>
	/// Consumes m_CurrentLevel set by UpdateLevelMarks. Returning 1 makes MainMenuMain.Execute skip
	/// the menu and mark polling for that frame. Level 1 plays the intro story and returns -1, so
	/// the same Execute goes on to UpdateLevelMarks, which resets m_CurrentLevel unless another
	/// mark is released.
	/// </summary>
	public int UpdateLevelButtons()
	{
		if (m_CurrentLevel <= 0)
		{
			ShowLevelButtons(false);
			return -1;
		}

		else if (m_CurrentLevel == 1001)
		{
			m_CurrentLevel = -1;
			m_state.SetState(MainMenuPause.Inst);
			Instantiate(m_MapPackages[0]);
			return 1;
		}
		else if (m_CurrentLevel == 1002)
		{
			m_CurrentLevel = -1;
			m_state.SetState(MainMenuPause.Inst);
			Instantiate(m_MapPackages[1]);
			return 1;
		}
		else if (m_CurrentLevel == 1)
		{
			Intro.Inst2.Story1();
			return -1;
		}
		else
		{
			m_state.SetState(MainMenuEdit.Inst);
			return 1;
		}
		
	}

	public void ShowLevelButtons(bool isshow)
	{
	}

	/// <summary>
	/// Polls the confirm buttons in list order and stops at the first that returns 0 or more.
	/// Button 1 is toggled by the guard item count on every call. Result 0 returns to the main
	/// state and result 1 starts the level. Starting the level also requires ActivGuardItemCount
	/// &gt; 0 again.
	/// </summary>
	public void UpdateConfirmButtons()
	{
		int ret = -1;

		for (int i = 0; i < m_ConfirmButtonList.Count; i++)
		{
			GUIButton button = (GUIButton)m_ConfirmButtonList[i];

			int tmpRet = button.UpdateState();

			if (i == 1 && GameData.ActivGuardItemCount <= 0)
			{
				button.SetActiv(false);
			}
			else
			{
				button.SetActiv(true);
			}

			if (tmpRet >= 0)
			{
				ret = tmpRet;
				break;
			}
		}

		if (ret == 0)
		{
			m_state.SetState(MainMenuMain.Inst);

			// Levels 33 to 42 set the arcade flag and levels 43 to MAX_LEVELS set the tower flag.
			// MainMenuMain.Enter then reopens the matching map package.
			if (m_CurrentLevel > 32
				&& m_CurrentLevel <= 42)
			{
				ArcadeData.ShowMe = true;
			}
			else if (m_CurrentLevel > 42
				&& m_CurrentLevel <= GameData.MAX_LEVELS)
			{
				TowerData.ShowMe = true;
			}

			m_CurrentLevel = -1;
			m_CurrentBut = null;
		}
		else if (ret == 1 && GameData.ActivGuardItemCount > 0)
		{
			m_NextLevelName = "SP_" + m_CurrentLevel.ToString();
			GameManager.LevelNum = m_CurrentLevel;
			if (SoundPlayer.Instance != null)
			{
				Destroy(m_sPlayer.gameObject);
			}
			// The entry cost is (level - 43) * 15. Level 50 costs 105 gold, and a balance of 80
			// would drop to -25 and be clamped to 0 before saving.
			if (m_CurrentLevel > 43)
			{
				GameData.Gold -= (m_CurrentLevel - 43) * 15;
				if (GameData.Gold < 0)
				{
					GameData.Gold = 0;
				}
				GameData.SaveGameData();
			}
			m_state.SetState(MainMenuLoading.Inst);
		}
	}

	#endregion NEW_MAP_FUNC

	#region EDIT_MODE_PROCESS_FUNC

	/// <summary>
	/// Switches between the edit view and the menu view, with the menu buttons shown exactly when
	/// the edit view is hidden. With m_CurrentLevel of 0 or less, the description keeps its
	/// previous text.
	/// </summary>
	private void ShowEditMode(bool isshow)
	{
		PlayerController.Inst.Show(isshow);

		if (isshow)
		{
			m_Mapbar.enabled = true;

			if (m_CurrentLevel > 0)
			{
				m_LevelDesc.text = m_LevelDescs[m_CurrentLevel - 1];
			}
			m_LevelDesc.enabled = true;
			m_LevelShow.enabled = true;
		}
		else
		{
			m_Mapbar.enabled = false;
			m_LevelDesc.enabled = false;
			m_LevelShow.enabled = false;
		}

		foreach (GUIButton button in m_ConfirmButtonList)
		{
			button.Show(isshow);
		}

		ShowMenuButtons(!isshow);
	}

	private void UpdateEditMode()
	{
		UpdateConfirmButtons();
	}

	#endregion EDIT_MODE_PROCESS_FUNC
	#region MAIN_MENU_PROCESS
	/// <summary>
	/// SHOP to ACHIVEMENT equal both the menu button ids checked in UpdateMenuButtons and the
	/// filled m_tooltips slots 0 to 3. SHELL, SCORE and HOME are matched nowhere here.
	/// </summary>
	private enum TOOLTIPID
	{
		SHOP = 0,
		ARMY,
		MONSTER,
		ACHIVEMENT,
		SHELL,
		SCORE,
		HOME
	}

	/// <summary>
	/// Default map state. Enter hides the edit view and forgets the current mark. If the arcade or
	/// tower flag is set, it immediately switches to pause with the matching package, checking
	/// arcade first. Execute's order means a pending level choice beats the menu buttons, which
	/// beat new mark touches.
	/// </summary>
	public class MainMenuMain : State<WorldMap>
	{
		public static MainMenuMain Inst = new MainMenuMain();

		public override bool Enter(WorldMap t)
		{
			t.ShowEditMode(false);
			t.m_CurrentBut = null;
			if (ArcadeData.ShowMe)
			{
				t.m_state.SetState(MainMenuPause.Inst);
				Instantiate(t.m_MapPackages[0]);

				return true;
			}

			if (TowerData.ShowMe)
			{
				t.m_state.SetState(MainMenuPause.Inst);
				Instantiate(t.m_MapPackages[1]);

				return true;
			}
			return false;
		}

		public override bool Execute(WorldMap t)
		{
			int ret = t.UpdateLevelButtons();
			if (ret >= 0)
			{
				return true;
			}

			ret = t.UpdateMenuButtons();
			if (ret >= 0)
			{
				return true;
			}

			t.UpdateLevelMarks();

			return true;
		}

		public override bool Exit(WorldMap t)
		{
			return true;
		}
	}

	/// <summary>
	/// Polls no input, so the map stays idle while an overlay is up. No code in WorldMap switches
	/// out of this state.
	/// </summary>
	public class MainMenuPause : State<WorldMap>
	{
		public static MainMenuPause Inst = new MainMenuPause();

		public override bool Enter(WorldMap t)
		{
			return false;
		}

		public override bool Execute(WorldMap t)
		{
			return true;
		}

		public override bool Exit(WorldMap t)
		{
			return true;
		}
	}

	/// <summary>
	/// Enter shows the toolbar, description, preview and confirm buttons and hides the menu
	/// buttons. Execute then polls only the confirm buttons until one picks a way out.
	/// </summary>
	public class MainMenuEdit : State<WorldMap>
	{
		public static MainMenuEdit Inst = new MainMenuEdit();

		public override bool Enter(WorldMap t)
		{
			t.ShowEditMode(true);
			t.ShowLevelButtons(false);
			return false;
		}

		public override bool Execute(WorldMap t)
		{
			t.UpdateEditMode();

			return true;
		}

		public override bool Exit(WorldMap t)
		{
			return true;
		}
	}

	/// <summary>
	/// Enter spawns the fade, starts a 0.4-second timer and clears only the arcade flag, leaving
	/// TowerData.ShowMe unchanged.
	/// </summary>
	public class MainMenuLoading : State<WorldMap>
	{
		public static MainMenuLoading Inst = new MainMenuLoading();

		public override bool Enter(WorldMap t)
		{
			Instantiate(t.m_FadeImage);
			t.m_Timer = 0.4f;

			ArcadeData.ShowMe = false;
			CameraPoint.Instance.OnLeaveBigMap();
			CameraPoint1.Instance.OnLeaveBigMap();
			return false;
		}

		/// <summary>
		/// At 60 fps the timer goes below zero after about 24 to 25 frames. After that it stops
		/// changing, so Core.LoadLevel is called on every later frame until the scene is replaced.
		/// </summary>
		public override bool Execute(WorldMap t)
		{
			if (t.m_Timer > 0)
			{
				t.m_Timer -= Time.deltaTime;
			}

			if (t.m_Timer < 0)
			{
				Core.LoadLevel(t.m_NextLevelName);
			}

			return true;
		}

		public override bool Exit(WorldMap t)
		{
			return true;
		}
	}
	#endregion MAIN_MENU_PROCESS
}
