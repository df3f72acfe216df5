using UnityEngine;

/// <summary>
/// Simple window.
/// </summary>
[AddComponentMenu("Game/Common/SimpleWindow")]
public class SimpleWindow : MonoBehaviour {
	
	/// <summary>
	/// The window identifier.
	/// </summary>
	public int m_WindowID = 200;
	
	/// <summary>
	/// The window pic.
	/// </summary>
	public Texture m_WindowPic;
	/// <summary>
	/// The background image.
	/// </summary>
	public Texture m_bakIma;
	
	/// <summary>
	/// if true, the window is in the front of other window
	/// </summary>
	protected bool m_IsFront;
	/// <summary>
	/// The force front.
	/// </summary>
	protected bool m_ForceFront = true;
	/// <summary>
	/// The window speed.
	/// </summary>
	protected float m_WndSpeed = 2000f;
	protected float m_starty;
	/// <summary>
	/// The fade speed.
	/// </summary>
	protected float m_fadeSpeed = 1f;
	protected float m_alpha;
	protected float m_POSY;
	/// <summary>
	/// The user interface scale.
	/// </summary>
	protected float m_UIScale = 1;
	/// <summary>
	/// The width of the window.
	/// </summary>
	protected float  m_wndWidth =1;
	/// <summary>
	/// The height of the window.
	/// </summary>
	protected float m_wndHeight = 1;
	protected float m_wndX;
	protected float m_wndY;
	
	/// <summary>
	/// The GUI window.
	/// </summary>
	public GUIStyle m_GUIWindow;
	public GUISkin m_Skin;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// The window starts one picture height above its resting offset m_POSY and slides down;
		// m_WindowPic must be assigned before Awake.
		m_starty = 0-m_WindowPic.height;
		SetUIScale();
	}
	
	/// <summary>
	/// Updates the window.
	/// </summary>
	private void Update()
	{
		OnUpdate();
	}
	
	/// <summary>
	/// Slides the window in and fades the background.
	/// </summary>
	protected virtual void OnUpdate()
	{
		
		if (m_starty < m_POSY)
		{
			// Moves m_WndSpeed pixels per second and clamps to m_POSY: at 2000 and 60 fps that is
			// about 33 px per frame.
			m_starty = m_starty + m_WndSpeed*Time.deltaTime;
			if (m_starty > m_POSY)
				m_starty = m_POSY;
		}
		
		// Backdrop alpha rises by m_fadeSpeed per second and caps at 0.8, so it never becomes
		// fully opaque; at 1 per second the cap is reached after 0.8 s.
		m_alpha = m_alpha + m_fadeSpeed*Time.deltaTime;
		if (m_alpha >= 0.8f)
			m_alpha = 0.8f;
	
	}
	
	/// <summary>
	/// Raise the GU event.
	/// </summary>
	private void OnGUI()
	{
		OnMyGUI();
	}
	
	/// <summary>
	/// Sets the user interface scale.
	/// </summary>
	//class methods
	protected virtual void SetUIScale()
	{
		//Adjust the UI scale to the resolution width
		m_UIScale = (float)Screen.width/1024;
		// Scale is screen width over 1024, capped at 1: 800 px gives 0.78125 and 2048 px gives 1.
		if(m_UIScale > 1)
			m_UIScale = 1;
	}
	
	/// <summary>
	/// Sets up the GUI.
	/// </summary>
	protected virtual void SetupGUI()
	{
		// Below half scale, meaning screens narrower than 512 px, the window fills the whole
		// screen instead of scaling the picture.
		if(m_UIScale < 0.5f)
		{
			m_wndWidth = Screen.width;
			m_wndHeight = Screen.height;
		}
		else
		{
			m_wndWidth = m_WindowPic.width * m_UIScale;
			m_wndHeight = m_WindowPic.height * m_UIScale;
		}
	}
	
	/// <summary>
	/// Raises the GUI event (virtual).
	/// </summary>
	protected virtual void OnMyGUI()
	{
		SetupGUI();
		
		// Two IMGUI windows are drawn, the backdrop with m_WindowID and the window with
		// m_WindowID+1, so that next ID must not be used by another window.
		GUI.Window(m_WindowID, new Rect(0,0,Screen.width,Screen.height),BlackBackWnd,string.Empty,m_GUIWindow);
		
		m_wndX = Screen.width/2-m_wndWidth/2;
		m_wndY = Screen.height/2-m_wndHeight/2+m_starty;
		GUI.Window(m_WindowID+1,new Rect(Screen.width/2-m_wndWidth/2,Screen.height/2-m_wndHeight/2+m_starty,m_wndWidth,m_wndHeight),OnMyWindow,string.Empty,m_GUIWindow);
		
		// The backdrop is raised first and then the window, which leaves the window on top.
		if(m_ForceFront)
		{
			GUI.BringWindowToFront(m_WindowID);
			GUI.BringWindowToFront(m_WindowID+1);
		}
	}
	
	/// <summary>
	/// Blacks the back window.
	/// </summary>
	protected virtual void BlackBackWnd(int id)
	{
		// This alpha fades the backdrop; OnMyWindow sets GUI.color back to opaque for the window.
		GUI.color = new Color (1.0f,1.0f,1.0f,m_alpha);
		if(m_bakIma != null)
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),m_bakIma,ScaleMode.StretchToFill,true);
	}
	
	/// <summary>
	/// Raises my window event.
	/// </summary>
	protected virtual void OnMyWindow(int id)
	{
		GUI.color = new Color (1.0f,1.0f,1.0f,1f);
		GUI.DrawTexture(new Rect(0,0,m_wndWidth,m_wndHeight),m_WindowPic,ScaleMode.ScaleToFit);
	}
	
	/// <summary>
	/// Sets to background.
	/// </summary>
	public void SetToBackground()
	{
		// m_ForceFront is cleared first, otherwise OnMyGUI would bring both windows forward again
		// on the next GUI pass.
		m_ForceFront = false;
		GUI.BringWindowToBack(m_WindowID+1);
		GUI.BringWindowToBack(m_WindowID);
	}
}
