/*
 * Shows the pause screen. It uses the same MAIN and LOADING state machine and delayed scene load
 * as the game-over window, and adds sound and music toggles, a saved-wave notice and a close
 * button. Start stores the current time scale and forces it to 1. The close button switches
 * GameManager back to its MAIN state, restores the stored scale and destroys this window, while
 * the other three buttons go through LOADING.
 */
using UnityEngine;

[AddComponentMenu("Game/GUI/Window/GamePauseWindow")]
public class GamePauseWindow : SimpleWindow
{
	public Texture m_UIPause;
	public GameObject m_FadeInObj;
	public StateMachine<GamePauseWindow> m_state;
	
	private float m_butWidth;
	private float m_butHeight;
	
	
	private float m_damageState;
	private string m_NextLevel=string.Empty;
	
	private string txt=string.Empty;
	private string m_damageText=string.Empty;
	
	/// <summary>
	/// Time scale in effect when the window opened; the close button restores it.
	/// </summary>
	private float m_TimeScale=1.0f;

	private void Start()
	{
		m_state=new StateMachine<GamePauseWindow>(this);
		m_state.SetState(GamePauseWindow.MAIN.Instance);
		m_TimeScale=Time.timeScale;
		// LOADING measures its 0.5-second delay with Time.time, which advances only while the time
		// scale is nonzero, so the scale is forced to 1 here.
		Time.timeScale=1.0f;
		
		if(!PlayerController.Inst.m_ArcadePlayMode)
		{
			// Saves here only outside arcade mode and only when IsContinue is above 0.
			if(GameData.IsContinue>0)
				GameData.SaveGameData();
		}
	}

	protected override void SetupGUI()
	{
		base.SetupGUI();
		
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
		m_state.UpdateState();
	}
	private void OnGUI()
	{
		GUI.skin=m_Skin;
		if(m_state.IsState(GamePauseWindow.LOADING.Instance))
			return;
		
		OnMyGUI();
	}
	
