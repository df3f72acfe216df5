/*
 * Draws and drives the tower-mode page of a help window, with two immediate-mode GUI paths chosen
 * by the static m_Unlock flag. Start fills the 16 floor names and footer text for the current
 * language, reads the unlock state from GameData and copies m_Cost into the static Cost array.
 * While locked, OnLock steps through a prompt, a reveal after a successful unlock (status 1) or a
 * refusal (status 2). While unlocked, OnUnlock lists the floors in a scroll view; clicking an
 * enabled row either shows a shell-shortage hint or closes the window and passes the floor to
 * WorldMap. Update feeds touch drags into the shared scroll position and fades in the reveal art.
 */
using UnityEngine;

public class TowerData : HelpData
{
	internal const int UnlockGold = 0;
	/// <summary>
	/// Static, so it is shared across window instances; Start derives it from
	/// GameData.m_UnlockTowerLevel, and closing the reveal screen sets it true.
	/// </summary>
	public static bool m_Unlock;
	
	//白板
	public Texture m_UIHighlight;
	/// <summary>
	/// Index 1 is drawn for a filled star and index 0 for an empty one; m_Stars[0].width also sets
	/// each star's slot width.
	/// </summary>
	public Texture[] m_Stars;
	/// <summary>
	/// OnLock draws indices 0, 2 and 3, so the array needs at least four entries.
	/// </summary>
	public Texture[] m_Icons;
	
	public GameObject m_FadeImage;

	/// <summary>
	/// Start creates this before anything else; OnGUIFunc draws nothing while it is still null.
	/// </summary>
	protected StateMachine<TowerData> m_loginstate;

	/// <summary>
	/// Holds MAX_CLEVEL row captions, filled in Start from the language setting.
	/// </summary>
	private string[] m_ClevelName;
	
	/// <summary>
	/// Shared by the touch drag in Update and GUI.BeginScrollView in OnUnlock, so both move the
	/// same list.
	/// </summary>
	private Vector2 m_scroll = new Vector2();
	/// <summary>
	/// -1 means no row is highlighted; Start restores it from lastLevel.
	/// </summary>
	private int m_SelectID = -1;
	/// <summary>
	/// Number of floor rows; m_Level, m_waves and m_Cost are indexed from 0 to MAX_CLEVEL - 1, so
	/// each needs at least that many entries.
	/// </summary>
	private int MAX_CLEVEL = 16;
	/// <summary>
	/// m_Level selects the scene caption per row; values outside 0..5 keep the default caption.
	/// </summary>
	public int[]	m_Level;
	public int[]	m_waves;
	public int[]	m_Cost;
	public int[]	m_Bonus;

	/// <summary>
	/// Static copy of m_Cost made in Start, read when a floor is clicked to compare against
	/// GameData.Gold.
	/// </summary>
	public static int[] Cost;
	public static int[] Bonus;

	/// <summary>
	/// Scene name handed to Core.LoadLevel by the Loading state.
	/// </summary>
	private string m_NextLevelName = "SP_";
	/// <summary>
	/// Countdown owned by the Loading state, in seconds.
	/// </summary>
	private float m_Timer;
	
	/// <summary>
	/// Ratio of screen width to a 1024-pixel reference, e.g. 768 pixels gives 0.75.
	/// </summary>
	private float m_uiScale = 1.0f;
	/// <summary>
	/// Static, so the last clicked floor is highlighted again when a new window is opened.
	/// </summary>
	public static int lastLevel = -1;

	/// <summary>
	/// One-shot flag: Start clears it and asks the parent HelpWindow to reset its position.
	/// </summary>
	public static bool ShowMe;
	
