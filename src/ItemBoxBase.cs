using UnityEngine;
using System.Collections;

/// <summary>
/// Layout settings for item boxes: a row-by-column grid and the card size.
/// </summary>
public class ItemBoxBase : MonoBehaviour 
{
	public Texture				m_ItemWindowImage;
	protected GUITexture		m_ItemWindowImage_Inst;
	
	protected ArrayList			m_CardList;

	public int					m_row = 1;
	public int					m_col = 1;
	
	public float				m_CardSize = 40;


	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
