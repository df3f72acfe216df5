/*
 * Builds and drives the in-level toolbar. Initialize places the toolbar image at the screen's
 * right edge, one button per equipped guard item, meat and gold counters and a two-layer life bar,
 * all scaled by screen height. Each frame UpdateGUIButtonItems polls the buttons and keeps the
 * last chosen guard selected until ResetGUIButtonItems clears it, while SetOnActiv caches that
 * button's guard prefab and its ActionBase. CanCreateEntity reads the ids left by the last poll,
 * so it depends on UpdateGUIButtonItems having run first.
 */
using UnityEngine;
using System.Collections;

public class GUIItemToolbar : MonoBehaviour 
{
	public static GUIItemToolbar		Inst;
	
	public Texture						m_ToolbarImage;

	public GameObject					m_GNumberPrefab;
	
	protected GNumber					m_GMeat;	
	protected GNumber					m_GGold;	

	public GameObject[]					m_ButtonPrefabs;
	
	internal ActionBase 				m_Guard;
	internal int[]						m_ActivButtonID;
	
	public Texture[]					m_LifeBarTexture;
	protected GUITexture[]				m_LifeBar;
	protected float						m_LifeBarLength;

	internal GUIButtonItem				m_ActivButton; 
	 internal GameObject					m_ActivGuardPrefab;
	 
	protected ArrayList 				m_Buttons = new ArrayList(); 
	
	protected Vector2					m_currentPos;

	/// <summary>
	/// Selected guard button, -1 for none; it persists across frames, unlike m_ActivFocusID, which
	/// holds only the latest poll result, where -2 is a separate code.
	/// </summary>
	internal int m_ActivGuardID = -1;
	private int m_ActivFocusID = -1;
	internal int m_ActivSmallID = -1;
	
	float m_butwidth, m_butheight;
	
	protected float m_OffsetPos = 10.0f;

