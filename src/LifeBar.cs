using UnityEngine;

/// <summary>
/// Life bar over a unit: two unit quads in the world, a background of the full length and a
/// fill that starts at its left end, both turned to face the camera (as Icon does).
/// </summary>
public class LifeBar : MonoBehaviour 
{
	/// <summary>
	/// Background quad (full length); may be left empty.
	/// </summary>
	public Transform	m_Back;
	/// <summary>
	/// Fill quad; this object's own transform when left empty.
	/// </summary>
	public Transform	m_Bar;
	
	protected float		m_Length = 1.0f;		// world units at full life
	protected float		m_Thickness = 0.075f;
	protected float		m_Rate = 1.0f;			// life / max life
	
	/// <summary>
	/// The full bar is maxLife * lengthPerLife long and thickness high.
	/// </summary>
	public void Ini(float life, float maxLife, float lengthPerLife, float thickness)
	{
		if(m_Bar == null)
			m_Bar = transform;
		m_Length = maxLife * lengthPerLife;
		m_Thickness = thickness;
		UpdateLife(life, maxLife);
	}
	
	public void UpdateLife(float life, float maxLife)
	{
		m_Rate = maxLife > 0 ? life / maxLife : 0;
		if(m_Rate < 0) m_Rate = 0;
		if(m_Rate > 1) m_Rate = 1;
	}
	
	/// <summary>
	/// Puts the bar height above the unit's position, facing the camera.
	/// </summary>
	public void SetPosition(Vector3 pos, float height)
	{
		if(m_Bar == null)
			m_Bar = transform;
		Vector3 rota = new Vector3();
		if(Camera.main != null)
		{
			rota.x = Camera.main.transform.eulerAngles.x;
			rota.y = Camera.main.transform.eulerAngles.y;
		}
		double yaw = rota.y * System.Math.PI / 180.0;
		double pitch = rota.x * System.Math.PI / 180.0;
		// The camera's right axis (no roll) and, for the fill, a small step toward the camera so
		// it is drawn over the background.
		float rx = (float)System.Math.Cos(yaw), rz = -(float)System.Math.Sin(yaw);
		float fx = (float)(System.Math.Sin(yaw)*System.Math.Cos(pitch));
		float fy = -(float)System.Math.Sin(pitch);
		float fz = (float)(System.Math.Cos(yaw)*System.Math.Cos(pitch));
		
		Vector3 center = new Vector3(pos.x, pos.y + height, pos.z);
		if(m_Bar != transform)
			transform.position = center;
		if(m_Back != null)
		{
			m_Back.position = center;
			m_Back.eulerAngles = rota;
			m_Back.localScale = new Vector3(m_Length, m_Thickness, 1);
		}
		float length = m_Length * m_Rate;
		float shift = (m_Length - length) * 0.5f;
		m_Bar.position = new Vector3(center.x - rx*shift - fx*0.01f, center.y - fy*0.01f, center.z - rz*shift - fz*0.01f);
		m_Bar.eulerAngles = rota;
		m_Bar.localScale = new Vector3(length, m_Thickness, 1);
	}
	
	public void Show(bool isshow)
	{
		if(m_Back != null && m_Back.renderer != null)
			m_Back.renderer.enabled = isshow;
		Transform bar = m_Bar != null ? m_Bar : transform;
		if(bar.renderer != null)
			bar.renderer.enabled = isshow;
	}
}
