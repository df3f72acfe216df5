/*
 * Runs a menu panel for a bonus map. While the map is locked, it offers to spend a fixed number of
 * shells to unlock it; once unlocked, it lists ten entries in a scroll view with star ratings and
 * sends the chosen one to the world map. Start builds the localized entry names, restores the last
 * selection and reads the unlock flag from saved data, and Update applies touch scrolling and the
 * unlock fade. The host window calls OnGUIFunc on each GUI pass, and it draws through OnLock or
 * OnUnlock depending on the static m_Unlock flag. The Loading state counts down a timer and then
 * loads the level named in m_NextLevelName.
 */
using UnityEngine;
using Webman;
using Webman.Input;
using Webman.Characters;

/// <summary>
/// 单机游戏系统
/// </summary>
public class ArcadeData : HelpData
{
	/// <summary>
	/// Compared with and subtracted from GameData.Gold when OK is pressed in OnLock. The prompt
	/// strings in OnLock spell out the same amount as literal text, so changing this value does not
	/// change them.
	/// </summary>
	internal const int UnlockGold = 2999;	//解锁龙之谷需要贝壳数量
	/// <summary>
	/// Static, so it outlives any one panel. Start recomputes it from GameData.m_UnlockBonusLevel,
	/// treating 0 or more as unlocked.
	/// </summary>
	public static bool  m_Unlock = false;            //是否解锁龙之谷
		
	public Texture m_UIHighlight;                   //UI高亮效果

	/// <summary>
	/// Index 1 is drawn for an earned star and index 0 otherwise. The width of element 0 sets the
	/// spacing of all three slots.
	/// </summary>
	public Texture[] m_Stars;                      //关数星星数
	/// <summary>
	/// Elements 0 and 1 are drawn on the locked offer screen, and elements 2 and 3 side by side on
	/// the unlock success screen.
	/// </summary>
	public Texture[] m_Icons;			//锁定界面素材
	public GameObject m_FadeImage;

    protected StateMachine<ArcadeData> m_loginstate;           //登录状态机

	string[] m_ClevelName;
	/// <summary>
	/// -1 means no row is highlighted. It is set from lastLevel in Start or by clicking a row.
	/// </summary>
	int m_SelectID = -1;
	/// <summary>
	/// Changed both by touch drags in Update and by GUI.BeginScrollView in OnUnlock.
	/// </summary>
	Vector2 m_scroll = new Vector2();

	/// <summary>
	/// Sizes m_ClevelName and sets the scroll content height as MAX_CLEVEL * row height.
	/// </summary>
	int MAX_CLEVEL = 10;
	/// <summary>
	/// Screen width divided by 1024, so a 768 pixel wide screen gives 0.75.
	/// </summary>
	float m_uiScale = 1.0f;

	string m_NextLevelName = "CP_";	//下一关名字
	float m_Timer;                                  //计时器
	public static bool ShowMe = false;
	/// <summary>
	/// Stage of the locked screen: 0 shows the offer, 1 unlock succeeded, 2 not enough shells.
	/// Update fades in only while it is 1.
	/// </summary>
	int status = 0;
	float m_unlockAniscale;
	/// <summary>
	/// Starts at 0 and is raised in Update while status is 1; it is used as the alpha of the
	/// success images.
	/// </summary>
	float m_unlockAlpha;
	/// <summary>
	/// Written on a row click in OnUnlock and read in Start, so reopening the panel highlights the
	/// last picked row.
	/// </summary>
	public static int lastLevel = -1;				//进入的上一个关卡(教程 0 或 挑战结束)

