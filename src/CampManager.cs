/*
 * Runs the camp scene: a return button and clickable soldiers drive a small state machine. MAIN
 * polls input each frame, PAUSE opens an info window for the clicked actor, and Loading fades out
 * and loads WorldMap after 0.4 seconds. The static Inst set in Start lets the states and other
 * objects switch state through SetState and IsState. m_actorID and m_unlock are filled before
 * PAUSE is entered, so the info window can read them when it opens.
 */
using UnityEngine;

//////----------------------------------------------------
//////           menu　manager
/////////-------------------------------------------------
public class CampManager : MonoBehaviour
{
	public static CampManager Inst;
	
	public GUISkin		m_Skin;
	public Texture		m_Title;
	public GameObject	m_FadeIn;
	public GameObject	m_InfoWindow;
	
	public StateMachine<CampManager> m_State;
	
	string 		m_NextLevelName = "WorldMap";
	float 		m_Timer = 0.4f;
	
	public LayerMask	m_RayLayer;
	/// <summary>
	/// While false, one mouse release is swallowed and re-arms it instead of raycasting.
	/// </summary>
	private bool		m_CanRay = true;//mouseup
	private GameCamera	m_Camera;
	
	public GameObject[] m_SmallButtons;
	protected GUIButton[] m_Buttons;
	internal ActorInfoWindow.ActorID m_actorID;
	internal bool m_unlock;
	
	/// <summary>
	/// Seconds left to show the "click a character" hint; counted down in Update.
	/// </summary>
	float m_AniX = 5;
	void Awake(){
	}
	
	void Start()
	{
		Inst = this;
		m_State = new StateMachine<CampManager>(this); 
		m_State.SetState(MAIN.Instance);
		
		m_Camera = Camera.main.GetComponent<GameCamera>();
		
		m_Buttons = new GUIButton[m_SmallButtons.Length];
		
		float t_scale = Screen.width/1024f;
		if(t_scale <0.5f)
			t_scale = 0.5f;
		for(int i = 0; i<m_SmallButtons.Length;i++)
		{
			 GameObject go = (GameObject)Instantiate(m_SmallButtons[i]);
			m_Buttons[i] = go.GetComponent<GUIButton>();
			m_Buttons[i].Ini();
			m_Buttons[i].SetScale(t_scale);
		}
		// The first prefab in m_SmallButtons is the return button; the others keep the position
		// set by Ini.
		m_Buttons[0].SetPosition(new Vector3(0.92f,0.01f,1)); //return
	}

	void OnApplicationQuit()
	{
		UnityIOSKit.ReleaseGameCenterManager();
	}
	
	void Update()
	{
		m_State.UpdateState();
		if (m_AniX > 0)
		{
			m_AniX -= Time.deltaTime;
			if (m_AniX < 0)
				m_AniX = 0;
		}
	}
	
