/*
 * Shows the level-failed screen. Start fills a table of hint strings, one per level, in the chosen
 * language. It also records the score and gold. The immediate-mode GUI then draws the failure
 * banner, the hint for the current level, the score and shell counts, and three buttons. Each
 * button only stores a scene name in m_NextLevel and switches the nested state machine to LOADING.
 * LOADING's Enter starts a fade, and its Execute, driven from Update, loads that scene once half a
 * second has passed. While LOADING is active OnGUI draws nothing. Replaying levels above 43 costs
 * gold.
 */
using UnityEngine;

[AddComponentMenu("Game/GUI/Window/GameOverWindow")]
public class GameOverWindow : SimpleWindow
{
	public Texture m_UIFail;
	public Texture[] m_Icons;
	public GameObject m_FadeInObj;
	/// <summary>
	/// Holds MAIN or LOADING. Update ticks it every frame, and OnGUI checks it so that nothing is
	/// drawn during the scene change.
	/// </summary>
	public StateMachine<GameOverWindow> m_state;
	public Texture m_Warning;

	/// <summary>
	/// Button size is read from the CloseBut style's background in SetupGUI and shrunk for small UI
	/// scales.
	/// </summary>
	private float m_butWidth;
	private float m_butHeight;
	/// <summary>
	/// Holds one hint per level, indexed by level number minus one; Start sizes it to
	/// GameData.MAX_LEVELS.
	/// </summary>
	private string[] m_tips;
	/// <summary>
	/// Score is captured once in Start and shown as is; in arcade mode it stays 0 because Start
	/// returns before setting it.
	/// </summary>
	private int m_UnitPoint;
	private int m_uistate;
	/// <summary>
	/// Gold is captured once in Start, so later changes to GameData.Gold on this screen are not
	/// shown.
	/// </summary>
	private int m_gold;
	/// <summary>
	/// Scene that LOADING will load, set by whichever button was pressed just before the state
	/// switch.
	/// </summary>
	private string m_NextLevel=string.Empty;
	private string txt=string.Empty;
	private float m_unitTimer=1.5f;

