/*
 * Arrow marker that records its grid cell from its position; Ini must run before Show, which uses
 * the cached renderer.
 */
using UnityEngine;

public class PlayerArrow : MonoBehaviour 
{
	private bool m_show = true;
	private Renderer m_renderer;
	public int X,Z;
	public int TYPEID;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void Ini()
	{
		m_renderer = renderer;
		X = (int)(transform.position.x);
		Z = (int)(transform.position.z);
	}
	
	public void Show(bool isshow)
	{
		m_show = isshow;
				
		m_renderer.enabled = isshow;
	}
}
