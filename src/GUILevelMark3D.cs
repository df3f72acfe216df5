/*
 * Shows one world-map level marker. Start spawns one model per state, hiding all but the first,
 * registers with WorldMap and, for unlocked levels, lays out three star icons. SetState swaps the
 * visible model by index, so m_ModelPrefabs must follow the StateID order.
 */
using UnityEngine;

public class GUILevelMark3D : MonoBehaviour 
{
	public GameObject[]				m_ModelPrefabs;
	protected GameObject[]			m_Models;
	protected Renderer[]			m_renders;
	public GameObject[]				m_StarTextures;
	
	public					StateID	m_stateID;
	
	public Texture[]				m_EnemyType;
		
	public Texture					m_SmallMap;
	public int						m_Meat;
	public int						m_ID;
	
	private Transform				m_transform;
	public string					m_info = string.Empty;
	public bool						m_IsShow = true;

	public enum StateID
	{
		Normal, Highlight, Activate, OnActivate
	}

	// Use this for initialization
	void Awake () 
	{
	}
	
	void Start()
	{
		name = "Level Mark " + m_ID;
		renderer.enabled = false;
				
		m_transform = transform;
		
		m_Models = new GameObject[m_ModelPrefabs.Length];
		m_renders = new Renderer[m_ModelPrefabs.Length];
		
		for (int i=0;i<m_ModelPrefabs.Length;i++)
		{			
			m_Models[i] = (GameObject)Instantiate(m_ModelPrefabs[i],m_transform.position,Quaternion.identity);
			m_Models[i].transform.eulerAngles = new Vector3(0, 180, 0);
			
			m_renders[i] = m_Models[i].renderer;
			
			// Locked levels start hidden: with unlock level 3, mark 4 still shows its model (4-1
			// is not above 3) but gets no stars below, and mark 5 is hidden. Ids of 1001 and up
			// are never hidden here.
			if (m_ID-1 > GameData.GetUnlockLevel() && m_ID-1 < 1000)
				m_renders[i].enabled = false;
			
			if (i>0)
				m_renders[i].enabled = false;
		}
		
		WorldMap.Inst.m_LevelMarkList.Add(this);
		
		if (GameData.GetUnlockLevel() < this.m_ID)
			return;
			
		Vector3 v3 = m_transform.position;
		v3.x -= 0.8f;
		v3.y += 0.01f;
		v3.z -= 1.5f;
		
		float w = 0.8f;		
		for (int i=0;i<3;i++)
		{
			int id = 1;
			// Earned stars use texture 0 and the rest texture 1: two stars give 0, 0, 1, placed
			// 0.8 apart.
			if (i+1 <= GameData.Star[this.m_ID-1])
				id = 0;
		
			Instantiate(m_StarTextures[id],v3,Quaternion.Euler(0, 180, 0));
			v3.x += w;
		}
	}
	
	public void SetState(StateID state)
	{
		if (m_stateID == state)
			return;
	
		m_renders[(int)m_stateID].enabled = false;
	
		m_stateID = state;
		
		m_renders[(int)m_stateID].enabled = true;
	}
	
	public StateID GetState()
	{
		return m_stateID;
	}
	
	public void Show(bool isshow)
	{		
		for (int i=0;i<m_Models.Length;i++)
		{	
			m_renders[i].enabled = isshow;
		}
		
		m_IsShow = isshow;
		
		gameObject.active = isshow;
	}
}