	private void Start()
	{
		m_tips=new string[GameData.MAX_LEVELS];
		// The table is filled only when Language is 0 or 1; both branches write the same indices.
		if(GameData.Language==0)
		{	
			m_tips[0]="战士的攻击范围小,但有更高的攻击力,弓箭手对空战斗力强!";
			m_tips[1]="驯兽师可以使敌人进入虚弱状态,被虚弱的敌人,更容易消灭!";
			m_tips[2]="宠物狼不需要花费资源,是前期地面部队的好帮手!";
			m_tips[3]="给士兵升级可以大副提高战斗力!一个2级士兵的作用可能大于两个1级士兵!升级驯兽师花费少,但作用明显!";
			m_tips[4]="危急时刻可以用落石砸向敌人!注意,宠物不能升级!";
			m_tips[5]="3级驯兽师可以100%虚弱敌人,对于强大的敌人,只有被虚弱后才更容易消灭!";
			m_tips[6]="今天运气不好,不是吗?卖掉前期多余的士兵会换取更多的肉来给其它士兵升级!";
			
			m_tips[7]="也许你需要图腾炸弹或落石来对付强大的敌人,注意驯兽师和弓箭手的位置!";
			m_tips[8]="战士无法攻击水面上的敌人,弓箭手对水作战也不理想,游戏初期有一个高等级的弓箭手可以有效抵御敌人的攻势!";
			m_tips[9]="渔夫对水面上的敌人有特效!但光靠渔夫也是不够的,你需要利用仅有的陆地资源!";
			
			
			m_tips[10]="把箱子投入水中,你可以让其它地面部队配合渔夫作战,驯兽师是渔夫的好拍档!";
			m_tips[11]="本关资源较少,注意驯兽师和箱子的位置,在她周围合理利用青蛙会使游戏前期更轻松!";
			m_tips[12]="有效利用仅有的陆地资源,让驯兽师在陆地建立第一道防线,在水面上建立强大的水军!";
			
			m_tips[13]="在水的世界,渔夫就是主宰!但是,别忘了建造几个驯兽师哦!男女搭配,干活不累!在游戏进行到中期之后要有一支强大的对空部队!";
			m_tips[14]="今天运气不好,不是吗?卖掉前期多余的士兵会换取更多的肉来给其它士兵升级!";
			m_tips[15]="注意敌人出生点交汇的路口,也别忘了近在咫尺的那个!";
			
			m_tips[16]="夜晚,取得的食物较少,士兵会睡觉,舞娘能唤醒周围8格内的伙伴,并提高他们的战斗力!注意,宠物不会睡觉!";
			m_tips[17]="宠物蝙蝠对空威力大,是野人们的好帮手!从此以后,弓箭手减负了!";
			m_tips[18]="虽然宠物蝙蝠能力不错,但对付后期强大的空中敌人,弓箭手还是必须的!";
			
			m_tips[19]="用笼子消灭敌人会获取更多的肉,但笼子的威力较小,适合埋伏在场景后方,笼子直到起作用之前是不会消失的!";
			m_tips[20]="游戏后期空军较多,注意驯兽师和弓箭手的分布!";
			m_tips[21]="对于一些太强的敌人,毒药是解决问题的好办法!";
			m_tips[22]="今天运气不好,不是吗?卖掉前期多余的士兵会换取更多的肉来给其它士兵升级!";
			m_tips[23]="注意敌人有3条进攻路线,怎么合理布置士兵?考验你实力的时刻来临了!";
			
			
			m_tips[24]="冬天是敌人兵强马壮的时候,它们已经变得皮糙肉厚了!用大力士给予沉重的一击吧!把大力士安排在舞娘周围,能提升不少攻击速度!";
			
			m_tips[25]="当你发现敌人大军汹涌澎湃的时候,用冰块将它们冻结吧!";
			
			m_tips[26]="冬天是敌人兵强马壮的时候,它们已经变得皮糙肉厚了!用大力士给予沉重的一击吧!把大力士安排在舞娘周围,能提升不少攻击速度!";
			
			
			
			m_tips[27]="渔夫是水上的主宰!别忘了购买武器增加实力哦!";
			m_tips[28]="合理运用之前的战术才能找到过关的方法,别忘了购买武器增加实力哦!";
			m_tips[29]="合理运用之前的战术才能找到过关的方法,别忘了购买武器增加实力哦!";
			m_tips[30]="今天运气不好,不是吗?卖掉前期多余的士兵会换取更多的肉来给其它士兵升级!";
			m_tips[31]="这是最后的战役,尽情的发挥吧!胜利就在前方!";
			m_tips[32]="漫画开始";
			m_tips[33]="注意!火龙被打败后会出现一大群龙虾米,使用烟花能对战场内的全部敌人造成伤害!";
			m_tips[34]="后期的敌人非常强大,在中途多放几个驯兽师削弱敌人吧!";
			m_tips[35]="试着在场景中部多放置一些弓箭手,这样能有效防止来自空中的攻击!在危急时刻使用烟火消灭来犯的敌人吧!";
			m_tips[36]="两条路上的敌人能力比较接近!除了场景中部,别忘了两侧还能放置一些野人哦!";
			m_tips[37]="在战场转角处设置一些攻击力高的角色,分散布置弓箭手,别忘了在商店购买神龙大侠的高级武器哦!";
			m_tips[38]="虽然最下面的道路很短,但是也不要轻视其他两条道路的威胁!把野人们安排到能够兼顾多条线路的位置吧!";
			m_tips[39]="让图腾不停的移动,进行一场美丽的烟火表演吧!";
			m_tips[40]="充分发挥野人们的特点,争取最后的胜利吧!";
			m_tips[41]="漫画结束";
			
			m_tips[42]="*恶魔塔中出现的敌人每次都会不同!\n*恶魔塔中出现的敌人和游戏的完成度有关!\n*到商店升级武器装备!";
			m_tips[43]="*恶魔塔中出现的敌人每次都会不同!\n*恶魔塔中出现的敌人和游戏的完成度有关!\n*到商店升级武器装备!";
				
			// Every level from index 44 up to MAX_LEVELS-1 gets the same text as entries 42 and
			// 43.
			for(int i=44;i<GameData.MAX_LEVELS;i++)
			m_tips[i]="*恶魔塔中出现的敌人每次都会不同!\n*恶魔塔中出现的敌人和游戏的完成度有关!\n*到商店升级武器装备!";
		}//////////CH
		else if(GameData.Language==1)
		{	
			m_tips[0]="Swordsman has small defense area but high damage power. Archer is only good for the sky.";
			m_tips[1]="Tamer can weaken the enemies which makes them easier to be killed.";
			m_tips[2]="Pet Wolfdog is a free resource and they are good helpers, particulary earlier on in the battle.";
			m_tips[3]="Upgrade the soldiers can improve your defense. One second level soldier is better than two first level soldiers. The Tamer can be upgraded cheaply and the effect is remarkable.";
			m_tips[4]="In \"emergency\" situation, use the Falling Stone to kill enemies. Notice that animals can NOT be upgraded.";
			m_tips[5]="Third level Tamer is very effective in weakening the enemies. For strong enemies, they can be killed much easier after being weaken.";
			m_tips[6]="Not so lucky today? Try sell some of the extra soldiers earlier on to gain meat which can be used to upgrade other soldiers.";
			
			m_tips[7]="May be you should consider using The Red Bomb or the Falling Stone to help kill the stronger enemies. Be more strategic in placing the Tamers and the Archers.";
			m_tips[8]="Swordsman can NOT kill enemies in water. Archer is also not ideal for fighting in the water. For the beginning waves, consider using an upgraded Archer to defend against enemies' attack.";
			m_tips[9]="Fisherman is most effective for fighting in the water. But them alone is not enough. You need to use the scarce ground resources.";
			
			
			m_tips[10]="The Wooden Crate can float on water to force enemies to come out of water. It's very helpful for ground units.Tamer is a great partner for the Fisherman.";
			m_tips[11]="This level has limited resources. Be strategic in how you place the Tamers and surround her with Pet Frogs. This can help you win the battle.";
			m_tips[12]="You need to effectively use the limited ground. Use the Tamers to build the first line of defense on the ground, then build a stronger defense over the waterway.";
			
			m_tips[13]="Fisherman rules the waterway. But don't forget to use the Tamers to help out the fishermen.You need to build a strong air defense during the second half of the battle.";
			m_tips[14]="Not so lucky today? Try sell some of the extra soldiers earlier on to gain meat which can be used to upgrade other soldiers.";
			m_tips[15]="Pay attention to where the enemies are coming from. Don't forget the one that is close to home.";
			
			m_tips[16]="The amount of meat you can collect at night is less. Soldiers can also fall asleep. Dancers can help keep the soldiers awake and improve their power. Notice though that pet animals do not sleep.";
			m_tips[17]="Pet Bats have strong air attack power. They are good aerial defender.";
			m_tips[18]="Although the Pet Bat is useful for aerial defense, but the Archers are necesssary for later waves.";
			
			m_tips[19]="If you use the Cage to capture an animal, you will gain more meat. But the Cage's power is weak. Place them at the end of the battlefield. They will not dispear until an animal run into it.";
			m_tips[20]="The later waves have strong \"air force\", be strategic in placing the Tamers and the Archers.";
			m_tips[21]="For the ultra strong enemies, Poison may be the best solution.";
			m_tips[22]="Not so lucky today? Try sell some of the extra soldiers earlier on to gain meat which can be used to upgrade other soldiers.";
			m_tips[23]="Notice that enemies can have 3 routes for attack. This level test your skill in strategically placing your resources.";
			
			
			m_tips[24]="Enemies are getting stronger and fatter during winter months. Use the Giant to help \"soften them up\". Keep him close to the Dancer will help speed up his speed of attack.";
			
			m_tips[25]="When you see a large wave of enemies coming, don't panic, use the Freezing Ice power.";
			
			m_tips[26]="Enemies are getting stronger and fatter during winter months. Use the Giant to help \"soften them up\". Keep him close to the Dancer will help speed up his speed of attack.";
			
			
			m_tips[27]="Fisherman rules the waterway. Don't forget to upgrade your weapons.";
			m_tips[28]="Some of the old techniques may help you win this battle. Don't forget to upgrade your weapons to strengthen your defense.";
			m_tips[29]="Some of the old techniques may help you win this battle. Don't forget to upgrade your weapons to strengthen your defense.";
			m_tips[30]="Not so lucky today? Try sell some of the extra soldiers earlier on to gain meat which can be used to upgrade other soldiers.";
			m_tips[31]="This is the last battle. Stay focused. Victory is near!";
			m_tips[32]="comic";
			m_tips[33]="Pay attention! A team of evil lobsters will appear from the Fire Dragon's belly after his is defeated. Firework is the best defense.";
			m_tips[34]="Enemies in later waves are powerful, use more tamers along the way!";
			m_tips[35]="Try to place more archers in the middle. They can help defend against air attack. In emergency, use Firework.";
			m_tips[36]="The enemies on both attack routes are similar. Besides placing defense units in the middle, you should also place defense units along the two sides!";
			m_tips[37]="Don't forget to buy weapon upgrades for the dragon warrior!";
			m_tips[38]="Pay attention to the short path, but you can not ignore the two other paths either. Place defense units where they can attack enemies along multiple paths!";
			m_tips[39]="Let's have a firework show!";
			m_tips[40]="Take advantages of the unique capability of the wild defenders. Victory is near!";
			m_tips[41]="comic";
			
			m_tips[42]="*The enemy attack formation is different every time in the Tower of Devil.\n*The enemy attack formation depends on your progress on the overall game.\n*Upgrading your weapons is necessary.";
			m_tips[43]="*The enemy attack formation is different every time in the Tower of Devil.\n*The enemy attack formation depends on your progress on the overall game.\n*Upgrading your weapons is necessary.";
			
			for(int i=44;i<GameData.MAX_LEVELS;i++)
				m_tips[i]="*The enemy attack formation is different every time in the Tower of Devil.\n*The enemy attack formation depends on your progress on the overall game.\n*Upgrading your weapons is necessary.";
		}//EN
		
		
		// The state machine is built before the arcade check, so Update and OnGUI have a state in
		// both modes.
		m_state=new StateMachine<GameOverWindow>(this);
		m_state.SetState(GameOverWindow.MAIN.Instance);
		
		// In arcade mode the score, the gold and the save data are left untouched.
		if(PlayerController.Inst.m_ArcadePlayMode)
			return;
		
		m_UnitPoint=PlayerController.Inst.m_Score;
		m_gold=GameData.Gold;
		// IsContinue is stored as 0 by the save that follows. The pause window shows its
		// saved-wave notice, and saves on open, only while this flag is above 0.
		GameData.IsContinue=0;
		GameData.SaveGameData();
	}
	