	// Use this for initialization
	void Start () 
	{
        //初始化状态机
        m_loginstate = new StateMachine<ArcadeData>(this);

        // The GUI code draws only while the machine is in MAIN.
        m_loginstate.SetState(MAIN.Instance);

		m_ClevelName = new string[MAX_CLEVEL];
		// Language 0 gives the Chinese names and any other value the English ones; row j of the
		// list shows m_ClevelName[j].
		if ( GameData.Language == 0 )
		{
			m_ClevelName[0] = "除夕夜[漫画] - 大家快来放鞭炮啊!";
			m_ClevelName[1] = "火龙再现 - 神龙大侠显威力!";
			m_ClevelName[2] = "蜿蜒曲折 - 路漫漫其修远!";
			m_ClevelName[3] = "兵分两路 - 敌人想要夹击我们!";
			m_ClevelName[4] = "蛇形前进 - 地形变得更复杂!";
			m_ClevelName[5] = "三管齐下 - 敌人从三个方向进攻!";
			m_ClevelName[6] = "齐头并进 - 战斗变得愈发猛烈!";
			m_ClevelName[7] = "漫天烟花 - 让我们来放烟花吧!";
			m_ClevelName[8] = "龙年大吉 - 让龙年来得更火热一些吧!";
			m_ClevelName[9] = "欢欢喜喜过新年[漫画]";
		}
		else
		{
			m_ClevelName[0] = "New Year Eve (Comic)";
			m_ClevelName[1] = "Fire Dragon Appears";
			m_ClevelName[2] = "Long way ahead";
			m_ClevelName[3] = "Double-side attack";
			m_ClevelName[4] = "Winding Path";
			m_ClevelName[5] = "Triple Attacks";
			m_ClevelName[6] = "Double Dragons";
			m_ClevelName[7] = "Firework";
			m_ClevelName[8] = "Lucky Dragon";
			m_ClevelName[9] = "Happy New Year (Comic)";
		}
		m_uiScale = (float)Screen.width/1024;

		if ( ArcadeData.lastLevel >= 0 )
		{
			m_SelectID = ArcadeData.lastLevel;
		}

		// Consumed once: the flag is cleared and the host window is put back to its reset
		// position.
		if ( ArcadeData.ShowMe )
		{
			ArcadeData.ShowMe = false;
			m_Parent.GetComponent<HelpWindow>().ResetWindowPos();
		}

		//解锁之谷更新
		if ( GameData.m_UnlockBonusLevel >= 0 )
			m_Unlock = true;
		else
			m_Unlock = false;

		if ( m_Unlock )	//解除锁定
		{

		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Only the first touch counts; each drag frame adds its vertical delta to the scroll
		// offset.
		if ( Input.touches.Length > 0  &&  Input.touches[0].phase == TouchPhase.Moved )
		{
			float dy = Input.touches[0].deltaPosition.y;
			m_scroll.y += dy;
		}

		if ( m_loginstate.IsState(MAIN.Instance) )
		{
			// At 1.0 per second, the alpha climbs from 0 to 1 in about one second after unlocking,
			// then stays clamped at 1.
			if ( status == 1  && m_unlockAlpha < 1.0f )
			{
				m_unlockAlpha += 1.0f * Time.deltaTime;
				if ( m_unlockAlpha >= 1.0f )
					m_unlockAlpha = 1.0f;

			}
		}


        //执行当前状态
        m_loginstate.UpdateState();
	}
	
	// OnGUI function
	public override void OnGUIFunc(float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale)
	{
        // Skips drawing if a GUI pass arrives before Start has created the state machine.
        if (m_loginstate == null)
            return;

		if ( m_Unlock )
		{
			OnUnlock( wndwidth,  wndheight,  butWidth,  butHeight,  uiscale);
		}
		else
		{
			OnLock( wndwidth,  wndheight,  butWidth,  butHeight,  uiscale);
		}

	}

	/// <summary>
	/// 龙之谷未解锁
	/// </summary>
	/// <param name="wndwidth"></param>
	/// <param name="wndheight"></param>
	/// <param name="butWidth"></param>
	/// <param name="butHeight"></param>
	/// <param name="uiscale"></param>
	void OnLock(float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale)
	{

		// Places the button row above a bottom margin. For example, with wndheight 600 and
		// butHeight 50, butY is 600 - 60 - 60 = 480.
		float butY = wndheight - wndheight * 0.1f - butHeight * 1.2f;	//退出  开始 按钮高度(一排)
		
		float iw = (float)GUI.skin.textField.normal.background.width;
		float ih = (float)GUI.skin.textField.normal.background.height;

		float px = wndwidth * 0.1f;
		float py = 60 * ((float)Screen.width / 1024);
		float dy = 28;

		if ( m_loginstate.IsState(MAIN.Instance) )
		{
			// Clamps the scale to the range 0.55 to 1.0. A 480 pixel screen gives 0.47, raised to
			// 0.55; an 800 pixel screen keeps 0.78.
			float uis = m_uiScale;
			if ( uis < 0.55f )		uis = 0.55f ;
			if ( uis > 1.0f )		uis = 1.0f ;

			if ( status == 0 )	//未解锁
			{
				GUI.DrawTexture(new Rect(wndwidth * 0.05f, wndheight * 0.07f, m_Icons[0].width * uis, m_Icons[0].height * uis), m_Icons[0]);
				// Anchors the bottom right corner of icon 1 at 90% of the window width and height.
				GUI.DrawTexture(new Rect(wndwidth * 0.9f - m_Icons[1].width * uis, wndheight * 0.9f - m_Icons[1].height * uis, 
				                         m_Icons[1].width * uis, m_Icons[1].height * uis), m_Icons[1]);
				
				GUI.color = new Color(1.0f, 1.0f, 0.0f);
				string note = "龙之谷是火龙盘踞之地,\n它被邪恶力量控制,情况危急!\n在此修炼的神龙大侠要求我们增援!\n快准备 2999 个贝壳盘缠,\n勇闯八关!\n\n(O)前往 (X)退出";
				float px1 = 0.45f;
				float py1 = 0.10f;
				// Non-Chinese players get English text, with the longer version on screens wider
				// than 900 pixels.
				if ( GameData.Language != 0 )
				{
					if ( Screen.width > 900)
					{
						note = "Dragon Valley is the home of the Fire Dragon, who has been possessed by the Evil Spirit. The valley is in grave danger. Dragon Warrior there is calling for your help. 8 challenging levels to defeat the Evil Spirit!\nYou need 2999 shells to unlock this map.\n\n(O) Go  (X) Exit";
						px1 = 0.45f;
						py1 = 0.10f;
					}
					else
					{
						note = "Dragon Valley is the home of the Fire Dragon, who has been possessed by the Evil Spirit.\nYou need 2999 shells to unlock 8 challenging levels.\n\n(O) Go  (X) Exit";
						px1 = 0.42f;
						py1 = 0.12f;
					}
				}
				GUI.Label(new Rect(wndwidth * px1, wndheight * py1, wndwidth*0.48f, wndheight*0.50f), note, "MidAlignLabel");
				GUI.color = new Color(1.0f, 1.0f, 1.0f);
				
				//退出
				if ( GUI.Button(new Rect(wndwidth * 0.5f + butWidth * 0.5f, butY, butWidth, butHeight), string.Empty, "CloseBut") )
                {
                    // Closing clears ShowMe, destroys the host window, clears the world map's
                    // current level and returns the world map to its main menu state.
                    ArcadeData.ShowMe = false;
					Destroy(m_Parent);
					WorldMap.Inst.EditCurrentLevel(-1);
					WorldMap.Inst.m_state.SetState(WorldMap.MainMenuMain.Inst);
				}
				
				// On success, m_UnlockBonusLevel becomes 0, which enables only row 0 of the list.
				// m_Unlock stays false, so the success screen shows until Close is pressed.
				if ( GUI.Button(new Rect(wndwidth*0.5f - butWidth*1.5f, butY, butWidth, butHeight), string.Empty, "but_ok") )
				{
					if ( GameData.Gold >= ArcadeData.UnlockGold )
					{
						GameData.Gold -= ArcadeData.UnlockGold;
						GameData.m_UnlockBonusLevel = 0;
                        GameData.UnlockDragonPackage();

						//领取惊喜包
						PlayerController.Inst.AddDragonPackage();

						GameData.SaveGameData();
						status = 1;
					}
					else
					{
						status = 2;	//显示贝壳不足
					}

				}



			}
			else if ( status == 1 )	//解锁成功
			{
				GUI.color = new Color(1.0f, 1.0f, 1.0f, m_unlockAlpha);
				// Centres the pair with a gap between them. Icon 2 ends 0.25 of its width left of
				// centre, and icon 3 starts 0.25 of its width right of centre.
				GUI.DrawTexture(new Rect(wndwidth * 0.5f - (m_Icons[2].width * uis) * 1.25f, wndheight * 0.5f - (m_Icons[2].height * uis) * 0.5f,
				                         m_Icons[2].width * uis, m_Icons[2].height * uis), m_Icons[2]);
				GUI.DrawTexture(new Rect(wndwidth * 0.5f + (m_Icons[3].width * uis) * 0.25f, wndheight * 0.5f - (m_Icons[3].height * uis) * 0.5f,
				                         m_Icons[3].width * uis, m_Icons[3].height * uis), m_Icons[3]);
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 1);

				GUI.color = new Color(1.0f, 1.0f, 0.0f);
				string note = "成功前往!\n获得[神龙大侠]! 获得[鞭炮]!";
				if ( GameData.Language != 0 )
				{
					note = "You have successfully arrived at Dragon Valley.\nReceive Dragon Warrior. Receive Firework";
				}
				GUI.Label(new Rect(0, wndheight * 0.12f, wndwidth, wndheight*0.22f), note, "MidAlignLabel");
				GUI.color = new Color(1.0f, 1.0f, 1.0f);

				// The OK button is drawn disabled, so the button row keeps its layout but only
				// Close responds.
				GUI.enabled = false;
					if ( GUI.Button(new Rect(wndwidth*0.5f - butWidth*1.5f, butY, butWidth, butHeight), string.Empty, "but_ok") )
					{						
					}
				GUI.enabled = true;				

				//退出
				if ( GUI.Button(new Rect(wndwidth*0.5f + butWidth*0.5f, butY, butWidth, butHeight), string.Empty, "CloseBut") )
				{
					// Setting the flag makes the next GUI pass draw the level list instead.
					m_Unlock = true;
				}



			}
			else if ( status == 2 )	//贝壳不足的显示
			{
				string note = string.Empty;
				if ( GameData.Language == 0 )
				{
					note = "你没有足够数量的贝壳!\n这里是高强度战斗,请准备好盘缠再试!";
				}
				else if ( GameData.Language == 1 )
				{
					note = "You don't have enough shells.\nThese are intense battles, make sure you are well prepared!";
				}

				GUI.color = new Color(1.0f, 1.0f, 0.0f);
				GUI.Label(new Rect(wndwidth * 0.13f, 0.4f, wndwidth * 0.75f, wndheight*0.8f), note, "MidAlignLabel");
				GUI.color = new Color(1.0f, 1.0f, 1.0f);

				GUI.enabled = false;
					if ( GUI.Button(new Rect(wndwidth*0.5f - butWidth*1.5f, butY, butWidth, butHeight), string.Empty, "but_ok") )
					{						
					}
				GUI.enabled = true;				
				
				//退出
				if ( GUI.Button(new Rect(wndwidth*0.5f + butWidth*0.5f, butY, butWidth, butHeight), string.Empty, "CloseBut") )
				{
					// Returns to the offer screen so the player can try again.
					status = 0;
				}				
			}
			
		}

		
	}

