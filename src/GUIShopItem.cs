/*
 * A shop button that reports its shop item id as its button id and shows its price in a label;
 * SetSoldOut turns that label into greyed sold-out text and deactivates the button.
 */
using UnityEngine;

public class GUIShopItem : GUIButton 
{
	public GameObject			m_NumberPrefab;
	public Texture				m_SoldOutImage;
	
	public GameData.ShopItemID	m_ItemID;
	protected GUIText			m_number;
	protected GUITexture		m_SoldOut;
	protected bool				m_IsSold;
	public int					m_cost = 100;

	// Use this for initialization
	void Start () 
	{
	}
	
	public override void Ini()
	{
		base.Ini();
		m_ID = (int)m_ItemID;
			
		Vector3 pos = m_transform.position;
		// The price label spawns at the button's position with z set to 2.
		pos.z = 2;
		GameObject go = (GameObject)Instantiate(m_NumberPrefab,pos,Quaternion.identity);
	
		m_number = go.GetComponent<GUIText>();
		m_number.text = m_cost.ToString();
		m_number.material.color = new Color(1,1,0.7f);
	}
	
	public override void SetScale(float scale)
	{
		base.SetScale(scale);
	}
	
	public void SetSoldOut()
	{
		m_number.text = "sold out";
		m_number.material.color = new Color(0.3f,0.3f,0.5f);
		m_IsSold = true;
		
		SetOnActiv(false);
		SetState(StateID.NORMAL);
	}
	
	public bool IsSold()
	{
		return m_IsSold;
	}
}
