using UnityEngine;

/// <summary>
/// Life bar over a unit: this object is a unit quad in the world, scaled to the life left, that
/// starts at the full bar's left end and is turned to face the camera (as Icon does).
/// </summary>
public class LifeBar : MonoBehaviour 
{
	protected float		m_Length = 1.0f;		// world units at full life
	protected float		m_Thickness = 0.075f;
	protected float		m_Rate = 1.0f;			// life / max life
	
	/// <summary>
	/// The full bar is maxLife * lengthPerLife long and thickness high.
	/// </summary>
	public void Ini(float life, float maxLife, float lengthPerLife, float thickness)
	{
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
		Vector3 rota = new Vector3();
		if(Camera.main != null)
		{
			rota.x = Camera.main.transform.eulerAngles.x;
			rota.y = Camera.main.transform.eulerAngles.y;
		}
		// The camera's right axis (no roll): the bar shrinks toward its left end.
		double yaw = rota.y * System.Math.PI / 180.0;
		float rx = (float)System.Math.Cos(yaw), rz = -(float)System.Math.Sin(yaw);
		float length = m_Length * m_Rate;
		float shift = (m_Length - length) * 0.5f;
		transform.position = new Vector3(pos.x - rx*shift, pos.y + height, pos.z - rz*shift);
		transform.eulerAngles = rota;
		transform.localScale = new Vector3(length, m_Thickness, 1);
	}
	
	public void Show(bool isshow)
	{
		if(renderer != null)
			renderer.enabled = isshow;
	}
}