	protected override void SetupGUI()
	{
		base.SetupGUI();
		
		// Buttons are sized from the CloseBut background. Below a UI scale of 0.6 they shrink to
		// 60 percent, e.g. 100x50 becomes 60x30.
		m_butWidth=GUI.skin.GetStyle("CloseBut").normal.background.width;
		m_butHeight=GUI.skin.GetStyle("CloseBut").normal.background.height;
		
		if(m_UIScale<0.6f)
		{
			m_butWidth*=0.6f;
			m_butHeight*=0.6f;
		}
	}
	
	private void Update()
	{
		// MAIN forwards to OnUpdate; LOADING waits out the fade and then loads the scene.
		m_state.UpdateState();
	}
	private void OnGUI()
	{
		GUI.skin=m_Skin;
		
		// Once LOADING starts no button is drawn, so a second click cannot overwrite m_NextLevel
		// or charge the replay cost twice.
		if(m_state.IsState(GameOverWindow.LOADING.Instance))
			return;
		
		OnMyGUI();
	}
	
	protected override void OnMyWindow(int id)
	{
		base.OnMyWindow(id);
		// Centers the banner horizontally by subtracting half its scaled width from the window's
		// midpoint.
		GUI.DrawTexture(new Rect(m_wndWidth*0.5f-m_UIFail.width*m_UIScale*0.5f,m_wndHeight*0.03f,m_UIFail.width*m_UIScale,m_UIFail.height*m_UIScale),m_UIFail,ScaleMode.StretchToFill);
		
		float offset=m_wndHeight*0.26f;
		if(GameData.Language==0)//CH
			txt="小技巧:";
		else if(GameData.Language==1)
			txt="Tips:";
		
		GUI.DrawTexture(new Rect(m_wndWidth*0.12f,offset,m_Warning.width,m_Warning.height),m_Warning);
		GUI.color=new Color(1.0f,1.0f,0.0f);
		// LevelNum is used as 1-based here: level 1 reads m_tips[0]. The hint is drawn in yellow,
		// and the color is reset to white afterwards.
		GUI.Label(new Rect(m_wndWidth*0.25f,offset,m_wndWidth*0.59f,m_wndHeight*0.5f),m_tips[GameManager.LevelNum-1],"SimpleText");
		
		
		GUI.color=new Color(1.0f,1.0f,1.0f);
		
		// Icons use a reduced scale. Above 0.5 it drops by 0.2, so 0.8 becomes 0.6, while a scale
		// of 0.5 or less is kept.
		float uiscale=m_UIScale;
		if(uiscale>0.5f)
			uiscale-=0.2f;
		// Rows start at 45 percent of the window height plus one 10 percent step. The score row
		// therefore sits at 55 percent and the shell row at 65 percent.
		offset=m_wndHeight*0.45f;
		float delta=m_wndHeight*0.1f;
		
		offset+=delta;
		
		string strScore=string.Empty;
		string strShell=string.Empty;
		// Gap between a label and its value; the Chinese labels get 40 instead of 20.
		float deltax=20.0f;
		
		if(GameData.Language==0)//CH
		{
			strScore="单位得分";
			strShell="贝壳数量";
			deltax=40.0f;
		}
		else if(GameData.Language==1)//EN
		{
			strScore="Score";
			strShell="Shell";
		}
		
		// The height term is multiplied by 0, so the icon's top lines up with the row offset.
		GUI.DrawTexture(new Rect(Screen.width*0.112f,offset-m_Icons[0].height*uiscale*0,m_Icons[0].width*uiscale,m_Icons[0].height*uiscale),m_Icons[0]);
		GUI.Label(new Rect(Screen.width*0.175f,offset,200,30),strScore);
		GUI.color=new Color(1.0f,1.0f,0.0f);
		// The value's x is the label start plus one icon width plus deltax; the width of
		// m_Icons[1] is used for both rows.
		GUI.Label(new Rect(Screen.width*0.175f+m_Icons[1].width*uiscale+deltax,offset,200,30),m_UnitPoint.ToString());
		GUI.color=new Color(1.0f,1.0f,1.0f);
		
		offset+=delta;
		GUI.DrawTexture(new Rect(Screen.width*0.108f,offset-m_Icons[1].height*uiscale*0,m_Icons[1].width*uiscale,m_Icons[1].height*uiscale),m_Icons[1]);
		GUI.Label(new Rect(Screen.width*0.175f,offset,200,30),strShell);
		GUI.color=new Color(1.0f,1.0f,0.0f);
		GUI.Label(new Rect(Screen.width*0.175f+m_Icons[1].width*uiscale+deltax,offset,200,30),m_gold.ToString());
		GUI.color=new Color(1.0f,1.0f,1.0f);
		
		
		float width=m_butWidth;
		float height=m_butHeight;
		
		
		// The button row sits 10 percent above the bottom edge plus 1.2 button heights. For
		// example, a window height of 600 and a button height of 50 give 480.
		float middle=m_wndHeight-m_wndHeight*0.1f-height*1.2f;
		
		// Return to MainMenu sits three button widths left of center; the world-map button is
		// centered and replay sits two widths right of center.
		if(GUI.Button(new Rect(m_wndWidth/2-width*3,middle, width,height),string.Empty,"return"))
		{
			m_NextLevel="MainMenu";
			m_state.SetState(GameOverWindow.LOADING.Instance);
		}
		
		// Arcade mode disables only the world-map button, because GUI.enabled is set back to true
		// right after it.
		if(PlayerController.Inst.m_ArcadePlayMode)
			GUI.enabled=false;
		
		if(GUI.Button(new Rect(m_wndWidth/2-width/2,middle,width,height),string.Empty,"ButHelp"))
		{
			m_NextLevel="WorldMap";
			m_state.SetState(GameOverWindow.LOADING.Instance);
		}
		
		GUI.enabled = true;
		// Replaying a level above 43 costs 15 gold for each level beyond 43, so level 45 costs 30.
		// With less gold than that, the button is disabled.
		if(GameManager.LevelNum>43)
		{
			if(GameData.Gold<(GameManager.LevelNum-43)*15)
				GUI.enabled=false;
		}
		
		if(GUI.Button(new Rect(m_wndWidth/2+width*2,middle,width,height),string.Empty,"replay"))
		{
			// Replay reloads the currently loaded scene by name.
			m_NextLevel=Application.loadedLevelName;
			m_state.SetState(GameOverWindow.LOADING.Instance);
			
			if(GameManager.LevelNum>43)
			{
				// The charge is saved at once, and the clamp keeps Gold from going below 0.
				GameData.Gold-=(GameManager.LevelNum-43)*15;
				if(GameData.Gold<0)
					GameData.Gold=0;
				GameData.SaveGameData();
			}
		}
		
		// Resets GUI.enabled so that later GUI calls are not left disabled.
		GUI.enabled=true;
	}
	
	
	////////////////////////////////////////////////////////////////////////
	///////////////////////////////MAIN/////////////////////////////////////
	////////////////////////////////////////////////////////////////////////
	public class MAIN:State<GameOverWindow>
	{
		/// <summary>
		/// Single shared instance used as the state; MAIN holds no data of its own.
		/// </summary>
		public static MAIN Instance=new MAIN();
	