	/// <summary>
	/// Creates the state machine in MAIN, then prepares captions, footer text, unlock flag and the
	/// static Cost copy.
	/// </summary>
	private void Start()
	{
		m_loginstate = new StateMachine<TowerData>(this);
		m_loginstate.SetState(TowerData.MAIN.Instance);
		
		m_ClevelName = new string[MAX_CLEVEL];
		if(GameData.Language == 0)
		{
			m_ClevelName[0] = "第一层";
			m_ClevelName[1] = "第二层";
			m_ClevelName[2] = "第三层";
			m_ClevelName[3] = "第四层";
			m_ClevelName[4] = "第五层";
			m_ClevelName[5] = "第六层";
			m_ClevelName[6] = "第七层";
			m_ClevelName[7] = "第八层";
			m_ClevelName[8] = "第九层";
			m_ClevelName[9] = "第十层";
			m_ClevelName[10] = "十一层";
			m_ClevelName[11] = "十二层";
			m_ClevelName[12] = "十三层";
			m_ClevelName[13] = "十四层";
			m_ClevelName[14] = "十五层";
			m_ClevelName[15] = "十六层";
		}else
		{
			m_ClevelName[0] = "Level 1";
			m_ClevelName[1] = "Level 2";
			m_ClevelName[2] = "Level 3";
			m_ClevelName[3] = "Level 4";
			m_ClevelName[4] = "Level 5";
			m_ClevelName[5] = "Level 6";
			m_ClevelName[6] = "Level 7";
			m_ClevelName[7] = "Level 8";
			m_ClevelName[8] = "Level 9";
			m_ClevelName[9] = "Level 10";
			m_ClevelName[10] = "Level 11";
			m_ClevelName[11] = "Level 12";
			m_ClevelName[12] = "Level 13";
			m_ClevelName[13] = "Level 14";
			m_ClevelName[14] = "Level 15";
			m_ClevelName[15] = "Level 16";
		}
	
		// Same ratio used for star sizes and the clamped icon scale in OnLock.
		m_uiScale = Screen.width / 1024.0f;

		if(lastLevel >= 0)
		{
			m_SelectID = lastLevel;
		}
		
		if(ShowMe)
		{
			ShowMe = false;
			m_Parent.GetComponent<HelpWindow>().ResetWindowPos();
		}

		if(GameData.Language == 0)
		{
			desc = "*塔中每次出现的敌人都不一样!\n*每次战斗需要消费贝壳,但也会有相应奖励!";
		}else
		{
			desc = "*The enemies here are different every time.\n*You can gain more shells if you win the battle.";
		}
		
		// A value of 0 or more means unlocked; it is also the highest floor index whose row stays
		// enabled in OnUnlock.
		if(GameData.m_UnlockTowerLevel >= 0)
		{
			m_Unlock = true;
		}else
		{
			 m_Unlock = false;
		}
		// A fresh copy with m_Cost's length, so later edits to Cost do not touch the serialized
		// array.
		Cost = new int[m_Cost.Length];
		for(int i=0;i<m_Cost.Length;++i)
		{
			Cost[i] = m_Cost[i];
		}
	}
	
	/// <summary>
	/// Reads the first touch only; a moving finger adds its vertical delta straight to the scroll
	/// offset.
	/// </summary>
	private void Update()
	{
		//Touch
		if(Input.touches.Length>0)
		{
			if (Input.touches[0].phase == TouchPhase.Moved)//滑动
			{
				float fYTouchPos = Input.touches[0].deltaPosition.y;
				m_scroll.y = m_scroll.y + fYTouchPos ;
			}
		}
		
		// Fades in the reveal screen at 1.0 alpha per second, so it reaches full opacity after
		// about one second and is clamped at 1.
		if(m_loginstate.IsState(MAIN.Instance) && status == 1)
		{
			if(m_unlockAlpha < 1.0f)
			{
				m_unlockAlpha += 1.0f * Time.deltaTime;
				if(m_unlockAlpha >= 1.0f)
				{
					m_unlockAlpha = 1.0f;
				}
			}
		}
		// Runs the current state each frame; MAIN does no work, Loading counts down and loads the
		// scene.
		m_loginstate.UpdateState();
	}
	
	
	
	
	
	////--------------------------------------------------
	
	private int status = 0;
	private float m_unlockAniscale = 0.0f;
	/// <summary>
	/// Alpha applied to the two reveal icons in status 1 of OnLock.
	/// </summary>
	private float m_unlockAlpha = 0.0f;
	
	////--------------------------------------------------
	private int m_menuState = 0;
	