	/// <summary>
	/// 龙之谷解锁后
	/// </summary>
	/// <param name="wndwidth"></param>
	/// <param name="wndheight"></param>
	/// <param name="butWidth"></param>
	/// <param name="butHeight"></param>
	/// <param name="uiscale"></param>
	void OnUnlock(float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale)
	{
		
		float butY = wndheight - wndheight * 0.1f - butHeight * 1.2f;	//退出  开始 按钮高度(一排)
		
		float iw = (float)GUI.skin.textField.normal.background.width;
		float ih = (float)GUI.skin.textField.normal.background.height;
		
		float px = wndwidth * 0.1f;
		float py = 60 * ((float)Screen.width / 1024);
		float dy = 28;
		
		GUIStyle style = GUI.skin.GetStyle("list");
		
		
		if ( m_loginstate.IsState(MAIN.Instance) )
		{
			// Only the title label is drawn under this setting, because GUI.enabled is set back to
			// true before the list.
			if ( GameData.UserCount >= GameData.MAXUSER )
				GUI.enabled = false;
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.color = new Color(1.0f, 1.0f, 0.0f);
			if ( GameData.Language == 0 )
				GUI.Label(new Rect(0,wndheight*0.17f, wndwidth,50),"请选择关卡(共8关)");
			else if ( GameData.Language == 1 )
				GUI.Label(new Rect(0,wndheight*0.17f, wndwidth,50),"Please select a level");
			GUI.color = new Color(1.0f, 1.0f, 1.0f);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			
			int MaxLevel = 15;
			
			GUI.enabled = true;
			{
				float ww = wndwidth*0.92f;
				float hh = wndheight*0.5f;
				
				Rect r1 = new Rect(10, wndheight * 0.25f, ww, hh);			//可视窗口尺寸
				// The content height is 10 * 28 = 280, while the view is half the window height,
				// so the list scrolls when the window is shorter than 560.
				Rect r2 = new Rect(10, wndheight *0.1f,  wndwidth * 0.72f, MAX_CLEVEL * dy);		//列表所有子项区域
				
				m_scroll = GUI.BeginScrollView(r1, m_scroll, r2);
				
				int pickedLevel = -1;
				// Row j is disabled when m_UnlockBonusLevel < j. With a value of 0 only row 0 is
				// clickable; with 3, rows 0 to 3 are.
				for( int j = 0; j <= 9; j++ )
				{
					//检查是否解锁BonusX的下一关
					if ( GameData.m_UnlockBonusLevel < j )
					{
						GUI.enabled = false;
					}
					
					//关卡序号
					if ( j> 0 && j < 9 )
					{
						GUI.color = new Color(1.0f, 1.0f, 0.5f);
						
						GUI.skin.label.alignment = TextAnchor.MiddleLeft;
						GUI.Label(new Rect(px, py, 100, dy), (j).ToString() + ".");
						GUI.skin.label.alignment = TextAnchor.UpperLeft;
						GUI.color = new Color(1.0f, 1.0f, 1.0f);
					}

					
					GUI.color = new Color(1.0f, 1.0f, 0.5f);
					// The click is only recorded here. The window is destroyed after
					// EndScrollView, so the scroll view is closed first.
					if ( GUI.Button(new Rect(px + 30, py, wndwidth*0.7f, dy), m_ClevelName[j], "list") )
					{
						m_SelectID = j;
						pickedLevel = j;
						ArcadeData.lastLevel = j;
					}
					
					GUI.color = new Color(1.0f, 1.0f, 1.0f);
					if ( m_SelectID == j )
					{
						GUI.DrawTexture(new Rect(px + 30, py, wndwidth*0.7f, dy), m_UIHighlight);
					}
					GUI.color = new Color(1.0f, 1.0f, 1.0f);


					//显示星星数量
					for( int ii = 0; ii < 3; ii++ )
					{
						int idx = 0;
						// Row j reads its rating from GameData.Star[32 + j], and slot ii is drawn
						// from 78% of the width leftwards. For a rating of 2, slot 0 fails (2 > 2
						// is false) while slots 1 and 2 pass, so the two leftmost stars are
						// filled.
						if ( GameData.Star[32+j] > 2 - ii )		idx = 1;
						GUI.Label(new Rect(wndwidth * 0.78f - (m_Stars[0].width) * ii * m_uiScale, py, m_Stars[0].width * m_uiScale, dy), m_Stars[idx], "list");
					}


					py += dy;
					
					// Re-enables the GUI so a locked row does not disable the rows after it.
					GUI.enabled = true;
				}
				
				GUI.EndScrollView();

				if ( pickedLevel >= 0 )		//选择关卡
				{
					Destroy(m_Parent);
					
					// Row j maps to level number j + 33, so row 0 gives 33 and row 9 gives 42. The
					// return skips the Close button once the window is gone.
					WorldMap.Inst.EditCurrentLevel(pickedLevel + 1 + 32);
					return;

				}
				
			}
			
			
			//退出
			if ( GUI.Button(new Rect(wndwidth*0.9f - butWidth*1.1f, butY, butWidth, butHeight), string.Empty, "CloseBut") )
			{
				ArcadeData.ShowMe = false;
				Destroy(m_Parent);
				WorldMap.Inst.EditCurrentLevel(-1);
				WorldMap.Inst.m_state.SetState(WorldMap.MainMenuMain.Inst);
			}
		}
	}
	#region   登录状态机