	void OnGUI()
	{
		GUI.skin = m_Skin;
		
		if (m_AniX > 0)
		{
			string t_ViewInfo = "点击角色或道具查看信息";
			if(GameData.Language == 1)
				t_ViewInfo ="Click on a character or weapon to see description";
			GUI.Label(new Rect(0,Screen.height * 0.45f, Screen.width, Screen.height), t_ViewInfo,"MidAlignLabel");
		}
		
		//UI屏幕适应处理
		float t_scale = Screen.width/1024f ;
		if( t_scale > 1)
			t_scale = 1;
		else if(t_scale < 0.5f)
			t_scale = 0.5f;
		
		// Clamped to the range 0.5 to 1, then reduced by 0.3, giving a range of 0.2 to 0.7.
		t_scale -=0.3f;
		
		//Draw Logo...............
		GUI.DrawTexture(new Rect(5,5, m_Title.width,m_Title.height ), m_Title);
		
	}
	
	
	void UpdateMainControl()
	{
		// The return button wins over any click on the scene in the same frame.
		if(m_Buttons[0].UpdateState()>=0)
		{
			m_State.SetState(Loading.Inst);
			return;
		}
		//Update Control
		Vector3	touchPos;
		touchPos = new Vector3();
		bool onTouchUp = false; 
		bool onTouching = false;	
		bool onTouchDown = false;
		float deltaX = 0;
		float deltaY = 0;
		//build-in test
		deltaX = Input.GetAxis("Mouse X");//模拟操纵杆转向
		deltaY = Input.GetAxis("Mouse Y");
		
		//click
		onTouchUp= Input.GetMouseButtonUp(0) ;
		
		//on touching
		onTouching = Input.GetMouseButton(0);
		
		//on down
		onTouchDown = Input.GetMouseButtonDown(0);
		
		touchPos = Input.mousePosition;
		if (onTouchUp && !m_CanRay)
		{			
			m_CanRay = true;
			return;
			
		}
		else if (!onTouchUp)
			return;
		// Any mouse movement during the release frame counts as a drag, and the click is ignored.
		if(deltaX != 0 || deltaY != 0)//画出屏幕了
			return;
		
		Ray ray = Camera.main.ScreenPointToRay(touchPos);
		RaycastHit Hit;
		// Casts up to 1000 units against m_RayLayer only; on a miss Hit.collider stays null and
		// the tag test below fails.
		Physics.Raycast(ray, out Hit, 1000, m_RayLayer);
		float tap_x = (int)Hit.point.x;	
		float tap_z = (int)Hit.point.z;
		
		// Only colliders tagged "Guards" open the info window; their SoliderData provides the
		// actor id and whether it is unlocked.
		if(Hit.collider!=null && Hit.collider.tag.CompareTo("Guards") == 0)
		{
			SoliderData sd = Hit.collider.GetComponent<SoliderData>();
			if (sd.m_unlock)
			{
				m_actorID = sd.m_actorID;
				m_State.SetState(PAUSE.Instance);
				m_unlock = true;
			}
			else
			{
				m_actorID = sd.m_actorID;
				m_State.SetState(PAUSE.Instance);
				m_unlock = false;
			}
		}
	}
	public static void SetState(State<CampManager> stateinstance)
	{
		Inst.m_State.SetState(stateinstance);
	}
	public static bool IsState(State<CampManager> stateinstance)
	{
		return Inst.m_State.IsState(stateinstance);
	}
	
	public class MAIN : State<CampManager>
	{
		public static MAIN Instance = new MAIN(); 
		public override bool Enter(CampManager t)
		{
			return false;
		}
		
		public override bool Execute(CampManager t)
		{
			t.UpdateMainControl();
			return true;
		}
	}
	
	public class PAUSE : State<CampManager>
	{
		public static PAUSE Instance = new PAUSE(); 
		/// <summary>
		/// Creates the info window on entry; Execute does no input handling, so clicks in the camp
		/// are ignored until the state is changed through SetState.
		/// </summary>
		public override bool Enter(CampManager t)
		{
			GameObject go = (GameObject)Instantiate(t.m_InfoWindow);
			return false;
		}
		
		public override bool Execute(CampManager t)
		{
			return true;
		}
	}
	
	public class Loading : State<CampManager>
	{
		
		public static Loading Inst= new Loading();
		public override bool Enter(CampManager t)
		{  
			// Fades out, resets the 0.4-second delay and stops the music before the scene switch.
			Instantiate(t.m_FadeIn);
			t.m_Timer = 0.4f; 
			t.audio.Stop();
			return false;
		}
		public override bool Execute(CampManager t)
		{
			if (t.m_Timer > 0)
				t.m_Timer -= Time.deltaTime;
			// The level loads only after the timer has passed below zero, i.e. on a frame after
			// the fade started.
			if (t.m_Timer < 0)
			{
				Core.LoadLevel(t.m_NextLevelName);
			}
			
			return true;
		}
		
		public override bool Exit(CampManager t)
		{
			return true;
		}
	}
}
