/*
 * Shows a splash screen at startup, prepares saved data and then loads the main menu scene. Start
 * sets the frame rate and input options and creates the fade-out object. It then loads or
 * initialises user and game data and puts a StateMachine into StartLogo_Ready. Each Update drives
 * the machine, which waits 3 s, spawns the fade-in object, waits 0.5 s in StartLogo_Loading and
 * loads m_nextlevelname. OnGUI draws the splash image centred and scaled to the screen.
 */
using UnityEngine;

[AddComponentMenu("Game/Singleton/StartLogo")]
public class StartLogo : MonoBehaviour
{
	public Texture m_TitleImage;
	public Texture[] m_TitleImage2;
	string m_nextlevelname = "MainMenu";

	public GameObject m_FadeIn;
	public GameObject m_FadeOut;
	
	StateMachine<StartLogo> m_machine;
	
	public class StartLogo_Ready:State<StartLogo>{
		private const float showtime = 3f;
		private float time;
		public  static StartLogo_Ready Instance = new StartLogo_Ready();
		
		public override bool Enter (StartLogo t)
		{
			time = Time.time;
			return false;
		}
		
		public override bool Execute(StartLogo t)
		{
			// This passes once more than showtime seconds have elapsed since Enter stored time.
			if(Time.time-showtime>time){
				t.m_machine.SetState(StartLogo_Loading.Instance);
				Instantiate(t.m_FadeIn);
				return false;
			}
			else{
				return true;
			}
		}
		
		public override bool Exit (StartLogo t)
		{
			return false;
		}
	}
	
	public class StartLogo_Loading:State<StartLogo>{
		private const float showtime = 0.5f;
		
		private float time;
		
		public  static StartLogo_Loading Instance = new StartLogo_Loading();
		
		public override bool Enter (StartLogo t)
		{
			time = Time.time;
			return false;
		}
		
		public override bool Execute(StartLogo t)
		{		
			if(Time.time-showtime<time){
				return true;
			}

			Application.LoadLevel(t.m_nextlevelname);

				
			return false;
		}
		
		public override bool Exit (StartLogo t)
		{
			return false;
		}
	}
	
	
	protected float m_LoadPercent;
	
	protected float m_uiscale = 1f;
	
	protected float m_StateTimer = 3;
	protected int m_StateProgress = 1;
	protected float m_Alpha = 1;
	
	void Start () {

		Application.targetFrameRate = 60;
		Input.multiTouchEnabled =false;
		Instantiate(m_FadeOut);
		m_machine = new StateMachine<StartLogo>(this);
		m_machine.SetState(StartLogo_Ready.Instance);
		
		// The scale is relative to width and capped at 1: 800 px wide gives 0.78125 and 2048 px
		// gives 1, so the logo never exceeds its texture size.
		m_uiscale = Screen.width/1024f;
		if(m_uiscale>1)
			m_uiscale = 1;
		
		// If user data can't be read, both user and game data are initialised; game data is read
		// only when user data loaded.
		bool isuser = GameData.ReadUserData();
		if(!isuser)
		{
			GameData.IniUserData();
			GameData.IniAllData();
			Debug.Log("--- Load wrong user data ,ini all ---");
		}
		else
		{
			bool isgamedata = GameData.ReadGameData();
			if(!isgamedata)
			{
				GameData.IniAllData();
				Debug.Log("--- Load wrong game data ,ini all ---");
			}
		}
		GameData.Language = 1;
	}
	
	void OnApplicationQuit() {
	}
	
	void Update () {
		m_machine.UpdateState();
		
		
		
		// This counts m_StateTimer down from 3, and in its last second m_Alpha drops by one per
		// second. After that, progress becomes 1 and OnGUI switches to m_TitleImage.
		if(m_StateProgress==0){
			m_StateTimer-=Time.deltaTime;
			if(m_StateTimer<0)
			{
				m_StateProgress = 1;
			}
			else
			{
				if(m_StateTimer < 1)
				{
					m_Alpha -= Time.deltaTime*1;
				}
			}
		}
	}
	
	void OnGUI () {
		if(m_StateProgress==0)
		{
			int sel = 0;
			float scale = 1f;
            // One of four textures is picked by resolution. Up to 801 px wide uses index 0 at
            // width/800, floored at 0.6 (400 px gives 0.6); up to 1025 uses index 1 at width/1024.
            // Wider screens are decided by height: index 2 at height/720 up to 721, otherwise
            // index 3 at height/800.
            if (Screen.width <= 801)
            {
                sel = 0;
                scale = Screen.width / 800f;
                if (scale < 0.6f)
                {
                    scale = 0.6f;
                }
            }
            else if (Screen.width <= 1025)
            {
                sel = 1;
                scale = Screen.width / 1024f;
            }
            else if (Screen.height <= 721)
            {
                sel = 2;
                scale = Screen.height / 720f;
            }
            else if (Screen.height <= 801)
            {
                sel = 3;
                scale = Screen.height / 800f;
            }
            else 
            {
                sel = 3;
                scale = Screen.height / 800f;
            }

			
			GUI.color = new Color(1,1,1,m_Alpha);
			
			GUI.DrawTexture(new Rect(Screen.width*0.5f-m_TitleImage2[sel].width*scale*0.5f, Screen.height*0.5f-m_TitleImage2[sel].height*scale*0.5f,m_TitleImage2[sel].width*scale, m_TitleImage2[sel].height*scale), m_TitleImage2[sel],ScaleMode.ScaleToFit);
			
			GUI.color = new Color(0,0,0,0);
		}
		else
		{
			// The rect is centred: on 1024x768 with a 512x256 image at scale 1, x = 512 - 256 =
			// 256 and y = 384 - 128 = 256.
			GUI.DrawTexture(new Rect(Screen.width*0.5f-m_TitleImage.width*m_uiscale*0.5f, Screen.height*0.5f-m_TitleImage.height*m_uiscale*0.5f,m_TitleImage.width*m_uiscale, m_TitleImage.height*m_uiscale), m_TitleImage,ScaleMode.ScaleToFit);
		}
    }
}
