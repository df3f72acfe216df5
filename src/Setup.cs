/*
 * Shows a settings window with a scaled title, sound and music toggles bound to GameData, and a
 * back button. Start puts a state machine into the single MAIN state, and Update runs it every
 * frame, which calls OnUpdate. OnGUI applies the window's skin before drawing. The back button
 * destroys this window and returns MainMenu to its main state.
 */
using UnityEngine;

public class Setup : SimpleWindow
{
	public Texture m_Title;
	public StateMachine<Setup> m_state;
	float m_butWidth;
	float m_butHeight;
	// Use this for initialization
	void Start()
    {
        m_state = new StateMachine<Setup>(this);
        m_state.SetState(MAIN.Instance);
    }	    
	protected override void SetupGUI()
	{		
		base.SetupGUI ();
		// Button size comes from the CloseBut style's background texture; below UI scale 0.6 it
		// shrinks to 60%, so a 200x100 texture becomes 120x60.
		m_butWidth = GUI.skin.GetStyle ("CloseBut").normal.background.width;
		m_butHeight = GUI.skin.GetStyle ("CloseBut").normal.background.height;
		if (m_UIScale < 0.6f) {
			m_butWidth = m_butWidth * 0.6f;
			m_butHeight = m_butHeight * 0.6f;		
		}
	}
	// Update is called once per frame
	void Update () {
        m_state.UpdateState();		
	}
	void OnGUI()
	{
		GUI.skin = m_Skin;
		OnMyGUI ();
	}
	protected override void OnMyWindow (int id)
	{
		base.OnMyWindow (id);
		GUI.DrawTexture (new Rect(m_wndWidth * 0.5f - m_Title.width * m_UIScale * 0.5f,
		                  m_wndHeight * 0.03f,
												 m_Title.width * m_UIScale,
												 m_Title.height * m_UIScale), m_Title, ScaleMode.ScaleToFit);			

		float scale = m_UIScale;
		if (scale < 0.5f) scale = 0.5f;
		float top = m_wndHeight * 0.30f;
		float dis = m_wndHeight * 0.1f;
		// audio and music
		float width=GUI.skin.toggle.normal.background.width;
		float height=GUI.skin.toggle.normal.background.height;		
		string soundLabel = string.Empty;
		string musicLabel = string.Empty;
		// Any language other than 0 or 1 leaves both toggle labels empty.
		if (GameData.Language == 0)
		{
			soundLabel = "音效";
			musicLabel = "音乐";
		}
		else if(GameData.Language==1)
		{
			soundLabel = "Sound";
			musicLabel = "Music";
		}
		// Each toggle writes its result straight back to GameData, so a click takes effect the
		// same frame.
		GameData.EnableSound=GUI.Toggle (new Rect(m_wndWidth * 0.5f, top,width, height), GameData.EnableSound, soundLabel);
		top += dis*2;
		GameData.EnableMusic=GUI.Toggle (new Rect(m_wndWidth * 0.5f, top,width, height), GameData.EnableMusic, musicLabel);

		// Puts the button 10% of the window height plus 1.2 button heights above the bottom;
		// height 600 with 50-high buttons gives 600 - 60 - 60 = 480.
		float forcetop = m_wndHeight - m_wndHeight * 0.10f - m_butHeight * 1.2f;
		//back
		if (GUI.Button(new Rect(m_wndWidth * 0.9f - m_butWidth * 1.1f, forcetop, m_butWidth, m_butHeight), string.Empty, "CloseBut"))
		{
			Destroy(gameObject);
			MainMenu.Inst.m_state.SetState(MainMenu.MainMenuMain.Inst);
		}
	}
	public class MAIN : State<Setup>
	{
		public static MAIN Instance=new MAIN();
		public override bool Enter(Setup t)
		{
			return false;
		}
		public override bool Execute(Setup t)
		{
			t.OnUpdate();
			return true;;
		}
		public override bool Exit(Setup t)
		{
			return false;
		}
	}
}
