using UnityEngine;

/// <summary>
/// A button drawn by the GUITexture on the same object. Its transform position is in viewport
/// units (z is the draw order); m_Position keeps the same point in screen pixels. Each frame the
/// owner calls UpdateState(), which answers m_ID for a tap released over the button.
/// </summary>
public class GUIButton : MonoBehaviour 
{
	/// <summary>
	/// The look of the button; m_ButtonSkin is indexed by it.
	/// </summary>
	public enum StateID
	{
		NORMAL = 0,		// idle
		HIGHLIGHT,		// finger or mouse down over it
		ONACTIV,		// selected (SetOnActiv)
		INACTIV,		// disabled (SetActiv(false)) or cooling down
	}
	
	/// <summary>
	/// One texture per StateID; [0] also gives the unscaled size.
	/// </summary>
	public Texture[]	m_ButtonSkin;
	/// <summary>
	/// The value UpdateState returns when the button is clicked.
	/// </summary>
	public int			m_ID;
	/// <summary>
	/// false: the position is the bottom-left corner; true: the centre.
	/// </summary>
	public bool			m_CenterAlign;
	/// <summary>
	/// Whether the button cools down after its unit has been placed.
	/// </summary>
	public bool			m_CanFreeze;
	/// <summary>
	/// Length of the cooldown in seconds.
	/// </summary>
	public float		m_FreezeTime = 5.0f;
	/// <summary>
	/// The picture laid over a cooling button; it shrinks as the cooldown runs out.
	/// </summary>
	public Texture		m_TimerSkin;
	
	internal Transform	m_transform;
	internal float		m_width;
	internal float		m_height;
	internal bool		m_IsFreeze;
	
	protected float		m_Scale = 1.0f;
	// Not NORMAL, so the first SetState(NORMAL) applies the skin.
	protected StateID	m_state = (StateID)(-1);
	protected bool		m_TurnOutAnimation;
	protected Vector3	m_Position;
	
	protected bool		m_Visible = true;
	protected bool		m_Activ = true;
	protected bool		m_OnActiv;
	protected bool		m_Pressed;
	protected float		m_FreezeTimer;
	protected GUITexture m_TimerTexture;
	
	protected Vector3	m_TargetPos;
	protected bool		m_HasTarget;
	protected float		m_TurnTimer;
	
	/// <summary>
	/// Seconds the turn-out animation takes.
	/// </summary>
	protected const float TURNTIME = 0.3f;
	
	void Awake()
	{
		m_transform = transform;
		m_transform.localScale = new Vector3(0,0,0);
		m_Position = ToScreen(m_transform.position);
		SetState(StateID.NORMAL);
	}
	
	void Update()
	{
		if(m_IsFreeze)
		{
			m_FreezeTimer -= Time.deltaTime;
			if(m_FreezeTimer <= 0)
			{
				m_FreezeTimer = 0;
				m_IsFreeze = false;
				RefreshState();
			}
		}
		UpdateTimerSkin();
	}
	
	void OnDisable()
	{
		if(m_TimerTexture != null)
			Destroy(m_TimerTexture.gameObject);
	}
	
	/// <summary>
	/// Instantiates the prefab at a viewport position. Ini is not called.
	/// </summary>
	public static GUIButton CreateButton(GameObject button_prefab, Vector3 position)
	{
		GameObject button = (GameObject)Instantiate(button_prefab, position, Quaternion.identity);
		return button.GetComponent<GUIButton>();
	}
	
	/// <summary>
	/// (Re)initialises: visible, active, not selected, normal skin at the current scale.
	/// </summary>
	public virtual void Ini()
	{
		m_transform = transform;
		m_transform.localScale = new Vector3(0,0,0);
		m_Position = ToScreen(m_transform.position);
		m_Visible = true;
		m_Activ = true;
		m_OnActiv = false;
		m_Pressed = false;
		m_TurnOutAnimation = false;
		guiTexture.enabled = true;
		m_state = (StateID)(-1);
		SetState(StateID.NORMAL);
	}
	
	public virtual void SetScale(float scale)
	{
		m_Scale = scale;
		ApplySize();
	}
	