	/// <summary>
	/// Idle state whose Enter, Execute and Exit do no work; the panel's drawing checks for it.
	/// </summary>
	public class MAIN : State<ArcadeData>
    {
        public static MAIN Instance = new MAIN();
        public override bool Enter(ArcadeData t)
        {

            return false;
        }

        public override bool Execute(ArcadeData t)
        {
           
            return true;
        }

        public override bool Exit(ArcadeData t)
        {
           
            return false;
        }
    }
    /// <summary>
    /// Enter spawns the fade prefab and sets a 0.4 second timer. Execute subtracts the frame time
    /// and, once the timer is below zero, calls Core.LoadLevel with m_NextLevelName.
    /// </summary>
    public class Loading : State<ArcadeData>
    {
        public static Loading Inst = new Loading();
        public override bool Enter(ArcadeData t)
        {
            GameObject.Instantiate(t.m_FadeImage);      //仿新年城的loading升起效果
            t.m_Timer = 0.4f;

            return false;
        }

        public override bool Execute(ArcadeData t)
        {
			if ( t.m_Timer > 0 )
				t.m_Timer -= Time.deltaTime;
			if ( t.m_Timer < 0 )
			{
				Core.LoadLevel(t.m_NextLevelName);
			}

            return true;
        }

        public override bool Exit(ArcadeData t)
        {

            return true;
        }
    }
#endregion
}