	/// <summary>
	/// Called with the window size and button size; it picks the locked or unlocked page from the
	/// static flag each GUI pass.
	/// </summary>
	public override void OnGUIFunc(float wndwidth,float wndheight,float butWidth,float butHeight,float uiscale)
	{
		// Guards GUI passes that arrive before Start has created the state machine.
		if(m_loginstate == null) return;
		
		if(m_Unlock)
		{
			OnUnlock(wndwidth,wndheight,butWidth,butHeight,uiscale);
		}else
		{
			OnLock(wndwidth,wndheight,butWidth,butHeight,uiscale);
		}
	}

	/// <summary>
	/// Footer text set in Start and drawn under the floor list; OnLock's local desc variables hide
	/// this field.
	/// </summary>
	private string desc = string.Empty;
	/// <summary>
	/// status 0 shows the prompt with OK and Close, status 1 the reveal after a successful unlock,
	/// status 2 the refusal; only the buttons change status.
	/// </summary>
	private void OnLock(float wndwidth,float wndheight,float butWidth,float butHeight,float uiscale)
	{
		// Button row sits 10% of the height plus 1.2 button heights above the bottom, e.g. 600
		// high with 50-pixel buttons gives y = 480.
		float butY = wndheight - wndheight * 0.1f - butHeight * 1.2f;
		float BarwndWidth = GUI.skin.textField.normal.background.width;
		float Barheight = GUI.skin.textField.normal.background.height;
		float OffsetLeftLevel = wndwidth * 0.1f;
		float OffsetTopLevel = 60.0f * (Screen.width/1024.0f);
		float LevelWidth = 28.0f;
		
		if(m_loginstate.IsState(TowerData.MAIN.Instance))
		{
			// Keeps icons from shrinking too far on small screens, e.g. 480 pixels wide gives
			// 0.469, raised to 0.55.
			float scale = m_uiScale;
			if(scale < 0.55f)
			{
				scale = 0.55f;
			}
			
			if(status == 0)
			{
				// Icon 0 is centred horizontally with its bottom edge at 90% of the window height.
				GUI.DrawTexture(new Rect(wndwidth * 0.5f - m_Icons[0].width * scale * 0.5f,wndheight *0.9f - m_Icons[0].height * scale,
				                         m_Icons[0].width * scale,m_Icons[0].height * scale),m_Icons[0]);
				
				//解锁描述
				GUI.color = new Color(1,1,0);
				
				string desc =  "恶魔塔是恶灵寄宿的恐怖之地!\n这里的战斗毫无规律,挑战你的神经!\n在Game Center(恶魔塔之魂)与好友一较高下!\n你需要通过8个关卡才有资格进入这里!\n\n(O)前往 (X)退出";
				float y = 0.25f;
				float y2 = 0.1f;
				
				if(GameData.Language != 0)
				{
					desc =  "Here is the scary place where the evil spirits live!\n These battles have no rules, challenge your nerves!\nChallenge your friends in Game Center!\nYou can enter only after you have completed 8 levels!\n\n(O) Go  (X) Exit";
					y = 0.25f;
					y2 = 0.1f;
				}
				GUI.Label(new Rect(0,wndheight * y2,wndwidth,wndheight * 0.5f),desc,"MidAlignLabel");
				GUI.color = Color.white;
				// Leaving destroys the whole window object, clears the current level with -1 and
				// returns the world map to its main menu.
				if(GUI.Button(new Rect(wndwidth * 0.5f + butWidth * 0.5f,butY,butWidth,butHeight),string.Empty,"CloseBut"))
				{
					ShowMe = false;
					Destroy(m_Parent);
					WorldMap.Inst.EditCurrentLevel(-1);
					WorldMap.Inst.m_state.SetState(WorldMap.MainMenuMain.Inst);
				}
				if(GUI.Button(new Rect(wndwidth * 0.5f - butWidth * 1.5f,butY,butWidth,butHeight),string.Empty,"but_ok"))
				{
					// Unlocking requires at least 8 cleared ordinary levels. The progress is saved
					// at once, so the unlock persists. m_Unlock stays false, so the reveal of status 1
					// is shown until the player closes it.
					if(GameData.Gold >= 0 && GameData.GetUnlockLevel() >= 8)
					{
						GameData.Gold -= 0;
						// With 0 stored, only floor 0's row is enabled in the list until the value
						// is raised elsewhere.
						GameData.m_UnlockTowerLevel = 0;
						GameData.SaveGameData();
						//解锁成功
						status = 1;
					}else
					{
						//解锁失败
						status = 2;
					}
				}
			}else if(status == 1)
			{
				GUI.color = new Color(1,1,1,m_unlockAlpha);
				// With equal widths w, icon 2 spans centre-1.25w to centre-0.25w and icon 3 spans
				// centre+0.25w to centre+1.25w, leaving a gap of 0.5w.
				GUI.DrawTexture(new Rect(wndwidth * 0.5f - m_Icons[2].width * scale * 1.25f,wndheight *0.5f - m_Icons[2].height * scale * 0.5f,
				                         m_Icons[2].width * scale,m_Icons[2].height * scale),m_Icons[2]);
				GUI.DrawTexture(new Rect(wndwidth * 0.5f + m_Icons[3].width * scale * 0.25f,wndheight *0.5f - m_Icons[3].height * scale * 0.5f,
				                         m_Icons[3].width * scale,m_Icons[3].height * scale),m_Icons[3]);
				GUI.color = new Color(1,1,1,1);
				
				//神奇的事情
				GUI.color = new Color(1,1,0);
				string desc = "一个秘密!\n在恶魔塔中隐藏着一个神秘的小生命,它是你通向塔顶的关键钥匙!\n你要把它找出来!";
				
				if(GameData.Language != 0)
				{
					desc = "A secret!\nA mysterious little creature hides in the Tower of Devil. It is your key to the top of the tower!\nYou must find it!";
				}
				GUI.Label(new Rect(0,wndheight * 0.12f,wndwidth,wndheight * 0.22f),desc,"MidAlignLabel");
				
				GUI.color = Color.white;

				// The OK button is drawn disabled so the button row keeps the same layout as the
				// prompt.
				GUI.enabled = false;
				if(GUI.Button(new Rect(wndwidth * 0.5f - butWidth * 1.5f,butY,butWidth,butHeight),string.Empty,"but_ok"))
				{
					
				}
				GUI.enabled = true;
				if(GUI.Button(new Rect(wndwidth * 0.5f + butWidth * 0.5f,butY,butWidth,butHeight),string.Empty,"CloseBut"))
				{
					// Closing sets m_Unlock, so the GUI switches to the floor list on the next frame.
					m_Unlock = true;
				}
			}else if(status == 2)
			{
				
				
				string desc = string.Empty;
				// A language value other than 0 or 1 leaves the text empty.
				if(GameData.Language == 0)
				{
					desc = "你需要通过至少8个关卡才能证明你的资格!\n这里是超强度战斗,请准备好再试!";	
				}else if(GameData.Language == 1)
				{
					desc = "You can enter only after you have completed 8 levels.\n\nThese are extreme challenges.\nTry again when you are better prepared!";
				}
				//解锁描述
				GUI.color = new Color(1,1,0);
				
				GUI.Label(new Rect(wndwidth * 0.13f,0.4f,wndwidth * 0.75f,wndheight * 0.8f),desc,"MidAlignLabel");
				
				GUI.color = Color.white;

				GUI.enabled = false;
				if(GUI.Button(new Rect(wndwidth * 0.5f - butWidth * 1.5f,butY,butWidth,butHeight),string.Empty,"but_ok"))
				{
				}
				GUI.enabled = true;
				if(GUI.Button(new Rect(wndwidth * 0.5f + butWidth * 0.5f,butY,butWidth,butHeight),string.Empty,"CloseBut"))
				{
					// Returns to the prompt, where OK can be tried again.
					status = 0;
				}
			}
			
		}
	}
	