	protected virtual void SetState(StateID state)
	{
		if(m_state == state)
			return;
		m_state = state;
		if(m_ButtonSkin == null || m_ButtonSkin.Length == 0)
			return;
		int i = (int)state;
		if(i >= m_ButtonSkin.Length || m_ButtonSkin[i] == null)
			i = 0;
		guiTexture.texture = m_ButtonSkin[i];
		ApplySize();
	}
	
	/// <summary>
	/// Sets the size from skin 0 and the scale (narrowed while the turn-out animation runs) and
	/// lays the inset out.
	/// </summary>
	protected void ApplySize()
	{
		float w = 0, h = 0;
		if(m_ButtonSkin != null && m_ButtonSkin.Length > 0 && m_ButtonSkin[0] != null)
		{
			w = m_ButtonSkin[0].width * m_Scale;
			h = m_ButtonSkin[0].height * m_Scale;
		}
		float fullw = w;
		// The turn-out animation flips the button in: the width grows from 0 to full size.
		if(m_TurnOutAnimation)
			w *= m_TurnTimer / TURNTIME;
		m_width  = w;
		m_height = h;
		if(!m_CenterAlign)
			guiTexture.pixelInset = new Rect((fullw - w)*0.5f, 0, w, h);
		else
			guiTexture.pixelInset = new Rect(-w*0.5f, -h*0.5f, w, h);
	}
	
	public virtual void Show(bool isshow)
	{
		m_Visible = isshow;
		guiTexture.enabled = isshow;
		if(!isshow)
			m_Pressed = false;
		RefreshState();
		UpdateTimerSkin();
	}
	
	/// <summary>
	/// Places the button at a point in screen pixels; z (the draw order) is kept.
	/// </summary>
	public virtual void SetScreenPosition(Vector3 screenpos)
	{
		PlaceScreen(screenpos);
	}
	
	/// <summary>
	/// Places the button at a point in viewport units.
	/// </summary>
	public void SetPosition(Vector3 position)
	{
		if(m_transform == null)
			m_transform = transform;
		m_transform.position = position;
		m_Position = ToScreen(position);
	}
	
	/// <summary>
	/// Sets the screen point MoveToTargetPos glides to.
	/// </summary>
	public void SetScreenTargetPos(Vector3 screenpos)
	{
		m_TargetPos = screenpos;
		m_HasTarget = true;
	}
	
	/// <summary>
	/// Moves one frame's step toward the target; true once there (or with no target).
	/// </summary>
	public virtual bool MoveToTargetPos()
	{
		if(!m_HasTarget)
			return true;
		float dx = m_TargetPos.x - m_Position.x;
		float dy = m_TargetPos.y - m_Position.y;
		float dist = (float)System.Math.Sqrt(dx*dx + dy*dy);
		// Fast while far away, never slower than 400 px/s near the end.
		float step = System.Math.Max(dist*8.0f, 400.0f) * Time.deltaTime;
		if(dist <= 1.0f || step >= dist)
		{
			PlaceScreen(m_TargetPos);
			m_HasTarget = false;
			return true;
		}
		PlaceScreen(new Vector3(m_Position.x + dx*step/dist, m_Position.y + dy*step/dist, m_TargetPos.z));
		return false;
	}
	
