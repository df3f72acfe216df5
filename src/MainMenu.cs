/*
 * Drives the title screen through a StateMachine<MainMenu>: MainMenuReady opens the login picker,
 * MainMenuMain runs the interactive menu, MainMenuHelp parks the menu while a popup is open, and
 * MainMenuLoading fades out before loading a scene. Start builds the title and GUIButtons once
 * through CreateMenuGUI. Each frame MainMenuMain.Execute calls UpdateMenuGUI, which animates the
 * title and login button and turns the index of a hit button into an action. Buttons 0-3 form the
 * first page and 4 onward the second, swapped via m_MenuState. The static Inst lets popups such as
 * the login picker put the menu back into MainMenuMain.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	
	public GUISkin m_skin;
	public GameObject m_LoginPrefab;
	public GameObject m_ArcadePrefab;
	
	public Texture m_TitlePrefab;
	/// <summary>
	/// Transform of the title texture, slid down by UpdateMenuGUI.
	/// </summary>
	protected Transform m_TitleImage = null;
	
	public GameObject[] m_ButtonPrefabs;
	
	protected GUIButton[] m_Buttons;

	public GameObject[] m_GameCenterPrefabs;
	
	protected GUIButton[] m_GameCenterButtons;
	
	public Texture m_Backgound;
	
	public GameObject m_FadeImage;
	/// <summary>
	/// Serves as the title's current Y as well as its start; UpdateMenuGUI decreases it in place
	/// until it equals m_TitleTargetY.
	/// </summary>
	public float m_TitleStartY = 1.2f;
	public float m_TitleTargetY = 0.8f;
	public float m_TitleSpeed = 1.0f;
	 
	
	public static MainMenu Inst = null;
	/// <summary>
	/// Scene name that MainMenuLoading loads once its countdown runs out.
	/// </summary>
	protected string m_NextLevelName = string.Empty;
	
	public StateMachine<MainMenu>	m_state;
	/// <summary>
	/// Counted down on each call to MainMenuMain.Enter, which returns false only once it reaches
	/// zero; it stays at zero afterwards, so later entries return false at once.
	/// </summary>
	protected float m_StartTimer = 0.2f;
	
	
	/// <summary>
	/// Fade countdown for MainMenuLoading, set to 0.4 on entry.
	/// </summary>
	protected float m_Timer;
	
	/*
	 * Windows Prefabs
	 */
	
	public GameObject m_HelpWindow;
	public GameObject m_AboutWindow;
	public GameObject m_SetupWindow;
	
	protected int m_MenuState = 0; // 0 main, 1 game start menu
	
	protected float m_LoginButtonTargetY = 0.0f;
	/// <summary>
	/// The login button's drawn Y, which slides toward m_LoginButtonTargetY; OnGUI recomputes that
	/// target on each pass.
	/// </summary>
	protected float m_LoginButtonY = 0.0f;
	
	public class MainMenuReady : State<MainMenu>
	{
		public static MainMenuReady Inst = new MainMenuReady();
		
		public override bool Enter( MainMenu t )
		{
			// No user is logged in yet, so the login picker is spawned straight away.
			Instantiate( t.m_LoginPrefab );
				
			return false;
		}
		 
	}
	
	
	private void Start()
	{
		Inst = this;
		
		m_state = new StateMachine<MainMenu>( this );
		
		// Without a current user name the menu starts by opening the login picker; otherwise it
		// goes straight to the main menu.
		if( GameData.UserName.Length <= 0 )
		{
			m_state.SetState( MainMenuReady.Inst );
		}
		else
		{
			m_state.SetState( MainMenuMain.Inst );
		}
		
		CreateMenuGUI();
		
		// Screen.height puts the login button just below the visible area, from where
		// UpdateMenuGUI slides it up.
		m_LoginButtonY = Screen.height;
	}
	
	private void OnApplicationQuit()
	{
		UnityIOSKit.ReleaseGameCenterManager();
	}
	
	public class MainMenuMain : State<MainMenu>
	{
		public static MainMenuMain Inst = new MainMenuMain();
		
		public override bool Enter( MainMenu t )
		{
			// Each call subtracts the frame time, so the default 0.2 s lasts about 12 frames at 60
			// fps.
			t.m_StartTimer-=Time.deltaTime;
			
			if(t.m_StartTimer <= 0.0f)
			{
				t.m_StartTimer = 0.0f;
				return false;
			}
			
			return true;
		}
		public override bool Execute( MainMenu t )
		{
			
			t.UpdateMenuGUI();
			 
			return true;
		}
		public override bool Exit( MainMenu t )
		{
			return true;
		}
	}
	
	
	/*
	 * state to popup help, about and setup windows
	 * 
	 */
	
	public class MainMenuHelp : State<MainMenu>
	{
		/// <summary>
		/// Has no overrides; it only marks that a popup is open, and since UpdateMenuGUI is called
		/// only from MainMenuMain.Execute and OnGUI draws the login button only in MainMenuMain,
		/// both stop here.
		/// </summary>
		public static MainMenuHelp Inst = new MainMenuHelp();
		
	}
	
	public class MainMenuLoading : State<MainMenu>
	{
		public static MainMenuLoading Inst = new MainMenuLoading();
		
		public override bool Enter( MainMenu t )
		{
			Instantiate(t.m_FadeImage);

			// The fade overlay gets 0.4 seconds before the next scene is requested.
			t.m_Timer = 0.4f;
			return false;
		}
		
		
		public override bool Execute( MainMenu t )
		{
			if( t.m_Timer > 0.0f )
			{    
				t.m_Timer -=Time.deltaTime;
			}
			
			// Once the countdown passes below zero, the music stops and Core.LoadLevel is asked
			// for the stored scene name.
			if( t.m_Timer < 0.0f )
			{
 
				t.audio.Stop();
				
				Core.LoadLevel( t.m_NextLevelName );
				
			}
			
			
			return true;
		}
		public override bool Exit( MainMenu t )
		{
			return true;
		}
	}
	
	protected void CreateMenuGUI()
	{
		// Scale is the screen height relative to 768, capped at 1, and any value below 0.5 becomes
		// 0.42; e.g. 480 px gives 0.625 and 320 px gives 0.42.
		float scale = (Screen.height/768f);
		
		if( scale > 1 )
		{
			scale = 1;
		}
		else if( scale < 0.5)
		{
			scale = 0.42f;
		}
		
		// The title uses the raw height ratio rather than the clamped scale.
		m_TitleImage = Core.CreateGUITexture( m_TitlePrefab, Screen.height/768f, true ).transform;
		
		m_TitleImage.position = new Vector3( 0.5f, m_TitleStartY , 1.0f );
		
		Vector3 pos = new Vector3( 0.5f, 0.62f, 1.0f );
		
		// Spacing in viewport units is the first button's skin height times scale over screen
		// height; e.g. 100 px at 0.625 on a 480 px screen gives about 0.13.
		float deltaY = m_ButtonPrefabs[0].GetComponent<GUIButton>().m_ButtonSkin[0].height*scale/Screen.height;
		
		m_Buttons = new GUIButton[ m_ButtonPrefabs.Length ];
		for( int i = 0; i < m_ButtonPrefabs.Length; i ++ )
		{
			m_Buttons[i] = GUIButton.CreateButton( m_ButtonPrefabs[i], pos );
			
			m_Buttons[i].Ini();
 
			m_Buttons[i].SetScale(scale);
			
			pos.y -= deltaY*1.0f;
		
		 
			// After the fourth button the column restarts at 0.62, so buttons 4 onward stack in
			// the same places as 0-3 and start hidden.
			if( i == 3)
			{
				pos.y = 0.62f;
			}
			
			if( i > 3)
			{
				m_Buttons[i].Show( false );
			}
			
		}
		
		
		GameObject BackImage = Core.CreateGUITexture( m_Backgound, Screen.width/1024f, false );
		BackImage.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
	}
	protected void UpdateMenuGUI()
	{
		// The title slides down at m_TitleSpeed viewport units per second and clamps at the
		// target.
		if( m_TitleStartY > m_TitleTargetY)
		{
			m_TitleStartY -= ( m_TitleSpeed*Time.deltaTime );
			if( m_TitleStartY < m_TitleTargetY)
			{
				m_TitleStartY = m_TitleTargetY;
			}
			Vector3 pos = m_TitleImage.position;
			pos.y = m_TitleStartY;
			
			m_TitleImage.position = pos;
		}
		
		if( m_MenuState == 0 && m_LoginButtonY > m_LoginButtonTargetY)
		{
			// The login button rises 500 pixels per second per unit of m_TitleSpeed, only on the
			// first page.
			m_LoginButtonY -= ( m_TitleSpeed*500.0f*Time.deltaTime );
			if( m_LoginButtonY < m_LoginButtonTargetY)
			{
				m_LoginButtonY = m_LoginButtonTargetY;
			}
		}
		
		
		for(int i=0; i<m_Buttons.Length; i++)
		{
			m_Buttons[i].UpdateTurnOutAnimation();
		}
		
		int nHit = -1;
		// Every button is polled each frame; if several report a hit, the last one's value wins.
		for( int i = 0; i < m_Buttons.Length; i ++ )
		{
			int nRetVal = m_Buttons[i].UpdateState();
			if( nRetVal >= 0 ) // if hit
			{
				nHit = nRetVal;
			}
		}
		
		
		if( nHit < 0 )
		{
			return;
		}
		
		if(GameData.EnableSound)
		{
			audio.PlayOneShot(m_ButtonSound);
		}
		if( m_MenuState == 0 )
		{
		//	0	Start
		//	1	Help
		//	2	About
		//	3	Exit
		//	4	World Map
		//	5	Continue
		//	6	Setup
		//	7	Back
			
			if( nHit == 0 )
			{
				
				m_MenuState = 1;
				
				for( int iLoop = 0; iLoop < m_Buttons.Length; iLoop++ )
				{
					// Button 5 (Continue) is disabled when GameData.IsContinue is 0.
					if( iLoop == 5 && GameData.IsContinue == 0)
					{
						m_Buttons[iLoop].SetActiv( false );
					}
					else
					{
						m_Buttons[iLoop].SetActiv( true );
					}
					m_Buttons[iLoop].ResetTurnAnimation();
					
					if( iLoop < 4 )
					{
						m_Buttons[iLoop].Show( false );
					}
					else
					{
						m_Buttons[iLoop].Show( true );
					}
					
					// Resetting the login button to the screen bottom makes it slide in again when
					// the first page returns, since OnGUI hides it on the second page.
					m_LoginButtonY = Screen.height;
				}
				
			}
			else if( nHit == 1 )
			{
				// Popups are instantiated and the menu parked in MainMenuHelp until something sets
				// the state back.
				GameObject.Instantiate( m_HelpWindow );
				m_state.SetState( MainMenuHelp.Inst );
			}
			else if( nHit == 2)
			{
				GameObject.Instantiate( m_AboutWindow );
				m_state.SetState( MainMenuHelp.Inst );
			}
			else if( nHit == 3 )
			{
				Application.Quit(); 
			}
			
		}
		else
		{
			
			if( nHit == 4 )
			{
				m_NextLevelName = "WorldMap";
				m_state.SetState( MainMenuLoading.Inst );
			}else if( nHit == 5 )
			{
				// Continue loads SP_ followed by the saved level number, e.g. SP_3 for level 3,
				// and flags PlayerController to continue.
				m_NextLevelName = "SP_"+GameData.LevelNumber;
				GameManager.LevelNum = GameData.LevelNumber;
				PlayerController.ISCONTINUE = true;
				m_state.SetState( MainMenuLoading.Inst );
			}
			else if(nHit == 6)
			{
				GameObject.Instantiate( m_SetupWindow );
				m_state.SetState( MainMenuHelp.Inst );
			}
			else if(nHit == 7)
			{
				m_MenuState = 0;
				
				for( int iLoop = 0; iLoop < m_Buttons.Length; iLoop++ )
				{
					m_Buttons[iLoop].ResetTurnAnimation();
					
					if( iLoop < 4 )
					{
						m_Buttons[iLoop].Show( true );
					}
					else
					{
						m_Buttons[iLoop].Show( false );
					}
				}
				
			}
			
		}
	}
 
	// Update is called once per frame
	void Update () 
	{
 
		
		m_state.UpdateState();
		
		// Music loops except during the fade-out to a new level, and is stopped when music is
		// disabled.
		if ( GameData.EnableMusic )
		{
			
			if( !m_state.IsState(MainMenuLoading.Inst) )
			{
				Core.LoopMusic( audio, m_Music );
			}
		}
		else
		{
			if( audio.isPlaying )
			{
				audio.Stop();
			}
		}
 
	}

	
	public	AudioClip m_Music;
	public	AudioClip m_ButtonSound;
	
 
	 
	// draw on GUI screen
	
	void OnGUI()
	{
		GUI.skin = m_skin;
		GUI.Label( new Rect( 10, 10, 200, 100 ), "V1.01");
		
		// Nothing else is drawn on the second page, so the login button appears only on the first.
		if( m_MenuState == 1)
			return;
		
		float scale = (Screen.height/768f);
		
		// Unlike CreateMenuGUI, scale is not capped at 1 here, so on tall screens the login button
		// is drawn larger than its texture.
		if( scale < 0.5)
		{
			scale = 0.42f;
		}
	    
		float butWidth = GUI.skin.GetStyle("Login").normal.background.width*scale;
		float butHeight = GUI.skin.GetStyle("Login").normal.background.height*scale;
		
		float butX = Screen.width*0.5f-butWidth*0.5f;
		float butY = Screen.height - butHeight -1;
		
		// The target is refreshed on every pass so UpdateMenuGUI slides toward the current bottom
		// edge.
		m_LoginButtonTargetY = butY;
		
		if( !m_state.IsState( MainMenuMain.Inst ) )
			return;
		
		// The button shows the current user name; pressing it reopens the picker and parks the
		// menu in MainMenuHelp.
		if( GUI.Button( new Rect(butX,m_LoginButtonY,butWidth,butHeight), GameData.UserName, "Login" ) )
		{
			Instantiate( m_LoginPrefab );
			
			m_state.SetState( MainMenuHelp.Inst );
			
			if(GameData.EnableSound)
			{
				audio.PlayOneShot(m_ButtonSound);
			}
		}
	}
	
}
