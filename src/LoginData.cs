/*
 * Runs the account picker as a three-screen state machine (MAIN list, INPUT new name, DEL confirm)
 * that Start creates and OnGUIFunc inspects on each GUI pass to decide what to draw. The states'
 * own Enter, Execute and Exit do almost nothing beyond MAIN's touch-drag scrolling; every screen
 * change comes from a button press inside OnGUIFunc. Those presses read and change the user list
 * and the current user name kept in GameData. Leaving the picker destroys m_Parent and puts
 * MainMenu.Inst back into its main state, so that instance must exist by then.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

 
public class LoginData : HelpData 
{

	 /// <summary>
	 /// Drawn over the row whose name equals the current GameData.UserName in the MAIN list.
	 /// </summary>
	 public Texture m_UIHighlight;
	 protected StateMachine<LoginData> m_loginstate;
	 /// <summary>
	 /// True only when Start found no users; the first account created then closes the picker
	 /// straight into the main menu instead of returning to the list.
	 /// </summary>
	 protected bool m_firstTimeToPlay;
	 /// <summary>
	 /// Text of the INPUT screen's field; it persists between GUI passes and is not cleared after
	 /// an account is created.
	 /// </summary>
	 private string m_userName = string.Empty;
	 /// <summary>
	 /// Name picked by a row's Delete button; the DEL screen shows it and passes it to
	 /// GameData.RemovewUser, and both DEL buttons reset it to empty.
	 /// </summary>
	 private string m_delName = string.Empty;
	 /// <summary>
	 /// Index of the row last clicked, or of the newest account right after creation.
	 /// </summary>
	 private int m_SelectID = -1;
	 /// <summary>
	 /// Snapshot of GameData.UserName taken in Start; the close button compares against it to
	 /// decide whether game data must be read for a newly chosen user.
	 /// </summary>
	 private string m_lastName = string.Empty;
	 /// <summary>
	 /// Scroll offset shared by GUI.BeginScrollView in OnGUIFunc and the touch-drag handling in
	 /// MAIN.Execute.
	 /// </summary>
	 private Vector2 m_scroll = new Vector2(); 
	
	private void Start()
	{
		
		m_loginstate = new StateMachine<LoginData>(  this );
		
		// With no stored users the picker opens directly on account creation and marks a first
		// run; otherwise it opens on the list.
		if(GameData.UserCount == 0)
		{
			m_loginstate.SetState( INPUT.Instance );
			
			m_firstTimeToPlay = true;
		}
		else
		{
			m_loginstate.SetState( MAIN.Instance );
		}
		m_lastName = GameData.UserName;

		
		
	}
	
	
	/*
	*  Main loop that controls states
	*/
	
	 
	private void Update()
	{
		// Only MAIN's Execute does work of its own here: it applies touch drags to the scroll
		// offset.
		m_loginstate.UpdateState();
	}
	
	
	 

	
	/*
	 * INPUT state, to input the user name to create a new account
	*/
	
	public class INPUT : State<LoginData>
	{
		/// <summary>
		/// Shared singleton; OnGUIFunc picks the screen to draw by passing these Instance fields to
		/// IsState.
		/// </summary>
		public static INPUT Instance = new INPUT();
	 
		public override bool Enter(LoginData t) 
		{
		  
			return false;
		}
		public override bool Execute(LoginData t) 
		{
			return true;
		}
		public override bool Exit(LoginData t) 
		{
			return false;
		}
	}
	
	/*
	 * DEL state, to confirm deleting an account
	*/
	
	public class DEL : State<LoginData>
	{
		public static DEL Instance = new DEL();
	 
		public override bool Enter(LoginData t) 
		{
		  
			return false;
		}
		public override bool Execute(LoginData t) 
		{
			return true;
		}
		public override bool Exit(LoginData t) 
		{
			return false;
		}
	}
	
	/*
	 * Main state, to select a account, or create a new account
	*/
	
	public class MAIN : State<LoginData>
	{
		public static MAIN Instance = new MAIN();
	 
		public override bool Enter(LoginData t) 
		{
		  
			return false;
		}
		public override bool Execute(LoginData t) 
		{
			// Only the first touch counts; its vertical movement since the last frame is added to
			// the offset, e.g. deltaPosition.y of 12 moves m_scroll.y from 30 to 42.
			if(Input.touches.Length > 0)
			{
			     if(Input.touches[0].phase == TouchPhase.Moved)
			     {
			          float shift = Input.touches[0].deltaPosition.y;
			          t.m_scroll.y = t.m_scroll.y + shift;
			     }
			}
			return true;
		}
		public override bool Exit(LoginData t) 
		{
			return false;
		}
	}
	

	
	
	/*
 	* DRAW the login ui 
 	*/
	public override void OnGUIFunc( float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale) 
	{
		// Guards against drawing before Start has created the state machine.
		if( m_loginstate == null )
			return;
		
		// Buttons sit 1.2 button heights above a bottom margin of 10% of the window; e.g.
		// wndheight 600 and butHeight 50 give 600 - 60 - 60 = 480.
		float butY = wndheight-wndheight*0.1f-butHeight*1.2f;
		
		float textWidth = GUI.skin.textField.normal.background.width;
		float textHeight = GUI.skin.textField.normal.background.height;

		float tmpLeft = wndwidth*0.1f;
		// The first row's Y scales with screen width relative to 1024, so a 2048-wide screen
		// starts rows at 120, while rows stay 28 units apart.
		float tmpY = 60.0f*((float)Screen.width/1024.0f);
		
		float tmpYstep = 28.0f;
		
		// The shared 'list' style has its alignment changed in place and set back to MiddleLeft
		// after the create row.
		GUIStyle welcomeStyle = GUI.skin.GetStyle("list");

		if( m_loginstate.IsState( MAIN.Instance ) )
		{
			
			// At the user limit the heading and the create row are drawn disabled; GUI.enabled is
			// switched back on after the create row, so existing users stay selectable and
			// deletable.
			if( GameData.UserCount >= GameData.MAXUSER )
			{
				GUI.enabled = false;
			}
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.color = new Color(1.0f, 1.0f, 0.0f);
			if( GameData.Language == 0)
			{
				GUI.Label(new Rect(  0, wndheight*0.17f,wndwidth,50 ), "请选择或创建新的用户("+ GameData.UserCount +")");
			}
			else if( GameData.Language == 1)
			{
				GUI.Label(new Rect(  0, wndheight*0.17f,wndwidth,50 ), " Select or create a new account("+ GameData.UserCount +")");
			}
			GUI.color = new Color(1.0f, 1.0f, 1.0f);
			
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			
			int ShowNum = 15;
			
			Rect scrollRect = new Rect(10,wndheight*0.25f,wndwidth*0.9f,wndheight*0.45f);
			// Content height is fixed at 15 rows of 28 units (420), whatever the actual user
			// count.
			Rect contentRect = new Rect(10, wndheight*0.10f,wndwidth*0.72f,ShowNum*tmpYstep);
			
			m_scroll = GUI.BeginScrollView(scrollRect, m_scroll, contentRect);
			
			// Index -1 is the extra create-account row drawn before the real users 0 to
			// UserCount-1.
			for( int i=-1; i<GameData.UserCount; i++)
			{	
				if( i == -1)
				{
					GUI.color = new Color(0.0f, 1.0f, 0.0f);	
					//新用户
					welcomeStyle.alignment = TextAnchor.MiddleCenter;
					string tmpDesc = string.Empty;
					if( GameData.Language == 0)
					{
						tmpDesc = "(点击这里,创建新用户)";
					}
					else if( GameData.Language == 1)
					{
						tmpDesc = "(Click to create a new account)";
					}
					
					if( GUI.Button( new Rect( wndwidth*0.28f, tmpY,wndwidth*0.43f,tmpYstep), tmpDesc, "list" ) )
					{
						
						// Breaking out stops drawing further rows this pass, so color and
						// alignment are restored here because the resets below are skipped.
						m_loginstate.SetState( INPUT.Instance );
						
						GUI.color = new Color(1.0f, 1.0f, 1.0f);
						welcomeStyle.alignment = TextAnchor.MiddleLeft;
						break;
					}
					
					tmpY+=tmpYstep;
					 
					GUI.enabled = true;
					GUI.color = new Color(1.0f, 1.0f, 1.0f);
					welcomeStyle.alignment = TextAnchor.MiddleLeft;
				}
				else
				{
					GUI.color = new Color(1.0f, 1.0f, 0.5f);
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
					
					// Rows are numbered from 1 for display.
					GUI.Label( new Rect(tmpLeft, tmpY,100.0f, tmpYstep), (i+1).ToString()+".");

					GUI.skin.label.alignment = TextAnchor.UpperLeft;
					GUI.color = new Color(1.0f, 1.0f, 1.0f);
					
					GUI.color = new Color(1.0f, 1.0f, 0.5f);
					// A click makes that name the current user in GameData at once, and the
					// highlight below follows it in the same pass.
					if( GUI.Button( new Rect(tmpLeft+30.0f, tmpY,235.0f, tmpYstep), GameData.UserNames[i], "list" ) )
					{
						m_SelectID = i;
						GameData.UserName = GameData.UserNames[i];
		
					}
					
					GUI.color = new Color(1.0f, 1.0f, 1.0f);
					// The highlight texture is drawn after the button, on top of it.
					if( GameData.UserName.CompareTo( GameData.UserNames[i] ) == 0)
					{
						GUI.DrawTexture( new Rect(tmpLeft+30.0f, tmpY,235.0f, tmpYstep) ,m_UIHighlight);
					}
					
					GUI.color = new Color(1.0f, 0.1f, 0.10f);
					
					String tmpDesc = string.Empty;
					if( GameData.Language == 0)
					{
						tmpDesc = "(删除)";
					}
					else if( GameData.Language == 1)
					{
						tmpDesc = "(Delete)";
					}
					
					if( GUI.Button( new Rect(wndwidth*0.68f,tmpY,70.0f, tmpYstep), tmpDesc, "list") )
					{
						
						// Nothing is deleted yet; the name is held and the DEL screen asks for
						// confirmation.
						m_delName = GameData.UserNames[i];
						m_loginstate.SetState(DEL.Instance);
						break;
					}
					
					GUI.color = new Color(1.0f, 1.0f, 1.0f);
					tmpY+=tmpYstep;
				}
			}
			
			
			GUI.EndScrollView();
			
 
			GUI.enabled = true;
			// The close button needs at least one user and a non-empty current name.
			if( GameData.UserCount <=0 || GameData.UserName.Length <= 0)
			{
				GUI.enabled = false;
			}
			
			if( GUI.Button( new Rect(wndwidth*0.90f-butWidth*1.1f, butY,butWidth,butHeight), string.Empty, "CloseBut" ) )
			{
				// Only when the chosen user differs from the one active at Start is data reset and
				// read; if ReadGameData returns false, IniAllData is called again.
				if( m_lastName.CompareTo( GameData.UserName ) != 0)
				{
					GameData.IniAllData();
					
					bool suc = GameData.ReadGameData();
					
					if( !suc )//corrupted
					{
						GameData.IniAllData();
					}
				}
																		
				GameData.SaveUserData();

				// Destroying m_Parent removes the picker, and MainMenu is switched back to its
				// main state.
				UnityEngine.Object.Destroy( m_Parent );
				MainMenu.Inst.m_state.SetState( MainMenu.MainMenuMain.Inst);
			}
			
			GUI.enabled = true;
		}
		else if( m_loginstate.IsState( LoginData.INPUT.Instance ) )
		{
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.color = new Color(1.0f, 1.0f, 0.0f);
			
			if( GameData.Language == 0)
			{
				GUI.Label(new Rect(  0, wndheight*0.3f,wndwidth,50 ), "请输入用户名,创建一个新的用户");
			}
			else if( GameData.Language == 1)
			{
				GUI.Label(new Rect(  0, wndheight*0.3f,wndwidth,50 ), "Please enter a user name to create an account");				
			}
			
			GUI.color = new Color(1.0f, 1.0f, 1.0f);
			
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			
			// Typed names are limited to 10 characters.
			m_userName = GUI.TextField(new Rect( wndwidth*0.5f-textWidth*0.5f, wndheight*0.4f,  textWidth, textHeight ), m_userName, 10);
			
			// Cancel is disabled when no accounts exist, so there is no list to return to and a
			// first-time player has to create one.
			if( GameData.UserCount == 0 )
			{
				GUI.enabled = false;
			}
		 
			if( GUI.Button( new Rect(wndwidth*0.5f+butWidth*0.5f,butY,butWidth,butHeight), string.Empty, "CloseBut" ) )
			{
				m_loginstate.SetState( MAIN.Instance );
			}
			
			GUI.enabled = true;
			// OK is enabled only for a non-empty name that CompareTo finds equal to no existing
			// user name.
			if( m_userName.Length <=0)
			{
				GUI.enabled = false;
			}
			else
			{
				for(int i=0; i<GameData.UserCount; i++)
				{
					if( m_userName.CompareTo( GameData.UserNames[i] ) == 0)
					{
						GUI.enabled = false;
						break;
					}
				}
			}
			if( GUI.Button( new Rect(wndwidth*0.5f-butWidth*1.5f,butY,butWidth,butHeight), string.Empty, "but_ok" ) )
			{
				GameData.AddNewUser( m_userName );
				
				GameData.SaveUserData();
				
				Debug.Log("user count:"+GameData.UserCount);
				m_loginstate.SetState( MAIN.Instance );
				
				// The newest account is taken to be at index UserCount-1 after AddNewUser and
				// becomes the current user.
				m_SelectID = GameData.UserCount - 1;
				GameData.UserName = GameData.UserNames[m_SelectID];
				
				// On a first run the picker closes directly into the main menu instead of showing
				// the list.
				if( m_firstTimeToPlay )
				{
					m_firstTimeToPlay = false;
					
					UnityEngine.Object.Destroy( m_Parent );
					MainMenu.Inst.m_state.SetState( MainMenu.MainMenuMain.Inst);
				}
			}
			GUI.enabled = true;
		}
		else if( m_loginstate.IsState( LoginData.DEL.Instance ) )
		{
			GUI.color = new Color(1.0f, 1.0f, 0.5f);
			
			if( GameData.Language == 0)
			{
				GUI.Label(new Rect(0,0,wndwidth, wndheight*0.7f), "要永久删除用户   "+m_delName+"   吗?\n\n确定请按(O),返回请按(X)", "MidAlignLabel");
			}
			else if( GameData.Language == 1)
			{
				
				GUI.Label(new Rect(0,0,wndwidth, wndheight*0.7f), "Delete this account ( "+m_delName+ " ) permanently?\n\nClick (0) to confirm, (x) to cancel", "MidAlignLabel");
			}
			
			GUI.color = new Color(1.0f, 1.0f, 1.0f);
			
			// With no pending name the cancel button is disabled; GUI.enabled is restored before
			// OK, so OK stays clickable either way.
			if( m_delName.Length <=0)
			{
				GUI.enabled = false;
			}
			if( GUI.Button( new Rect(wndwidth*0.5f+butWidth*0.5f,butY,butWidth,butHeight), string.Empty, "CloseBut" ) )
			{
				m_delName = string.Empty;
				m_loginstate.SetState( MAIN.Instance );
			}
			
			GUI.enabled = true;
			
			if( GUI.Button( new Rect(wndwidth*0.5f-butWidth*1.5f,butY,butWidth,butHeight), string.Empty, "but_ok" ) )
			{
				// Deletion happens only on confirm, and the DEL screen then returns to the list.
				GameData.RemovewUser(m_delName);
				
				Debug.Log("user count:"+GameData.UserCount);
				m_loginstate.SetState( MAIN.Instance );
				
				
				m_delName = string.Empty;
			}
		}
	}
	
}