	void Awake()
	{
		Inst = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnDisable()
	{
        m_Buttons.Clear();
	}

	public int UpdateGUIButtonItems()
	{
		m_ActivFocusID = UpdateButtons();
		
		if (m_ActivFocusID >= 0)
			m_ActivGuardID = m_ActivFocusID;

		if (m_ActivGuardID >= 0)
			SetOnActiv(m_ActivGuardID,true);

		return m_ActivFocusID;
	}
	
	/// <summary>
	/// True only when a guard is selected and the latest poll did not return -2.
	/// </summary>
	public bool CanCreateEntity()
	{
		if (m_ActivGuardID >= 0 && m_ActivFocusID != -2)
			return true;
			
		return false;	
	}
	
	public void ResetGUIButtonItems()
	{
		if (m_ActivGuardID < 0)
			return;
			
		SetOnActiv(m_ActivGuardID,false);
		m_ActivGuardID = -1;
	}
	
	public void Initialize()
	{									
		// Scale is screen height over toolbar height, capped at 1 so the toolbar only shrinks: a
		// 384-pixel screen with a 768-pixel image gives 0.5.
		float scaleY = (float)(Screen.height) / (float)(m_ToolbarImage.height);
		
		if (scaleY > 1.0f)
			scaleY = 1.0f;
		
		m_currentPos = new Vector2(Screen.width - m_ToolbarImage.width*scaleY*1f,0);
				
		GameObject go = Core.CreateGUITexture(m_ToolbarImage,scaleY,false);	
		go.transform.position = Camera.main.ScreenToViewportPoint(new Vector3(m_currentPos.x,m_currentPos.y,-1.0f));

		float dx = m_currentPos.x + m_ToolbarImage.width*scaleY*0.18f;
		float dy = m_currentPos.y + m_ToolbarImage.height*scaleY*0.895f;

		// item shortcut button

		for (int i=0;i<PlayerController.Inst.m_ActivGuardItem.Length;i++)
		{
			if (PlayerController.Inst.m_ActivGuardItem[i] < 0)
				continue;
		
			// The slot's item value picks the prefab while m_ID is the slot index; each button
			// sits 1.13 button heights below the previous one.
			GameObject btn = (GameObject)Instantiate(m_ButtonPrefabs[(int)PlayerController.Inst.m_ActivGuardItem[i]]);	
			GUIButtonItem but = btn.GetComponent<GUIButtonItem>();
			but.Ini();
			but.m_ID = i;
			
			but.SetScale(scaleY);
			but.SetScreenPosition(new Vector3(dx,dy,0));
			
			dy -= but.m_height*1.13f;
			m_Buttons.Add(but);
		}

		// meat
		dx = m_currentPos.x + m_ToolbarImage.width*scaleY*0.6f;
		dy = m_currentPos.y + m_ToolbarImage.height*scaleY*0.183f;
		Vector3 pos = Camera.main.ScreenToViewportPoint(new Vector3(dx,dy,0));
		GameObject meatGo = (GameObject)Instantiate(m_GNumberPrefab,pos,Quaternion.identity);
		
		m_GMeat = meatGo.GetComponent<GNumber>();		
		m_GMeat.Ini(pos,PlayerController.Inst.m_Meat,false);

		// gold
		dy = m_currentPos.y + m_ToolbarImage.height*scaleY*0.13f;
		pos = Camera.main.ScreenToViewportPoint(new Vector3(dx,dy,0));
		GameObject goldGo = (GameObject)Instantiate(m_GNumberPrefab,pos,Quaternion.identity);
		
		m_GGold = goldGo.GetComponent<GNumber>();		
		m_GGold.Ini(pos,PlayerController.Inst.m_Gold,false);

		// lifebar
		dx = m_currentPos.x + m_ToolbarImage.width*scaleY*0.7f;
		dy = m_currentPos.y + m_ToolbarImage.height*scaleY*0.2f;
		Vector3 v3 = new Vector3(dx,dy,2);
		v3 = Camera.main.ScreenToViewportPoint(v3);
		
		m_LifeBar = new GUITexture[2];
		for (int i=0;i<2;i++)
		{
			GameObject go2 = Core.CreateGUITexture(m_LifeBarTexture[i],scaleY,false);	
			go2.transform.position = v3;
			
			if (go2 != null)
				m_LifeBar[i] = go2.GetComponent<GUITexture>();
				
			if (i==0)
			{
				// The full bar height is read from layer 0 before UpdateLifeBar runs, since that
				// method scales against it.
				m_LifeBarLength = m_LifeBar[i].pixelInset.height;
		    	UpdateLifeBar();
		    }
		}
	}
	
	public void UpdateLifeBar()
	{
		// Offsets and sizes layer 0 by the missing life: length 100 and fraction 0.25 give y 75
		// and height -75, while full life gives 0 for both.
		float flife = PlayerController.Inst.m_Life/PlayerController.Inst.m_LifeMax;
		Rect rect = m_LifeBar[0].pixelInset;
		m_LifeBar[0].pixelInset = new Rect(rect.x,m_LifeBarLength - m_LifeBarLength*(flife),rect.width,-(m_LifeBarLength - m_LifeBarLength*(flife)));
	}

	public void SetMeatNumber(int meat)
	{
		m_GMeat.SetNumber(meat);
	}
	
	public void SetGoldNumber(int gold)
	{
		m_GGold.SetNumber(gold);
	}
	
	public virtual int UpdateButtons()
	{
		int butid = -1;
		foreach (GUIButtonItem btn in m_Buttons)
		{
			int id = btn.UpdateState();
			
			// Buttons that the current meat cannot pay for are disabled and their ids ignored,
			// though UpdateState still runs for each.
			if (PlayerController.Inst.m_Meat < btn.m_Cost)
				btn.SetActiv(false);
			else
			{
				btn.SetActiv(true);
				if (id >= 0 || id == -2)
					butid = id;
			}
		}
		
		return butid;
	}

	public virtual void SetOnActiv(int butid,bool isactiv)
	{
		if (m_ActivButton != null)
		{
			m_ActivButton.SetOnActiv(false);
		}
		
		// The selected button's guard prefab and its ActionBase are cached here for callers that
		// create the guard.
		m_ActivButton = (GUIButtonItem)m_Buttons[butid];
		m_ActivGuardPrefab = m_ActivButton.m_GuardPrefab;
		
		m_Guard = m_ActivGuardPrefab.GetComponent<ActionBase>();
		
		m_ActivButton.SetOnActiv(isactiv);
	}
}
