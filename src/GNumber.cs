using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a number (or a string of digits, '/' and '-') with glyph textures, one GUITexture per
/// character, laid out left to right from the anchor point (or centred on it).
/// </summary>
public class GNumber : MonoBehaviour 
{
	/// <summary>
	/// Glyphs: [0]-[9] the digits, [10] '/', [11] '-'.
	/// </summary>
	public Texture[]	m_numTexs;
	
	protected Vector3	m_Pos;			// viewport position, z = draw order
	protected float		m_Scale = 1.0f;
	protected bool		m_Center;
	protected bool		m_Visible = true;
	protected string	m_Text = string.Empty;
	protected List<GUITexture> m_Glyphs = new List<GUITexture>();
	
	/// <summary>
	/// Places the number at a viewport position and shows value; center centres it on the point.
	/// </summary>
	public void Ini(Vector3 pos, int number, bool center)
	{
		m_Pos = pos;
		m_Center = center;
		SetNumber(number);
	}
	
	public void SetNumber(int number)
	{
		SetStringNumber(number.ToString());
	}
	
	/// <summary>
	/// Shows digits, '/' and '-'; other characters are skipped.
	/// </summary>
	public void SetStringNumber(string number)
	{
		m_Text = number == null ? string.Empty : number;
		Layout();
	}
	
	public void SetScale(float scale)
	{
		m_Scale = scale;
		Layout();
	}
	
	/// <summary>
	/// Places the number at a point in screen pixels; z (the draw order) is kept.
	/// </summary>
	public void SetScreenPosition(Vector3 screenpos)
	{
		m_Pos = Camera.main.ScreenToViewportPoint(screenpos);
		m_Pos.z = screenpos.z;
		Layout();
	}
	
	public void Show(bool isshow)
	{
		m_Visible = isshow;
		Layout();
	}
	
	public void DestroyMe()
	{
		for(int i = 0; i < m_Glyphs.Count; i++)
		{
			if(m_Glyphs[i] != null)
				Destroy(m_Glyphs[i].gameObject);
		}
		m_Glyphs.Clear();
		Destroy(gameObject);
	}
	
	protected Texture GetGlyph(char c)
	{
		int index = -1;
		if(c >= '0' && c <= '9') index = c - '0';
		else if(c == '/') index = 10;
		else if(c == '-') index = 11;
		if(m_numTexs == null || index < 0 || index >= m_numTexs.Length)
			return null;
		return m_numTexs[index];
	}
	
	/// <summary>
	/// Puts one glyph per character next to each other and hides the unused ones.
	/// </summary>
	protected void Layout()
	{
		transform.position = m_Pos;
		float total = 0;
		float height = 0;
		for(int i = 0; i < m_Text.Length; i++)
		{
			Texture tex = GetGlyph(m_Text[i]);
			if(tex == null) continue;
			total += tex.width * m_Scale;
			if(tex.height * m_Scale > height) height = tex.height * m_Scale;
		}
		float x = m_Center ? -total*0.5f : 0;
		float y = m_Center ? -height*0.5f : 0;
		int count = 0;
		for(int i = 0; i < m_Text.Length; i++)
		{
			Texture tex = GetGlyph(m_Text[i]);
			if(tex == null) continue;
			if(count >= m_Glyphs.Count)
				m_Glyphs.Add(Core.CreateGUITexture(tex, m_Scale).GetComponent<GUITexture>());
			GUITexture glyph = m_Glyphs[count++];
			glyph.gameObject.name = gameObject.name + "[" + m_Text[i] + "]";
			glyph.texture = tex;
			glyph.pixelInset = new Rect(x, y, tex.width * m_Scale, tex.height * m_Scale);
			glyph.transform.position = m_Pos;
			glyph.enabled = m_Visible;
			x += tex.width * m_Scale;
		}
		for(int i = count; i < m_Glyphs.Count; i++)
			m_Glyphs[i].enabled = false;
	}
}
