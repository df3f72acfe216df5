/*
 * Draws one page of a sequence of help images inside a caller's window, with a page counter and
 * next and previous buttons. m_Page is the 0-based current page, and m_MaxPage is reset from the
 * image count on each draw.
 */
using UnityEngine;

public class HelpData:MonoBehaviour
{
	public Texture[] m_HelpImages;
	public int	m_Page;
	public int m_MaxPage;
		
	protected GameObject m_Parent;
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public virtual void Ini(GameObject parent)
	{
		m_Parent=parent;
	}
	
	
	public virtual void OnGUIFunc(float wndwidth,float wndheight,float butWidth,float butHeight,float uiscale)
	{
		
		// Every page is drawn at the size of the first image, with the scale floored at 0.6.
		float scale=uiscale;
		if(scale<0.6f)
			scale=0.6f;
			
		
		float width=m_HelpImages[0].width*scale;
		float height=m_HelpImages[0].height*scale;
		
		
		m_MaxPage=m_HelpImages.Length;
		
		GUI.DrawTexture(new Rect(wndwidth*0.5f-width*0.5f,wndheight*0.55f-height*0.6f,width,height),m_HelpImages[m_Page],ScaleMode.StretchToFill);
		
		float middle=wndheight-wndheight*0.1f-butHeight*1.2f;
		
		GUI.enabled=true;	
		GUI.Label(new Rect(wndwidth*0.48f,wndheight-wndheight*0.19f,100,50),(m_Page+1)+"/"+m_MaxPage,"NumberText");	
			
		// Next is disabled on the last page and previous on the first, which keeps m_Page between
		// 0 and length-1. For example, with 3 images, page 2 shows "3/3" and next is disabled.
		if(m_Page>=m_MaxPage-1)
		GUI.enabled=false;
		if(GUI.Button(new Rect(wndwidth*0.5f+butWidth*0.5f,middle,butWidth,butHeight),string.Empty,"butnext"))
		{
			m_Page++;
		}
		GUI.enabled=true;	
			
		if(m_Page<=0)
			GUI.enabled=false;
		if(GUI.Button(new Rect(wndwidth*0.5f-butWidth*1.5f,middle,butWidth,butHeight),string.Empty,"butprevious"))
		{
			m_Page--;
		}
		GUI.enabled=true;
	}
}