	/// <summary>
	/// m_menuState 0 shows the floor list, 1 the shell-shortage hint; the Close button leaves the
	/// hint or, from the list, leaves the window.
	/// </summary>
	private void OnUnlock(float wndwidth,float wndheight,float butWidth,float butHeight,float uiscale)
	{
		float butY = wndheight - wndheight * 0.1f - butHeight * 1.2f;
		float BarwndWidth = GUI.skin.textField.normal.background.width;
		float Barheight = GUI.skin.textField.normal.background.height;
		float OffsetLeftLevel = wndwidth * 0.1f;
		float OffsetTopLevel = 60.0f * (Screen.width/1024.0f);
		float LevelWidth = 28.0f;
		GUIStyle buttonstyle = GUI.skin.GetStyle("list");
		
		if(m_loginstate.IsState(MAIN.Instance))
		{
			
			if(m_menuState == 1)
			{
				string hint = "你的贝壳数量不够,请准备好再试!";
				if(GameData.Language == 1)
				{
					hint = "You don't have enough shells.\nTry again after you gain more shells!";
				}
				
				GUI.color = new Color(1,1,0);
				// The alignment is set on the shared skin and restored right after, so later
				// labels keep the upper-left default.
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.Label(new Rect(0,wndheight * 0.45f,wndwidth,100),hint);
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUI.color = Color.white;
	
			}else
			{
			
				GUI.color = new Color(1,1,0);
				// Header row height scales with width, e.g. 1024 pixels gives 115 and 512 gives
				// 57.5.
				float h = 115.0f * (Screen.width/1024.0f);
				//表头
				if(GameData.Language == 0)
				{
					// Screens under 512 pixels use tighter column offsets; the row labels below
					// follow the same split.
					if(Screen.width < 512)
					{
						GUI.Label(new Rect(OffsetLeftLevel + 30,h,wndwidth,50),"层级");
						GUI.Label(new Rect(OffsetLeftLevel + 80,h,wndwidth,50),"场景");
						GUI.Label(new Rect(OffsetLeftLevel + 120,h,wndwidth,50),"波数");
						GUI.Label(new Rect(OffsetLeftLevel +150,h,wndwidth,50),"消费");
						GUI.Label(new Rect(OffsetLeftLevel +190,h,wndwidth,50),"奖励");
						GUI.Label(new Rect(OffsetLeftLevel + 230,h,wndwidth,50),"最高分("+GameData.GetTowerScores() +")");
					}else
					{
						GUI.Label(new Rect(OffsetLeftLevel + 30,h,wndwidth,50),"层级");
						GUI.Label(new Rect(OffsetLeftLevel + 110,h,wndwidth,50),"场景");
						GUI.Label(new Rect(OffsetLeftLevel + 170,h,wndwidth,50),"波数");
						GUI.Label(new Rect(OffsetLeftLevel +220,h,wndwidth,50),"消费");
						GUI.Label(new Rect(OffsetLeftLevel +270,h,wndwidth,50),"奖励");
						GUI.Label(new Rect(OffsetLeftLevel + 320,h,wndwidth,50),"最高分("+GameData.GetTowerScores() +")");
						
					}
					
				}else if(GameData.Language == 1)
				{
					
					if(Screen.width < 512)
					{
						GUI.Label(new Rect(OffsetLeftLevel + 30,h,wndwidth,50),"Level");
						GUI.Label(new Rect(OffsetLeftLevel + 145,h,wndwidth,50),"Wave");
						GUI.Label(new Rect(OffsetLeftLevel+180,h,wndwidth,50),"Cost");
						GUI.Label(new Rect(OffsetLeftLevel+210,h,wndwidth,50),"Award");
						GUI.Label(new Rect(OffsetLeftLevel + 250,h,wndwidth,50),"Score("+GameData.GetTowerScores() + ")");
					}else
					{
						GUI.Label(new Rect(OffsetLeftLevel + 30,h,wndwidth,50),"Level");
						GUI.Label(new Rect(OffsetLeftLevel + 110,h,wndwidth,50),"Environment");
						GUI.Label(new Rect(OffsetLeftLevel + 240,h,wndwidth,50),"Wave");
						GUI.Label(new Rect(OffsetLeftLevel+300,h,wndwidth,50),"Cost");
						GUI.Label(new Rect(OffsetLeftLevel+360,h,wndwidth,50),"Award");
						GUI.Label(new Rect(OffsetLeftLevel + 420,h,wndwidth,50),"Score("+GameData.GetTowerScores() + ")");
						
					}
				}
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.Label(new Rect(0,wndheight * 0.78f,wndwidth,50),desc);
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				
				GUI.color = Color.white;
				int maxVisibleLevel = 15;
				GUI.enabled = true;
		
				Rect scrollViewRect = new Rect(10,wndheight * 0.25f,wndwidth * 0.92f,wndheight * 0.5f);
				// Content height is 16 rows × 28 = 448 pixels; the view can scroll once this
				// exceeds half the window height.
				Rect scrollInRect = new Rect(10,wndheight * 0.1f,wndwidth * 0.72f,MAX_CLEVEL * LevelWidth);
				
				m_scroll = GUI.BeginScrollView(scrollViewRect,m_scroll,scrollInRect);

				//开始绘制关卡条目
				int selectTemp = -1;
				// selectTemp records a click made in this pass; it is acted on only after
				// EndScrollView so the scroll view is closed first.
				for(int i=0;i<MAX_CLEVEL;++i)
				{
					// Rows above the unlocked index are disabled; the flag is turned back on at
					// the end of each iteration.
					if(GameData.m_UnlockTowerLevel < i)
					{
						GUI.enabled = false;
					}
					GUI.color = new Color(1,1,0.5f);
					// Every row is drawn at OffsetTopLevel, which moves down by LevelWidth after
					// each row.
					if(GUI.Button(new Rect(OffsetLeftLevel + 30,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),m_ClevelName[i],"list"))
					{
						m_SelectID = i;
						selectTemp = i;
						lastLevel = i;
					}
					
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
					
					// Acts as the caption for m_Level values outside 0..5.
					string leveldesc = "丛林";
					if(GameData.Language == 0)
					{
						if(m_Level[i] == 0)
						{
							leveldesc = "丛林";
						}else if(m_Level[i] == 1)
						{
							leveldesc = "河流";
						}else if(m_Level[i] == 2)
						{
							leveldesc = "黑夜";	
						}else if(m_Level[i] == 3)
						{
							leveldesc = "雪地";
						}else if(m_Level[i] == 4)
						{
							leveldesc = "龙之谷";	
						}else if(m_Level[i] == 5)
						{
							leveldesc = "冰河";
						}
						
					}else
					{
						if(m_Level[i] == 0)
						{
							leveldesc = "Forest";
						}else if(m_Level[i] == 1)
						{
							leveldesc = "River";
						}else if(m_Level[i] == 2)
						{
							leveldesc = "Darkness";	
						}else if(m_Level[i] == 3)
						{
							leveldesc = "Snow";
						}else if(m_Level[i] == 4)
						{
							leveldesc = "Valley";	
						}else if(m_Level[i] == 5)
						{
							leveldesc = "Icy River";
						}
					}
					
					string awardCost = m_Cost[i].ToString();
					// Award is shown as three times the cost, e.g. cost 20 shows 60, except floor
					// 0, which always shows 30.
					string awardBon = (m_Cost[i] * 3).ToString();
					if(i == 0)
					{
						awardBon = "30";
					}
					

					string wave = m_waves[i].ToString();
					
					if(GameData.Language == 0)
					{
						if(Screen.width < 512)
						{
							GUI.Label(new Rect(OffsetLeftLevel + 80,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),leveldesc);
							GUI.Label(new Rect(OffsetLeftLevel + 135,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),wave);
							GUI.Label(new Rect(OffsetLeftLevel + 180,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardCost);
							GUI.Label(new Rect(OffsetLeftLevel + 210,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardBon);
							// Tower floors use slots 42 to 57 of the shared HiScores array; Star
							// uses the same offset.
							GUI.Label(new Rect(OffsetLeftLevel + 250,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),GameData.HiScores[42 + i].ToString());
						}else
						{
							GUI.Label(new Rect(OffsetLeftLevel + 90,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),leveldesc);
							GUI.Label(new Rect(OffsetLeftLevel + 150,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),wave);
							GUI.Label(new Rect(OffsetLeftLevel + 200,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardCost);
							GUI.Label(new Rect(OffsetLeftLevel + 250,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardBon);
							GUI.Label(new Rect(OffsetLeftLevel + 300,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),GameData.HiScores[42 + i].ToString());
							
						}
						
					}else
					{
						if(Screen.width < 512)
						{
							GUI.Label(new Rect(OffsetLeftLevel + 85,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),leveldesc);
							GUI.Label(new Rect(OffsetLeftLevel + 145,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),wave);
							GUI.Label(new Rect(OffsetLeftLevel + 180,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardCost);
							GUI.Label(new Rect(OffsetLeftLevel + 210,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardBon);
							GUI.Label(new Rect(OffsetLeftLevel + 250,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),GameData.HiScores[42 + i].ToString());
						}else
						{
							GUI.Label(new Rect(OffsetLeftLevel + 110,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),leveldesc);
							GUI.Label(new Rect(OffsetLeftLevel + 240,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),wave);
							GUI.Label(new Rect(OffsetLeftLevel + 300,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardCost);
							GUI.Label(new Rect(OffsetLeftLevel + 360,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),awardBon);
							GUI.Label(new Rect(OffsetLeftLevel + 420,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),GameData.HiScores[42 + i].ToString());
							
						}
					}
					GUI.skin.label.alignment = TextAnchor.UpperLeft;
					GUI.color = Color.white;
					if(m_SelectID == i)
					{
						GUI.DrawTexture(new Rect(OffsetLeftLevel + 30,OffsetTopLevel,wndwidth * 0.7f,LevelWidth),m_UIHighlight);	
					}
					GUI.color = Color.white;
					for(int j=0;j<3;++j)
					{
						
						int pic = 0;
						// j = 0 is the rightmost star; with 2 stars, j = 1 (2 > 1) and j = 2 (2 >
						// 0) are filled, so the two left stars show filled.
						if(GameData.Star[(42+i)]>(2-j))
						{
							pic = 1;	
						}
						GUI.Label(new Rect(wndwidth * 0.78f - m_Stars[0].width * j * m_uiScale,OffsetTopLevel,m_Stars[0].width * m_uiScale,LevelWidth),m_Stars[pic],"list");
					}
					
					OffsetTopLevel += LevelWidth; 
				// Re-enables the GUI so a disabled row does not leave later rows or buttons
				// disabled.
				GUI.enabled = true;
				}
				
				GUI.EndScrollView();

				if(selectTemp >= 0)
				{
					// Too few shells switches to the hint screen and returns, skipping the Close
					// button for this pass.
					if(GameData.Gold < Cost[selectTemp])
					{
						m_menuState = 1;
						return;
					}
					Destroy(m_Parent);
					// The floor is passed with an offset of 43, e.g. floor 0 becomes level 43,
					// after the window has been destroyed.
					WorldMap.Inst.EditCurrentLevel(selectTemp + 42 + 1);
					return;
				}
				
			}
			
			// Sits at the right of the button row in both menu states.
			if(GUI.Button(new Rect(wndwidth * 0.9f - butWidth * 1.1f,butY,butWidth,butHeight),string.Empty,"CloseBut"))
			{
				if(m_menuState == 1)
				{
					m_menuState = 0;
				}else
				{
					ShowMe = false;
					Destroy(m_Parent);
					WorldMap.Inst.EditCurrentLevel(-1);
					WorldMap.Inst.m_state.SetState(WorldMap.MainMenuMain.Inst);
				}
			}
		}
	}
	
	////--------------------------------------------------
	public class MAIN : State<TowerData>
	{
		public MAIN () {}
		/// <summary>
		/// Shared instance set by Start and compared with IsState in Update, OnLock and OnUnlock.
		/// </summary>
		public static MAIN Instance = new MAIN();
		
		public override bool Enter(TowerData t)
		{
			return false;
		}
		
		public override bool Execute(TowerData t)
		{
			return true;
		}
		
		public override bool Exit(TowerData t)
		{
			return false;
		}
	}
	
	/// <summary>
	/// Spawns the fade image, waits 0.4 seconds, then loads the scene named by m_NextLevelName.
	/// </summary>
	public class Loading : State<TowerData>
	{
		public Loading () {}
		public static Loading Inst = new Loading();
		
		public override bool Enter(TowerData t)
		{
			Instantiate(t.m_FadeImage);
			t.m_Timer = 0.4f;
			return false;
		}
		
		public override bool Execute(TowerData t)
		{
			// Counts down only while time remains; the load below fires once the value has dropped
			// under zero.
			if(t.m_Timer > 0) t.m_Timer -= Time.deltaTime;
			
			if(t.m_Timer < 0) Core.LoadLevel(t.m_NextLevelName);
			return true;
		}
		
		public override bool Exit(TowerData t)
		{
			return true;
		}
	}
}
