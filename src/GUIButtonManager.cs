/*
 * Instantiates one button per prefab, polls them all on each call and keeps a single highlighted
 * button; SetOnActiv indexes m_Buttons, so ids must follow Initialize's prefab order.
 */
using UnityEngine;
using System.Collections;

public class GUIButtonManager : MonoBehaviour 
{
	public GameObject[] m_ButtonPrefabs;
	
	internal GUIButton m_ActivButton;
	public ArrayList m_Buttons = new ArrayList();
	
	// Use this for initialization
	void Start () 
	{
	}

	public virtual void Initialize()
	{
		for (int i=0;i<m_ButtonPrefabs.Length;i++)
		{
			GameObject go = (GameObject)Instantiate(m_ButtonPrefabs[i]);	
			GUIButton btn = go.GetComponent<GUIButton>();
			m_Buttons.Add(btn);
		}
	}

	/// <summary>
	/// Returns -1 unless some button reports an id of 0 or more, or -2; if several do, the last in
	/// the list wins.
	/// </summary>
	public virtual int UpdateButtons()
	{
		int butid = -1;
		foreach (GUIButton btn in m_Buttons)
		{
			int id = btn.UpdateState();
			
			if (id >= 0 || id == -2)
				butid = id;
		}
		
		return butid;
	}

	public virtual void SetOnActiv(int butid,bool isactiv)
	{
		if (m_ActivButton != null)
		{
			m_ActivButton.SetOnActiv(false);
		}
		
		m_ActivButton = (GUIButton)m_Buttons[butid];
		m_ActivButton.SetOnActiv(isactiv);
	}
}
