/*
 * Keeps an object floating above a target and facing the camera. Ini stores the target, height
 * offset and scale and must run before the first LateUpdate. Each LateUpdate then moves the object
 * to the target plus the offset.
 */
using UnityEngine;

public class Icon : MonoBehaviour 
{
	internal	Transform	m_transform; 
	private		Transform	m_camera; 
	private		Transform	m_Target;
	private		Renderer	m_renderer;
	private float m_scale = 1;
	private float m_yoffset = 1;
 	void Start () 
	{

	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		Vector3 pos = m_Target.position;
		pos.y+=m_yoffset;
		m_transform.position = pos;
		// Only the camera's pitch and yaw are copied, so roll stays zero.
		Vector3 rota = new Vector3();
       	rota.y = Camera.main.transform.eulerAngles.y;
        rota.x = Camera.main.transform.eulerAngles.x;
		m_transform.eulerAngles = rota;
	}
	public void Ini(Transform obj,float scale,float yoffset)
	{
		m_transform    = transform;
		m_Target = obj;
		m_scale  = scale;
		m_yoffset = yoffset;
		m_transform.localScale = new Vector3(scale,scale,1);
		m_camera = Camera.main.transform;
		m_renderer = renderer;

	}
	public void Show(bool isshow)
	{
		m_renderer.enabled = isshow;
	}
	
}