	/// <summary>
	/// Reads touch 0 (else the mouse): m_ID for a tap released over the button, -2 while it is
	/// pressed, -3 when it is under the pointer but disabled or cooling, -1 otherwise.
	/// </summary>
	public int UpdateState()
	{
		int ret = -1;
		if(m_Visible)
		{
			Vector3 pos;
			bool up;
			bool held;
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				pos  = touch.position;
				up   = touch.phase == TouchPhase.Ended;
				held = !up;
			}
			else
			{
				pos  = Input.mousePosition;
				up   = Input.GetMouseButtonUp(0);
				held = Input.GetMouseButton(0);
			}
			if((up || held) && guiTexture.HitTest(pos))
			{
				if(!m_Activ || m_IsFreeze)
					ret = -3;
				else if(up)
					ret = m_ID;
				else
					ret = -2;
			}
		}
		m_Pressed = (ret == -2);
		RefreshState();
		return ret;
	}
	
	/// <summary>
	/// Enables or disables the button; the selected flag is kept.
	/// </summary>
	public void SetActiv(bool activ)
	{
		m_Activ = activ;
		RefreshState();
	}
	
	/// <summary>
	/// Shows the button as selected (or not).
	/// </summary>
	public void SetOnActiv(bool onactiv)
	{
		m_OnActiv = onactiv;
		RefreshState();
	}
	
	/// <summary>
	/// Starts the turn-out animation from zero width.
	/// </summary>
	public void ResetTurnAnimation()
	{
		m_TurnOutAnimation = true;
		m_TurnTimer = 0;
		ApplySize();
	}
	
	public void UpdateTurnOutAnimation()
	{
		if(!m_TurnOutAnimation)
			return;
		m_TurnTimer += Time.deltaTime;
		if(m_TurnTimer < TURNTIME)
		{
			ApplySize();
			return;
		}
		m_TurnOutAnimation = false;
		SetScale(m_Scale);
	}
	
	/// <summary>
	/// Creates the cooldown overlay (hidden until the button cools down).
	/// </summary>
	public void CreateTimerSkin()
	{
		if(m_TimerTexture != null)
			return;
		m_TimerTexture = Core.CreateGUITexture(m_TimerSkin, m_Scale).GetComponent<GUITexture>();
		m_TimerTexture.gameObject.name = gameObject.name + " timer";
		m_TimerTexture.enabled = false;
		UpdateTimerSkin();
	}
	
	/// <summary>
	/// true starts the cooldown (no clicks until it has run out); false ends it.
	/// </summary>
	public void SetFreeze(bool freeze)
	{
		m_IsFreeze = freeze;
		m_FreezeTimer = freeze ? m_FreezeTime : 0;
		RefreshState();
		UpdateTimerSkin();
	}
	
	/// <summary>
	/// Sets the seconds left of the cooldown (a saved battle).
	/// </summary>
	public void SetFreezeTimer(float timer)
	{
		m_FreezeTimer = timer;
	}
	
	public float GetFreezeTimer()
	{
		return m_IsFreeze ? m_FreezeTimer : 0;
	}
	
	public bool IsFreeze()
	{
		return m_IsFreeze;
	}
	
	/// <summary>
	/// Picks the look: disabled or cooling, then pressed, then selected, else normal.
	/// </summary>
	protected void RefreshState()
	{
		StateID state = StateID.NORMAL;
		if(!m_Activ || m_IsFreeze)
			state = StateID.INACTIV;
		else if(m_Pressed)
			state = StateID.HIGHLIGHT;
		else if(m_OnActiv)
			state = StateID.ONACTIV;
		SetState(state);
	}
	
	/// <summary>
	/// Lays the cooldown overlay over the button, one z step in front; its height is the part of
	/// the cooldown still left.
	/// </summary>
	protected void UpdateTimerSkin()
	{
		if(m_TimerTexture == null)
			return;
		bool show = m_IsFreeze && m_Visible;
		m_TimerTexture.enabled = show;
		if(!show)
			return;
		float left = m_FreezeTime > 0 ? m_FreezeTimer / m_FreezeTime : 0;
		if(left > 1) left = 1;
		Vector3 pos = m_transform.position;
		pos.z += 1;
		m_TimerTexture.transform.position = pos;
		Rect rc = guiTexture.pixelInset;
		m_TimerTexture.pixelInset = new Rect(rc.x, rc.y, rc.width, rc.height * left);
	}
	
	protected void PlaceScreen(Vector3 screenpos)
	{
		if(m_transform == null)
			m_transform = transform;
		m_Position = screenpos;
		Vector3 pos = Camera.main.ScreenToViewportPoint(screenpos);
		pos.z = screenpos.z;
		m_transform.position = pos;
	}
	
	protected static Vector3 ToScreen(Vector3 viewport)
	{
		Vector3 pos = Camera.main.ViewportToScreenPoint(viewport);
		pos.z = viewport.z;
		return pos;
	}
}
