using UnityEngine;

/// <summary>
/// GUIButton for equipment, defense, and weapons.
/// </summary>
public class GUIButtonItem : GUIButton 
{
    /// <summary>
    /// The image width.
    /// </summary>
	public const float imagew = 80f;
    /// <summary>
    /// The image height.
    /// </summary>
	public const float imageh = 81f;
	
	/// <summary>
	/// The guard prefab.
	/// </summary>
	public GameObject m_GuardPrefab;
	/// <summary>
	/// The number UI.
	/// </summary>
	public GameObject m_NumberObj;
	/// <summary>
	/// The defense type. e.g. guards, gates, upgrades.
	/// </summary>
	public GameData.ItemMapID m_ItemID;
	
	/// <summary>
	/// The guard object.
	/// </summary>
	internal ActionBase m_Guard;
	/// <summary>
	/// The amount of defenses carried by the player.
	/// </summary>
	public int m_Data;
	/// <summary>
	/// The defenses cost.
	/// </summary>
	public int m_Cost;
	/// <summary>
	/// Index of guard in an array of same type.
	/// </summary>
	public int m_index;
	/// <summary>
	/// The number of defense.
	/// </summary>
	protected GNumber m_Number;
	/// <summary>
	/// The ID index of the defense in the appropriate array.
	/// </summary>
	public int m_CreationID;
	/// <summary>
	/// The type of defense.
	/// </summary>
	public PlayerController.CreationTYPEID m_Creationtype = PlayerController.CreationTYPEID.Guard;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>	
	void Awake () 
    {
		SetState(StateID.NORMAL);
		m_transform = transform;
		// The GUITexture position is in viewport units; converting gives pixels, so x 0.5 on a
		// 1024 px screen becomes 512.
		m_Position  = Camera.main.ViewportToScreenPoint(m_transform.position);
		m_width     = imagew;
		m_height    = imageh;
		
		// Centre alignment shifts the inset by half the size, so 80 by 81 gives an offset of -40
		// and -40.5.
		if(!m_CenterAlign)
			guiTexture.pixelInset = new Rect(0,0,m_width,m_height);
		else
			guiTexture.pixelInset = new Rect(-m_width*0.5f,-m_height*0.5f,m_width,m_height);
	}
	
	/// <summary>
	/// Sets the icon scale.
	/// </summary>
	/// <param name='scale'>
	/// Scale.
	/// </param>
	public override void SetScale (float scale)
	{
		m_Scale = scale;
		if(!m_TurnOutAnimation)//If you are not animating
		{
			m_width  = imagew  * scale;
			m_height = imageh * scale;
		}
		else //if you are animating
		{
			// While m_TurnOutAnimation is set the size stays zero; m_Scale is still kept, and
			// SetState later rebuilds the size from it.
			m_width  =0;
			m_height = 0;
		}
		if(!m_CenterAlign)
			guiTexture.pixelInset = new Rect(0,0,m_width,m_height);
		else
			guiTexture.pixelInset = new Rect(-m_width*0.5f,-m_height*0.5f,m_width,m_height);


	}
	
	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
	protected override void SetState (StateID state)
	{
		if(m_state == state)
			return ;
		
		m_state = state;
		// m_ButtonSkin is indexed by the state value, so it needs an entry for every StateID used.
		guiTexture.texture = m_ButtonSkin[(int)m_state];
		m_width  = imagew *m_Scale ;
		m_height = imageh*m_Scale ;
		if(!m_CenterAlign)
			guiTexture.pixelInset = new Rect(0,0,m_width,m_height);
		else
			guiTexture.pixelInset = new Rect(-m_width*0.5f,-m_height*0.5f,m_width,m_height);

	}
	
	
	// Use this for initialization
	void Start () 
    {
	
	}
	
	/// <summary>
	/// Destroies the button.
	/// </summary>
	public void DestroyMe()
	{
		if(m_NumberObj!=null)
		{
			// m_Number exists only after Ini has instantiated it from m_NumberObj.
			m_Number.DestroyMe();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Inis the GUIbutton.
	/// </summary>
	public override void Ini()
	{
		// The base setup runs before the cost label is created and the IDs are assigned.
		base.Ini();
		
		if(m_NumberObj!=null)
		{	
			GameObject go = (GameObject)Instantiate(m_NumberObj);
			
			 m_Number = go.GetComponent<GNumber>();
			 // The cost label is a separate object, so Show, SetScreenPosition and DestroyMe
			 // forward to it.
			 m_Number.Ini(new Vector3(),m_Cost,false);
		}
		
		m_ID = (int)m_ItemID;
		
		m_CreationID = (int)m_ItemID;
		// IDs above 16 move down by two: item 17 gives creation ID 15.
		if(m_CreationID > 16)
			m_CreationID = m_CreationID-2;
	}
	
	/// <summary>
	/// Creates the GUIbutton.
	/// </summary>
	/// <returns>
	/// The button.
	/// </returns>
	/// <param name='button_prefab'>
	/// Button_prefab.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	public static GUIButtonItem CreateButton(GameObject button_prefab,Vector3 position)
	{
		GameObject button = (GameObject)Instantiate(button_prefab,position,Quaternion.identity);
		
		return button.GetComponent<GUIButtonItem>();
	}
	
	/// <summary>
	/// Show GUIbutton.
	/// </summary>
	/// <param name='isshow'>
	/// If set to <c>true</c> isshow.
	/// </param>
	public override void Show(bool isshow)
	{
		base.Show(isshow);
		if(m_NumberObj!=null)
		{
			m_Number.Show(isshow);
		}		
	}
	
	/// <summary>
	/// Sets the screen position.
	/// </summary>
	/// <param name='screenpos'>
	/// Screenpos.
	/// </param>
	public override void SetScreenPosition(Vector3 screenpos)
	{
		base.SetScreenPosition(screenpos);
		
		if(m_NumberObj!=null)
		{
			m_Number.SetScale(m_Scale);
			// m_width already includes the scale and is scaled again: width 80 at scale 1 gives 8
			// px, and at scale 0.5 gives 2 px.
			screenpos.x+=m_width*m_Scale*0.1f;
			screenpos.y+=m_Number.GetComponent<GNumber>().m_numTexs[0].height *m_Scale*0.5f;
			// A larger z draws the label over the button texture.
			screenpos.z+=3;
			m_Number.SetScreenPosition(screenpos);
			m_Number.SetNumber(m_Cost);
			
		}
		
	}
	
	/// <summary>
	/// Moves to target position.
	/// </summary>
	public override bool MoveToTargetPos()
	{
		bool ismove = base.MoveToTargetPos();
		if(m_NumberObj!=null)
		{
			// The position is recomputed from the transform every move, so the label follows the
			// button while it travels.
			Vector3 scrpos = Camera.main.ViewportToScreenPoint(m_transform.position);
			scrpos.x+=m_width*m_Scale*0.1f;
			scrpos.y+=m_Number.GetComponent<GNumber>().m_numTexs[0].height *m_Scale*0.5f;
			scrpos.z+=1;
			m_Number.SetScreenPosition(scrpos);
			m_Number.SetNumber(m_Cost);
		}
		return ismove;
	}
}