	protected override void OnMyWindow(int id)
	{
		base.OnMyWindow(id);
		
		if(GameData.IsContinue>0)
		{
			// WaveNumber is displayed plus one, so a stored 4 shows as wave 5.
			int WaveLabel=GameData.WaveNumber+1;
			GUI.color=new Color(1.0f,1.0f,0.2f);
			if(GameData.Language==0)
				GUI.Label(new Rect(0.0f,0.0f,m_wndWidth,m_wndHeight*0.4f),"游戏已保存至第("+WaveLabel.ToString()+")波!","MidAlignLabel");
			else if(GameData.Language==1)
				GUI.Label(new Rect(0.0f,0.0f,m_wndWidth,m_wndHeight*0.4f),"Saved up to wave("+WaveLabel.ToString()+")","MidAlignLabel");
			GUI.color=new Color(1.0f,1.0f,1.0f);
		}
		
		GUI.DrawTexture(new Rect(m_wndWidth*0.5f-m_UIPause.width*m_UIScale*0.5f,m_wndHeight*0.03f,m_UIPause.width*m_UIScale,m_UIPause.height*m_UIScale),m_UIPause,ScaleMode.StretchToFill);
		
		float offset=m_wndHeight*0.3f;
		float delta=m_wndHeight*0.1f;
		
		float onoffWidth=GUI.skin.toggle.normal.background.width;
		float onoffHeight=GUI.skin.toggle.normal.background.height;
		
		if(GameData.Language==0)//CH
		{
			// The toggles write straight into GameData on every GUI pass. The second toggle sits
			// two row steps, 20 percent of the height, below the first.
			GameData.EnableSound=GUI.Toggle(new Rect(m_wndWidth*0.5f,offset,onoffWidth,onoffHeight),GameData.EnableSound,"音效");
			offset+=delta*2;
			GameData.EnableMusic=GUI.Toggle(new Rect(m_wndWidth*0.5f,offset,onoffWidth,onoffHeight),GameData.EnableMusic,"音乐");
		}
		else if(GameData.Language==1)//EN
		{
			GameData.EnableSound=GUI.Toggle(new Rect(m_wndWidth*0.5f,offset,onoffWidth,onoffHeight),GameData.EnableSound,"Sound");
			offset+=delta*2;
			GameData.EnableMusic=GUI.Toggle(new Rect(m_wndWidth*0.5f,offset,onoffWidth,onoffHeight),GameData.EnableMusic,"Music");
		}
		
		
		float width=m_butWidth;
		float height=m_butHeight;
		
		float middle=m_wndHeight-m_wndHeight*0.1f-height*1.2f;
		
		if(GUI.Button(new Rect(m_wndWidth*0.1f+width*0.1f,middle,width,height),string.Empty,"return"))
		{
		
			m_NextLevel="MainMenu";
			m_state.SetState(GamePauseWindow.LOADING.Instance);
			
		}
		
		if(PlayerController.Inst.m_ArcadePlayMode)
			GUI.enabled=false;
		
		// Arcade mode disables only this world-map button; GUI.enabled is reset to true right
		// after it.
		if(GUI.Button(new Rect((m_wndWidth*0.25f)+width,middle,width,height),string.Empty,"ButHelp"))
		{
			m_NextLevel="WorldMap";
			m_state.SetState(GamePauseWindow.LOADING.Instance);
		}
		
		GUI.enabled=true;
		
		// Uses the same replay cost as the game-over window, 15 gold for each level beyond 43,
		// e.g. 30 at level 45.
		if(GameManager.LevelNum>43)
		{
			if(GameData.Gold<(GameManager.LevelNum-43)*15)
				GUI.enabled=false;
		}
		
		if(GUI.Button(new Rect(m_wndWidth*0.9f*0.75f-width,middle,width,height),string.Empty,"replay"))
		{		
			m_NextLevel=Application.loadedLevelName;	
			
			// Replay clears IsContinue first, so the save made after the gold charge also stores
			// it as 0.
			GameData.IsContinue=0;
			
			if(GameManager.LevelNum>43)
			{
				GameData.Gold-=(GameManager.LevelNum-43)*15;
				
				if(GameData.Gold<0)
					GameData.Gold=0;
				GameData.SaveGameData();
			}
			
			// Here the state switch comes after the gold charge; both happen in the same click.
			m_state.SetState(GamePauseWindow.LOADING.Instance);
			
		}
		GUI.enabled=true;
		
		if(GUI.Button(new Rect(m_wndWidth*0.9f-width*1.1f,middle,width,height),string.Empty,"CloseBut"))
		{
			GameManager.Inst.m_State.SetState(GameManager.MAIN.Instance);
			Time.timeScale=m_TimeScale;
			// Destroying the window ends its state machine, so no LOADING step follows a close.
			Destroy(gameObject);
		}
	}
	
	
	////////////////////////////////////////////////////////////////////////
	///////////////////////////////MAIN/////////////////////////////////////
	////////////////////////////////////////////////////////////////////////
	public class MAIN:State<GamePauseWindow>
	{
		public static MAIN Instance=new MAIN();
	
		public override bool Enter(GamePauseWindow t)
		{
			return false;
		}
		public override bool Execute(GamePauseWindow t)
		{
			// Calls the window's OnUpdate every frame while the window is idle.
			t.OnUpdate();
			return true;
		}
		public override bool Exit(GamePauseWindow t)
		{
			return false;
		}
	
	}
	
	////////////////////////////////////////////////////////////////////////
	///////////////////////////////LOADING///////////////////////////////////
	////////////////////////////////////////////////////////////////////////
	public class LOADING:State<GamePauseWindow>
	{
		public static LOADING Instance=new LOADING();
		
		private float oldtime;
		
		public override bool Enter(GamePauseWindow t)
		{
			oldtime=Time.time;
			t.SetToBackground();
			GameObject.Instantiate(t.m_FadeInObj);
			return false;
		}
		public override bool Execute(GamePauseWindow t)
		{
			// Once more than 0.5 seconds have passed since Enter, each Update requests loading
			// m_NextLevel until the scene changes.
			if(Time.time-0.5f>oldtime)
			{
				Application.LoadLevel(t.m_NextLevel);
			}
			return true;
		}
		public override bool Exit(GamePauseWindow t)
		{
			return false;
		}
	}
}
