/*
 * Runs a paged tutorial overlay. A character slides in from the right, then a dialog window types
 * out the current page's text, and a touch or key press moves to the next page. When the overlay
 * is hidden, Update checks game conditions such as enemy count, wave and state to reopen it at
 * pages 0, 3 and 4. Opening stores the game's time scale, switches the GameManager to its pause
 * state, and closing restores both. Pages 0–2 and 4–6 each play as a run, and each run ends by
 * hiding the overlay.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Static flag that decides whether the overlay updates and draws.
	/// </summary>
	internal static bool m_Showing = false;
	
	public GUISkin 	m_skin;
	public GUIStyle m_Dialog;
	public Texture[] m_Pages;
	public Texture[] m_Icons;
	public Texture  m_arrow;
	protected float m_arrowAlpha;
	protected int	m_arrowState;
	public Texture  m_Man;

	protected float m_uiScale = 1.0f;
	protected float m_TimeScale = 1.0f;
	protected int	m_PageID = 0;
	
	/// <summary>
	/// Horizontal slide offset of the character. It starts at the scaled character width and counts
	/// down to 0.
	/// </summary>
	protected float m_starty;
	protected string[] m_desc = new string[10];	
	protected string m_desctext = string.Empty;	
	protected int	m_textcount = 0;	
	protected float m_timer = 0.04f;
	protected int   m_maxText = 1;
	
	public static Tutorial Inst = null;

	void Start () 
	{
		Ini();
	}

	protected virtual void Ini()
	{
		Inst = this;
		m_Showing = false;
	
		// Scale is relative to a 1024-wide screen, so a 2048 px wide screen gives 2.
		m_uiScale = Screen.width / 1024.0f;

		m_starty = m_Man.width * m_uiScale;

		m_desctext = string.Empty;
		m_desc = new string[8];
		
		if(GameData.Language == 0)
		{
			m_desc[0] = "敌人的行动还真是快,最近有很多怪物在部落周围出现,我们要学会有效的抵御它们!";
			m_desc[1] = "注意!不能让怪物攻击到部落大门,虽然箭楼可以帮助消灭怪物,但部落也会受到损伤!";
			m_desc[2] = "点击右侧兵符槽内的战士图标,然后将其拖拽至地面上的格子,即可创建一个擅长近战的野人战士!";
			m_desc[3] = "注意这些会飞的敌人,你一定要创建可以对空的弓箭手才能消灭它们!";
			m_desc[4] = "干掉好!你已经消灭了一批入侵者!不过......敌人会变得越来越强,但我们的队伍也会不断壮大!";
			m_desc[5] = "当你积累一定数量的肉时,点击你的士兵,你可以将他们升至最高3级,以获得更高的战斗力!";
			m_desc[6] = "在后面的战斗中,你还可以在商店里为野人们购买装备,去挑战真正的强敌,继续加油吧!";
			m_desc[7] = string.Empty;
		}
		else
		{
			m_desc[0] = "The enemies are moving fast. Many of them are already approaching. We must learn how to defend against them effectively.";
			m_desc[1] = "Pay attention! Do not let the enemies get to the village. Although the tower can help attack the enemy, but our village will sustain damage.";
			m_desc[2] = "Click on the soldier icon on the right and place it on the map. This will add a defense unit on the map.";
			m_desc[3] = "Pay attention to the flying enemy. You need the archer to defeat them!";
			m_desc[4] = "Good job! You have defeated the first wave of enemy. But they will become stronger and there will be more!";
			m_desc[5] = "After you have earned enough meat, click on your soldiers to upgrade them up to 3rd level which give them the most power.";
			m_desc[6] = "In the future, you can buy weapon upgrades to defend against even stronger enemies. Good luck!";
			m_desc[7] = string.Empty;
		}
		
		if( !GameManager.Inst.m_ShowTutorial ) 
		{
			// Without the tutorial flag, wave 1 starts at page 3. Later waves start at page 5,
			// which has no reopen check in OnUpdatePage.
			if( GameData.WaveNumber == 1 ) m_PageID = 3;
			else if( GameData.WaveNumber > 0 ) m_PageID = 5;
		}

	}

	void Update()
	{
		// While the overlay shows, page-trigger checks are skipped.
		if(UpdateBasic()) return;
		OnUpdatePage();
	}
	
	protected virtual bool UpdateBasic()
	{
		if( m_Showing ) 
		{
			if( m_starty>0 ) 
			{
				// Moves 1000 px per second, so a 256 px offset at scale 1 finishes in about a
				// quarter second.
				m_starty-=1000.0f*Time.deltaTime;
				if(m_starty<0) m_starty = 0;
			}
			
			m_maxText = m_desc[m_PageID].Length;

			if( m_timer>0 ) {
				m_timer -= Time.deltaTime;
				if(m_timer<=0) 
				{
					if(GameData.Language == 0)
					{
						// Language 0 reveals one character every 0.04 s.
						m_textcount++; m_timer = 0.04f;
					}
					else
					{
						string full = m_desc[m_PageID];
						do
						{
							m_textcount++; 
							m_timer = 0.08f;
						}while( m_textcount<m_maxText && full.ToCharArray()[m_textcount-1].CompareTo(' ')!=0);
					}
				}
			}
			
			// Clamps the count so Substring never reads past the end of the text.
			if( m_textcount>m_maxText ) m_textcount = m_maxText;
			
			m_desctext = m_desc[m_PageID].Substring( 0,m_textcount );

			OnClick(); 
			return true;
		}
		return false;
	}
	
	protected virtual void OnUpdatePage()
	{
		if( m_PageID==0 ) {
			// Page 0 opens once there are more than one enemy during normal play.
			if(GameManager.IsState(GameManager.MAIN.Instance) && ActorManager.Inst.GetEnemyCount()>1) UpdateState();
		} else if( m_PageID==3 ) {
			if(GameManager.IsState(GameManager.MAIN.Instance) && BattleManager.Inst.m_CurrentWave>1) 
			if(ActorManager.Inst.GetEnemyCount()>1) {
				UpdateState();
				// Opening page 3 also gives 70 meat.
				PlayerController.Inst.UpdateMeat(null,70);
			}
		} else if( m_PageID==4 ) {
			if(GameManager.IsState(GameManager.MAIN.Instance)) {
				if(ActorManager.Inst.GetEnemyCount()==0)
				UpdateState();
			}
		}
	}
	
	protected virtual void UpdateState()
	{
		// Time.timeScale is set to 1 so the deltaTime-driven slide, typing and arrow pulse run at
		// normal speed. The old value is kept for closing.
		m_Showing = true;
		m_TimeScale = Time.timeScale;
		Time.timeScale = 1;
		GameManager.Inst.m_DoNotShowWnd = false;
		GameManager.Inst.m_ShowHelp = true;
		GameManager.Inst.m_State.SetState(GameManager.PAUSE.Instance);
	}
	
	void OnGUI()
	{
		if( !m_Showing ) return;
	
		GUI.skin = m_skin;
	
		OnGUIBasic();
	}	
	
	protected void OnGUIBasic()
	{
		// The dialog appears only after the character has finished sliding in.
		if(m_starty<=0.1f)
		{
			float size = m_uiScale; if( size<0.55f ) size = 0.55f;
			float hori = m_Pages[0].width*size*0.8f;
			float vert = m_Pages[0].height*size*0.8f;
			GUI.Window( 0, new Rect( Screen.width*0.96f-hori*0.8f-m_Man.width*m_uiScale*0.8f+m_starty,Screen.height-vert*0.75f-m_Man.width*m_uiScale*0.55f,hori,vert), Dialog, m_Pages[0], m_Dialog );
		}
		GUI.DrawTexture(new Rect(Screen.width*0.95f-m_Man.width*m_uiScale*0.8f+m_starty,Screen.height-m_Man.height*m_uiScale*0.8f,m_Man.width*m_uiScale*0.8f,m_Man.height*m_uiScale*0.8f),m_Man);
	}
		
	void Dialog(int id) 
	{		
		OnWindowEvent();
	
		float size = m_uiScale; if( size<0.55f ) size = 0.55f;
		float hori = m_Pages[0].width*size*0.8f;
		float vert = m_Pages[0].height*size*0.8f;	
		
		// Shows only the typed-out part of the page, never the full text.
		GUI.Label(new Rect( hori*0.05f,vert*0.25f,hori*0.9f,m_Pages[0].height*0.8f*0.9f*m_uiScale ), m_desctext );
		
		// The continue arrow fades in and out only after the whole page has been revealed.
		if( m_textcount >= m_maxText ) {
		GUI.color = new Color( 1,1,1,m_arrowAlpha );
		GUI.DrawTexture(new Rect( hori*0.5f-m_arrow.width*0.5f*m_uiScale,vert*0.65f-m_arrow.height*m_uiScale,m_arrow.width*m_uiScale,m_arrow.height*m_uiScale),m_arrow);
		GUI.color = new Color( 1,1,1,1 );
		}
	}
	
	protected virtual void OnClick()
	{
		// Input counts only once the text is complete. Because the count is reset to 0, a held key
		// cannot skip the next page at once.
		if( m_textcount >= m_maxText ) {
		
			if( m_arrowState==0 ) {
				// Alpha changes by 1.2 per second, so each fade takes about 0.83 s.
				m_arrowAlpha+=1.2f*Time.deltaTime;
				if( m_arrowAlpha >=1 ) {
					m_arrowAlpha = 1f;
					m_arrowState = 1;
				}
			} else if( m_arrowState==1 ) {
				m_arrowAlpha-=1.2f*Time.deltaTime;
				if( m_arrowAlpha <=0 ) {
					m_arrowAlpha = 0;
					m_arrowState = 0;
				}
			}
		
			if(  Input.touchCount>0 || Input.anyKey ) {
				m_PageID++;
				
				m_timer = 0.04f;
				m_textcount = 0;
				m_arrowState = 0;
				m_arrowAlpha = 0;
				if( m_PageID > 2 ) 
				{
					// Pages 5 and 6 keep the overlay open. Reaching 3, 4 or 7 closes it.
					if( m_PageID==5 || m_PageID==6 ) return;
				
					m_Showing = false;
					// Restores the time scale that was stored when the overlay opened.
					Time.timeScale = m_TimeScale;
					m_starty = m_Man.width * m_uiScale;
					GameManager.Inst.m_DoNotShowWnd = true;
					GameManager.Inst.m_ShowHelp = false;
					GameManager.Inst.m_State.SetState(GameManager.MAIN.Instance);
					if( m_PageID==3 ) m_arrow = m_Icons[2]; else m_arrow = m_Icons[0];
				} else if( m_PageID==2 ) {
					m_arrow = m_Icons[1];
					// Moving to page 2 also gives 60 meat.
					PlayerController.Inst.UpdateMeat(null,60);
				}
			}
		}
	}
	
	protected virtual void OnWindowEvent()
	{
		if( m_textcount >= m_maxText ) {
		
		}
	}
}