		public override bool Enter(GameOverWindow t)
		{
			return false;
		}
		public override bool Execute(GameOverWindow t)
		{
			// While the window is idle, it calls the window's OnUpdate every frame.
			t.OnUpdate();
			return true;
		}
		public override bool Exit(GameOverWindow t)
		{
			return false;
		}
	
	}
	
	////////////////////////////////////////////////////////////////////////
	///////////////////////////////LOADING///////////////////////////////////
	////////////////////////////////////////////////////////////////////////
	public class LOADING:State<GameOverWindow>
	{
		public static LOADING Instance=new LOADING();
		
		/// <summary>
		/// Time at which LOADING was entered. It lives on the shared instance and is overwritten by
		/// each Enter.
		/// </summary>
		private float oldtime;
		
		public override bool Enter(GameOverWindow t)
		{
			// Enter records the start time, calls SetToBackground and spawns the fade object
			// before any load is requested.
			oldtime=Time.time;
			t.SetToBackground();
			GameObject.Instantiate(t.m_FadeInObj);
			return false;
		}
		public override bool Execute(GameOverWindow t)
		{
			// Once more than 0.5 seconds have passed since Enter, each Update requests loading
			// m_NextLevel until the scene changes.
			if(Time.time-0.5f>oldtime)
			{
				Application.LoadLevel(t.m_NextLevel);
			}
			return true;
		}
		public override bool Exit(GameOverWindow t)
		{
			return false;
		}
	}
}
