using UnityEngine;

/// <summary>
/// A short text (e.g. "+20" meat over a killed enemy) that rises from a world point, fades out
/// and then destroys itself.
/// </summary>
public class GHint : MonoBehaviour 
{
	/// <summary>
	/// Seconds until the hint is gone.
	/// </summary>
	public float		m_LifeTime = 1.0f;
	/// <summary>
	/// World units per second the hint rises.
	/// </summary>
	public float		m_Speed = 1.0f;
	
	protected string	m_Text;
	protected Vector3	m_Pos;
	protected Vector3	m_Rgb;			// 0..1
	protected int		m_Size;
	protected float		m_Timer;
	
	/// <summary>
	/// Shows text at a world position; color holds red, green and blue from 0 to 255; size is
	/// the text height in pixels.
	/// </summary>
	public void Initialize(string text, Vector3 pos, Vector3 color, int size)
	{
		m_Text = text;
		m_Pos = pos;
		m_Rgb = new Vector3(color.x/255.0f, color.y/255.0f, color.z/255.0f);
		m_Size = size;
		m_Timer = 0;
		transform.position = pos;
	}
	
	void Update()
	{
		m_Timer += Time.deltaTime;
		m_Pos.y += m_Speed * Time.deltaTime;
		transform.position = m_Pos;
		if(m_Timer >= m_LifeTime)
			Destroy(gameObject);
	}
	
	void OnGUI()
	{
		if(m_Text == null || Camera.main == null)
			return;
		Vector3 scr = Camera.main.WorldToScreenPoint(m_Pos);
		if(scr.z < 0)
			return;
		float alpha = 1.0f - m_Timer / m_LifeTime;
		if(alpha < 0) alpha = 0;
		Color old = GUI.color;
		GUI.color = new Color(m_Rgb.x, m_Rgb.y, m_Rgb.z, alpha);
		float w = m_Size * (m_Text.Length + 1);
		GUI.Label(new Rect(scr.x - w*0.5f, Screen.height - scr.y - m_Size*0.5f, w, m_Size*1.5f), m_Text);
		GUI.color = old;
	}
}
