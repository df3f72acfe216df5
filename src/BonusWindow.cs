/*
 * Shows the reward a player gets for finishing a level: a treasure button animates into place, and
 * pressing it opens a window with the reward's icon, name and description. Start builds two
 * parallel 35-entry text tables in Chinese (Language 0) or English (Language 1). It then picks a
 * page index from GameManager.LevelNum, redirecting some pages based on unlocked keys and
 * crediting GameData.Gold for shell rewards. Ini must be called after instantiation to create the
 * button. Update advances m_state from 0 (fade-in) to 1 (window shown) when the button is pressed,
 * and the window's own button sets -1, which hands m_Bonus to a new LevelFinishWindow and destroys
 * this object.
 */
using UnityEngine;
// ==============================
//       Bonus Window
// ==============================
[AddComponentMenu("Game/GUI/Window/BonusWindow")]
public class BonusWindow : MonoBehaviour
{
	/// <summary>
	/// Prefab spawned once, at the moment the treasure button is pressed.
	/// </summary>
	public GameObject m_FadeWhite;		//fade
	public GameObject m_LevelFinishWindow;	
	public GameObject m_TreasureButton;
	//image
	public Texture m_UIBonusText;		//获得道具
	public GUISkin  m_skin; 
	public Texture m_FadeDark;
	public Texture m_WindowImage;
	/// <summary>
	/// Indexed by m_PageID, so it needs an icon for every page the selection in Start can reach, up
	/// to index 34.
	/// </summary>
	public Texture[] m_ItemIcons;
	/// <summary>
	/// Each index is one reward page; m_Description holds the long text and m_BonusText the short
	/// name passed on to LevelFinishWindow.
	/// </summary>
	protected string[] m_Description;
	protected GUIButton m_BonusButton;
	/// <summary>
	/// 0 while fading in before the button is pressed, 1 while the window is drawn, -1 once closed
	/// (the object is destroyed on the next Update).
	/// </summary>
	protected int m_state;
	protected GameData.KeyID m_itemID;
	/// <summary>
	/// Fade value raised in Update during state 0 and capped at 0.8.
	/// </summary>
	protected float m_alpha;
	protected float m_wndWidth;
	protected float m_wndHeight;
	protected float m_butWidth;
	protected float m_butHeight;
	/// <summary>
	/// Screen width divided by 1024, recomputed every OnGUI call through SetupGUI.
	/// </summary>
	protected float m_UIScale = 1;
	protected int m_Page;
	/// <summary>
	/// Index into m_Description, m_BonusText and m_ItemIcons for the page shown; set only in Start.
	/// </summary>
	protected int m_PageID;
	protected string[] m_BonusText = new string[35];
	protected string m_PageDesc = string.Empty;
	/// <summary>
	/// Short reward name; it is the only page data forwarded to LevelFinishWindow.
	/// </summary>
	protected string m_Bonus = string.Empty;
	//=================
	void Start() 
	{
		// Both tables are sized 35 to cover pages 0 to 34; m_BonusText is reallocated here,
		// discarding the field initializer's array.
		m_Description = new string[35];
		m_BonusText = new string[35];
		// Shell count for the variable page 33; it stays 30 unless the level number is above 43.
		int tmpShells = 30;
		if(GameData.Language == 0)
		{

			m_Description[0] = "获得[驯兽师]\n她有较大的攻击范围,并带有令敌人虚弱、防守力下降的效果,她还有带[宠物]作战的能力!";
			m_Description[1] = "获得[宠物狼]\n被驯化的饿狼,喜欢使用锋利的爪子进行攻击!它不会消耗任何资源,只能建造在驯兽师周围!";
			m_Description[2] = "获得[战场的印章2级]\n在战斗中点击你的野人士兵,可以使他们升至2级,获得更好的战斗能力!";
			m_Description[3] = "获得[落石]\n原始的大石头,从空中掉落,可以将一切砸得粉碎!它是危急时刻的好帮手!";
			m_Description[4] = "获得[战场的印章3级]\n现在,你的野人可以升到3级了!战斗力大副度提高!";
			m_Description[5] = "获得[图腾炸弹]\n野人部落科技含量最高的武器,要隔几秒才爆炸,威力巨大,但不能炸到空中单位!";
			m_Description[6] = "获得[成就通行证]\n现在,你可以从选关地图右上角打开成就窗口,查看自己的成就完成情况!";
			m_Description[7] = "获得[商店通行证]\n现在,你可以从选关地图左上角进入商店,用通过作战积累的贝壳换取更强大的武器或道具!";

			m_BonusText[0] = "驯兽师";
			m_BonusText[1] = "宠物狼";
			m_BonusText[2] = "战场印章2级";
			m_BonusText[3] = "落石";
			m_BonusText[4] = "战场印章3级";
			m_BonusText[5] = "图腾炸弹";
			m_BonusText[6] = "成就通行证";
			m_BonusText[7] = "商店通行证";

			//vvvvvvvvvvvvvvvvv Version 1.2
			m_Description[8] = "获得[渔夫]\n只要是河里面的猎物,就绝对逃脱不了渔夫的眼睛!喜欢使用矛或鱼叉作为武器,对水中的敌人有特效!";
			m_Description[9] = "获得[箱子]\n想让近战单位攻击水中的敌人吗？现在,你可以用箱子把水路堵起来,哈哈!";
			m_Description[10] = "获得[宠物蛙]\n由红皮蛙驯化而得!它们喜欢用唾液进行远距离攻击,对水作战有优势!只能建造在驯兽师周围!";
			
			m_Description[11] = "获得[兵营通行证]\n现在,你可以从选关地图进入兵营,查看自己的士兵和道具信息!";
			m_Description[12] = "获得[新产品信息]\n是不是觉得兵符槽不够用？商店中来了批新货,你可以购买更多的兵符槽!";
			m_Description[13] = "获得[兽栏通行证]\n现在,你可以从选关地图进入兽栏,查看怪物们的详细信息!";
			m_Description[14] = "获得[新产品信息]\n想让你的宠物变得更强吗？你可以给到商店给它们升级技能!";
			m_Description[15] = "获得[舞娘]\n她使用手鼓激励周围伙伴,提高攻击力和攻击速度!在夜晚通过吵闹的声音更能防止伙伴们进入睡眠状态!";
			
			m_BonusText[8] = "渔夫";
			m_BonusText[9] = "箱子";
			m_BonusText[10] = "宠物蛙";
			m_BonusText[11] = "兵营通行证";
			m_BonusText[12] = "新产品信息";
			m_BonusText[13] = "兽栏通行证";
			m_BonusText[14] = "新产品信息";
			m_BonusText[15] = "舞娘";

			m_Description[16] = "获得[蝙蝠]\n由猪鼻蝙蝠驯化而得,可远程攻击,对天空单位有特效!只能建造在驯兽师周围!";
			m_Description[17] = "获得[贝壳30个]\n你得到了30个贝壳作为奖励!";
			m_Description[18] = "获得[笼子]\n捕猎道具,使它用捕杀怪物,可以获取更多的肉,它的威力不是很大,适合放在战场后方埋伏好!";
			m_Description[19] = "获得[新产品信息]\n商店里来了一件新的乐鼓,可以考虑给舞娘买一个吧!";
			m_Description[20] = "获得[毒药]\n秘制的毒药,价格昂贵,可以使怪物中毒,不停的减少体力,对付强大的敌人有特效!";
			m_Description[21] = "获得[贝壳50个]\n你得到了50个贝壳作为奖励!";
			m_Description[22] = "获得[新产品信息]\n商店里来了一大批顶级武器,快去看看吧!";
			m_Description[23] = "获得[大力士]\n拥有最强的攻击力和最慢的攻击速度,善于投掷巨型石头攻击敌人!";
			
			m_BonusText[16] = "蝙蝠";
			m_BonusText[17] = "贝壳30个";
			m_BonusText[18] = "笼子";
			m_BonusText[19] = "新产品信息";
			m_BonusText[20] = "毒药";
			m_BonusText[21] = "贝壳50个";
			m_BonusText[22] = "新产品信息";
			m_BonusText[23] = "大力士";

			// Version 1.3
			//新增：冰冻陷阱、贝壳80、贝壳100、贝壳120、贝壳150、贝壳180、贝壳200、超级玩家奖杯
			m_Description[24] = "获得[冰冻]\n寒冷的冰块,会产生巨大的能量,将时间凝固!";
			m_Description[25] = "获得[贝壳80个]\n你得到了80个贝壳作为奖励!";
			m_Description[26] = "获得[贝壳100个]\n你得到了100个贝壳作为奖励!";
			m_Description[27] = "获得[贝壳120个]\n你得到了120个贝壳作为奖励!";
			m_Description[28] = "获得[贝壳150个]\n你得到了150个贝壳作为奖励!";
			m_Description[29] = "获得[贝壳180个]\n你得到了180个贝壳作为奖励!";
			m_Description[30] = "获得[贝壳200个]\n你得到了200个贝壳作为奖励!";
			m_Description[31] = "获得[超级玩家奖杯]\n恭喜你通关了,你可以到兵营里找到这个奖杯。你还可以继续游戏,用贝壳换取更好玩的地图包！";
			m_Description[32] = "获得[黑暗龙虾]\n被封印在恶魔塔中的黑暗生命,它可以通过攻击敌人吸取对方的能量,从而增强自己的能力！";


			// For levels above 43 each level past 43 is worth 45 shells, e.g. LevelNum 46 gives
			// (46 - 43) * 15 * 3 = 135.
			if (GameManager.LevelNum > 43)
			{
				tmpShells = (GameManager.LevelNum - 43) * 15 * 3;
				if (tmpShells == 0)
				{
					tmpShells = 30;
				}
			}
			// Page 33 embeds the computed count in its text, so it must be built after tmpShells
			// is final.
			m_Description[33] = "获得[贝壳" + tmpShells + "个]\n你得到了额外的" + tmpShells + "个贝壳作为奖励!";

			m_Description[34] = "获得[恶魔塔通行证]\n你已经证明自己,获得前往恶魔塔的资格!";
			

			m_BonusText[24] = "冰冻";
			m_BonusText[25] = "贝壳80个";
			m_BonusText[26] = "贝壳100个";
			m_BonusText[27] = "贝壳120个";
			m_BonusText[28] = "贝壳150个";
			m_BonusText[29] = "贝壳180个";
			m_BonusText[30] = "贝壳200个";
			m_BonusText[31] = "超级玩家奖杯";
			m_BonusText[32] = "黑暗龙虾";
			m_BonusText[33] = "贝壳" + tmpShells + "个";
			m_BonusText[34] = "恶魔塔通行证";

		}
		else if(GameData.Language == 1)
		{
			m_Description[0] = "Receive [Tamer]\nShe has large defense area and can weaken enemy's strength with her whip. She can lead a group of animals around her to help with the defense.";
			m_Description[1] = "Receive [Pet Wolfdog]\nThis is the tamed wolfdog. It attacks with its sharp claw. It does not cost any resources. Can only be placed around Tamer.";
			m_Description[2] = "Receive [2nd Level Badge]\nYou can upgrade your soldiers during battle. When upgraded to 2nd level, they are much more powerful.";
			m_Description[3] = "Receive [Falling Stone]\nWhen dropped from the sky, it can break anything in an instance. Use it when in emergency.";
			m_Description[4] = "Receive [3rd Level Badge]\nNow you can upgrade your soldiers to 3rd level, which gives them drastically increased power.";
			m_Description[5] = "Receive[The Red Bomb]\nMost advanced weaponry. It is a time bomb which will explode in a few seconds after it is placed. It is very powerful but can not affect enemy in the sky.";

			m_Description[6] = "Receive [Achievement Pass]\nNow you can go to the Achievement Board to see what you have achieved so far.";
			m_Description[7] = "Receive [Store Pass]\nNow you can go to the store to buy more powerful weapons by using the shells you have earned.";

			m_BonusText[0] = "Tamer";
			m_BonusText[1] = "Pet Wolfdog";
			m_BonusText[2] = "2nd Level Badge";
			m_BonusText[3] = "Falling Stone";
			m_BonusText[4] = "3rd Level Badge";
			m_BonusText[5] = "The Red Bomb";
			m_BonusText[6] = "Achievement Pass";
			m_BonusText[7] = "Store Pass";

			//vvvvvvvvvvvvvvvvv Version 1.2
			m_Description[8] = "Receive [Fisherman]\nNothing in the water can escape Fisherman's eyes. Spear is his weapon of choice. Most effective against enemy in water.";
			m_Description[9] = "Receive [Wooden Crate]\nDo you want to use Swordsman or Tamer to attack enemy in the water? Now you can use the Crate to block the waterway to force them out of water.";
			m_Description[10] = "Receive [Pet Frog]\nTamed from red skin frog. They like to attack long distance with their silava. Most effective against water creatures. Have to be around Tamer.";

			m_Description[11] = "Receive [Army Base Pass]\nNow you can select the army base icon to visit the army base where you can see descriptions of the various soldiers who are helping to defense your base.";
			m_Description[12] = "Receive [New Product Information]\nAre you lacking slot? More items have just arrived at the Store. You can buy more slots.";
			m_Description[13] = "Receive [Animal Base Pass]\nNow you can visit the animal base to see description of the animals who are attacking you.";
			m_Description[14] = "Receive [New Product Information]\nDo you want to make your pet animal more powerful? Now you can upgrade them at the Store.";
			m_Description[15] = "Receive [Dancer]\nShe is the cheerleader of the tribe. She provides the music and the excitement to keep soldiers awake at night,and increases their speed and power.";

			m_BonusText[8] = "Fisherman";
			m_BonusText[9] = "Wooden crate";
			m_BonusText[10] = "Pet Frog";
			m_BonusText[11] = "Army Base Pass";
			m_BonusText[12] = "New Product Information";
			m_BonusText[13] = "Animal Base Pass";
			m_BonusText[14] = "New Product Information";
			m_BonusText[15] = "Dancer";

			m_Description[16] = "Receive [Pet Bat]\nTamed from snout bat. Can attack long distance and is particularly effective against flying animals. Can only be placed around Tamers.";
			m_Description[17] = "Receive [30 Shells]\nYou are awarded 30 shells";
			m_Description[18] = "Receive [Cage]\nIt is used to capture animals. If an animal is captured with this cage, you can collect more meat from it. It is not very strong and should be placed at the end of the battlefield.";
			m_Description[19] = "Receive [New Product Information]\nA new tamborine has just arrived, buy one for the dancer!";
			m_Description[20] = "Receive [Mysterious Poison]\nA very precious potion. It can poison the strongest animals and can reduce their strength. It can affect animals for an extended period of time.";
			m_Description[21] = "Receive [50 Shells]\nYou are awarded 50 shells!";
			m_Description[22] = "Receive [New Product Information]\nThere are new arrivals at the store. Go check them out.";
			m_Description[23] = "Receive [Giant]\nHas the most powerful attack but is the slowest. He is best at throwing big stones at the enemy.";

			m_BonusText[16] = "Pet Bat";
			m_BonusText[17] = "30 Shells";
			m_BonusText[18] = "Cage";
			m_BonusText[19] = "New product information";
			m_BonusText[20] = "Mysterious poison";
			m_BonusText[21] = "50 Shells";
			m_BonusText[22] = "New product information";
			m_BonusText[23] = "Giant";
			
			// Version 1.3
			//新增：冰冻陷阱、贝壳80、贝壳100、贝壳120、贝壳150、贝壳180、贝壳200、超级玩家奖杯
			m_Description[24] = "Receive[Freezing Ice]\nCan release enormous energy to freeze time.";
			m_Description[25] = "Receive[80 Shells]\nYou are awarded 80 shells!";
			m_Description[26] = "Receive[100 Shells]\nYou are awarded 100 shells!";
			m_Description[27] = "Receive[120 Shells]\nYou are awarded 120 shells!";
			m_Description[28] = "Receive[150 Shells]\nYou are awarded 150 shells!";
			m_Description[29] = "Receive[180 Shells]\nYou are awarded 180 shells!";
			m_Description[30] = "Receive[200 Shells]\nYou are awarded 200 shells!";
			m_Description[31] = "Receive[Super Defender Cub]\nCongratulation, you have completed all the levels. You can now find this cub at your army base. Look out for the extension pack – where you can buy additional maps with the shells you have collected.";

			m_BonusText[24] = "Freezing Ice";
			m_BonusText[25] = "80 Shells";
			m_BonusText[26] = "100 Shells";
			m_BonusText[27] = "120 Shells";
			m_BonusText[28] = "150 Shells";
			m_BonusText[29] = "180 Shells";
			m_BonusText[30] = "200 Shells";
			m_BonusText[31] = "Super Defender Cub";

			m_Description[32] = "Receive [Dark Lobster]\nLiving inside the dark Tower of Devil, it can upgrade itself by attacking enemy and absorbing their energy.";
		
			// Same shell formula as the Chinese branch; both must change together so the text
			// matches the gold credited below.
			if (GameManager.LevelNum > 43)
			{
				tmpShells = (GameManager.LevelNum - 43) * 15 * 3;
				if (tmpShells == 0)
				{
					tmpShells = 30;
				}
			}
			m_Description[33] = "Receive[" + tmpShells + " Shells]\nYou are awarded " + tmpShells + " shells!";

			m_Description[34] = "Receive[Passport to Tower of Devil]\nThe Tower of Devil is the scary place where the evil spirits live!";
			
	
			m_BonusText[32] = "Dark Lobster";
			m_BonusText[33] = tmpShells + "Shells";
			m_BonusText[34] = "Passport to Tower of Devil";

		}

       
        // Level N normally shows page N - 1, e.g. level 8 shows page 7.
        m_PageID = GameManager.LevelNum - 1;
        // Past the last page (from level 36 on), every level maps to the variable shell page 33,
        // and the shells are credited at once.
        if (m_PageID > 34)
        {
            m_PageID = 33;
			// The credit uses tmpShells, so levels 36 to 43 add 30 and level 44 onward adds the
			// computed amount.
			GameData.Gold += tmpShells;
        }
        m_PageDesc = m_Description[m_PageID];
        m_Bonus = m_BonusText[m_PageID];
        // On level 44, while the Dark key is still locked, the page becomes the Dark Lobster page
        // and the key is unlocked here. The shells credited just above stay credited, so this key
        // check runs only once per save.
        if (GameManager.LevelNum == 44 && !GameData.IsUnlockKey(GameData.KeyID.Dark))
        {
			
            m_PageID = 32; //hidden dark
            m_Bonus = m_BonusText[32];
            m_PageDesc = m_Description[m_PageID];
            GameData.UnlockNewKey(GameData.KeyID.Dark);
        }
        else if (m_PageID > 42)
        {
            m_PageID = 33;
            m_Bonus = m_BonusText[33];
            m_PageDesc = m_Description[m_PageID];
            GameData.Gold += tmpShells;
        }

        // When the first key in PlayerController.Inst.m_Bonus is already unlocked, the army base
        // and animal base pages are replaced by the 30-shell page, and 30 gold is added.
        if (m_PageID == 11 || m_PageID == 13)
        {
            if (GameData.IsUnlockKey(PlayerController.Inst.m_Bonus[0]))
            {
				m_PageID = 17;// beike30
				m_Bonus = m_BonusText[17];
				m_PageDesc = m_Description[m_PageID];
				GameData.Gold += 30;
            }

		}

		// This chain runs after the check above, so a page redirected to 11 or 13 below is not
		// turned into the shell page in the same call.
		if (m_PageID == 7)
		{
			if (GameData.IsUnlockKey(PlayerController.Inst.m_Bonus[0]))
			{	
				m_PageID = 34;//dark pass
				m_Bonus = m_BonusText[34];
				m_PageDesc = m_Description[m_PageID];
			}
			
			
		}
		else if (m_PageID == 2)
		{
		   
			// Example: level 3 gives page 2. With the key unlocked the player gets 30 shells;
			// otherwise page 7, the store pass, is shown.
			if (GameData.IsUnlockKey(PlayerController.Inst.m_Bonus[0]))
			{
				 m_PageID = 17;// beike30
				m_Bonus = m_BonusText[17];
				m_PageDesc = m_Description[m_PageID];
				GameData.Gold += 30;
			}
			else
			{
				m_PageID = 7;//store
				m_Bonus = m_BonusText[7];
				m_PageDesc = m_Description[m_PageID];
			}
			
		}
		else if(m_PageID == 4)
		{
			
			if (GameData.IsUnlockKey(PlayerController.Inst.m_Bonus[0]))
			{
				m_PageID = 17;// beike30
				m_Bonus = m_BonusText[17];
				m_PageDesc = m_Description[m_PageID];
				GameData.Gold += 30;
			}
			else
			{
				// Without the key, page 4 becomes the army base pass page.
				m_PageID = 11;//armybase
				m_Bonus = m_BonusText[11];
				m_PageDesc = m_Description[m_PageID];
			}
		}
		else if(m_PageID == 6)
		{
			
			if (GameData.IsUnlockKey(PlayerController.Inst.m_Bonus[0]))
			{
				 m_PageID = 17;// beike30
				m_Bonus = m_BonusText[17];
				m_PageDesc = m_Description[m_PageID];
				GameData.Gold += 30;
			}
			else
			{
				// Without the key, page 6 becomes the animal base pass page.
				m_PageID = 13;//zoobase
				m_Bonus = m_BonusText[13];
				m_PageDesc = m_Description[m_PageID];
			}
			
		}
	}
	//=================
	void Update() 
	{
		// Destroy takes effect at the end of the frame, so the rest of Update still runs this
		// frame.
		if(m_state == -1)
		{
			Destroy(gameObject);
		}  
		
		if(m_BonusButton)
		{
			// The button's input is polled only after MoveToTargetPos returns true, so it cannot
			// be pressed while sliding in.
			bool ani_Done = m_BonusButton.MoveToTargetPos();
			if (ani_Done)
			{
				int ret = m_BonusButton.UpdateState();
				// Any non-negative result from UpdateState is treated as a press.
				if ( ret >= 0)
				{
					GameObject.Instantiate(m_FadeWhite);
					Destroy(m_BonusButton.gameObject);
					// Switching to 1 makes OnGUI start drawing the window; the fade value is no
					// longer raised after this.
					m_state = 1;
				}
			}
		}
		if( m_state == 0 )
		{
			// Rises one unit per second, so from 0 it reaches the 0.8 cap after 0.8 seconds.
			m_alpha += 1 * Time.deltaTime;
			if( m_alpha >= 0.8f )
				m_alpha = 0.8f;
		}
	}
	//=================
	void SetupGUI()
	{
		// Example: a 480-pixel-wide screen gives 0.46875. The button is then scaled by 0.8, and
		// the window is stretched to the full screen by the check below.
		m_UIScale = Screen.width / 1024.0f;
		m_wndWidth = m_WindowImage.width * m_UIScale;
		m_wndHeight =  m_WindowImage.height * m_UIScale;
		m_butWidth = GUI.skin.GetStyle("butbonus").normal.background.width;
		m_butHeight = GUI.skin.GetStyle("butbonus").normal.background.height;
		// The button never shrinks below 80% of its skin texture size, so it stays tappable on
		// small screens.
		if (m_UIScale < 0.8f)
		{
			m_butWidth = m_butWidth * 0.8f;
			m_butHeight = m_butHeight * 0.8f;
		}
		else
		{
			m_butWidth = m_butWidth * m_UIScale;
			m_butHeight = m_butHeight * m_UIScale;
		}

		// Below half of the 1024 reference width the window fills the whole screen, but icons and
		// header still use m_UIScale.
		if(m_UIScale < 0.5f)
		{
			m_wndWidth = Screen.width;
			m_wndHeight =  Screen.height;
		}
	}
	//=================
	public void OnGUI() 
	{
		GUI.skin = m_skin;
		if(m_state == -1)
			return;
		// In the fade-in state only the GUI tint is set and nothing is drawn; the window first
		// appears in state 1.
		if(m_state == 0)
		{
			GUI.color = new Color(1,1,1,m_alpha);
			return;
		}
		GUI.color = new Color(1,1,1,1);
		SetupGUI();
		
		// Top-left corner that centres the window on screen.
		float x = (Screen.width * 0.5f) - m_wndWidth * 0.5f;
		float y = (Screen.height * 0.5f) - m_wndHeight * 0.5f;
		GUI.DrawTexture( new Rect(x,y,m_wndWidth,m_wndHeight),m_WindowImage, ScaleMode.ScaleToFit);

		float t_uiScaleb = m_UIScale;
		if(t_uiScaleb < 0.5f)
			t_uiScaleb = 0.5f;
		
		// The item icon is centred horizontally, 10% of the window height below its top.
		GUI.DrawTexture( new Rect(x + m_wndWidth*0.5f - m_ItemIcons[m_PageID].width*m_UIScale*0.5f,y + m_wndHeight*0.1f, m_ItemIcons[m_PageID].width * m_UIScale, m_ItemIcons[m_PageID].height * m_UIScale),m_ItemIcons[m_PageID], ScaleMode.ScaleToFit);
		// The header image sits 3% of the window height below the top, centred horizontally.
		GUI.DrawTexture( new Rect(x + m_wndWidth*0.5f - m_UIBonusText.width*m_UIScale*0.5f,y + m_wndHeight*0.03f, m_UIBonusText.width*m_UIScale, m_UIBonusText.height * m_UIScale),m_UIBonusText, ScaleMode.ScaleToFit);
		// The description starts 10% in from the left and 10% of the icon's scaled height below
		// the icon, so it doesn't overlap the picture.
		GUI.Label (new Rect(x + m_wndWidth*0.1f, y+ m_wndHeight*0.1f + m_ItemIcons[m_PageID].height*m_UIScale*1.1f,
		                    m_wndWidth * 0.7f,Screen.height * 0.5f),
		           m_PageDesc);
		
		float t_uiScale = m_UIScale;
		// On very narrow screens the window is full-screen, so the button margin uses the ratio of
		// the window texture to the screen instead.
		if(t_uiScale < 0.5f)
			t_uiScale = (float)m_WindowImage.width/(float)Screen.width;
		
		// Places the close button near the bottom-right corner, above a band that is 10% of the
		// window height.
		if ( GUI.Button( new Rect(x + m_wndWidth - 25 * t_uiScale - m_butWidth * 1.2f, y + m_wndHeight - m_wndHeight*0.1f - m_butHeight* 1.1f,m_butWidth,m_butHeight ), string.Empty,"butbonus") )
		{
			// Setting -1 stops drawing at once; Update destroys the object next frame.
			m_state = -1;
			GameObject go = (GameObject)Instantiate(m_LevelFinishWindow);
			LevelFinishWindow lf_wnd = go.GetComponent<LevelFinishWindow>();
			// Only the short reward name travels on to the level finish window.
			lf_wnd.m_BonusText = m_Bonus;
		}
		
	}
	//===========================================
	public void Ini(GameData.KeyID[] itemid)
	{
		// Must be called before the window can progress, since Update only advances m_state
		// through this button.
		GameObject go_b = (GameObject)Instantiate(m_TreasureButton);
		m_BonusButton = go_b.GetComponent<GUIButton>();
		m_BonusButton.Ini();
		
		
		// OnGUI has not run SetupGUI yet, so the scale is taken from the screen width here.
		float t_uiScale = Screen.width / 1024.0f;
		// The button uses the same 1024-based scale, but never below 0.5.
		if(t_uiScale < 0.5f)
			t_uiScale = 0.5f;
		m_BonusButton.SetScale(t_uiScale);
		
		// The button starts horizontally centred at y = Screen.height and moves toward a target at
		// 20% of the screen height.
		m_BonusButton.SetScreenPosition(new Vector3(Screen.width*0.5f - m_BonusButton.m_width  *0.5f, Screen.height,1));
		m_BonusButton.SetScreenTargetPos(new Vector3(Screen.width*0.5f - m_BonusButton.m_width  *0.5f, Screen.height * 0.2f,1));
	}
}
