/*
 * Draws a credits panel inside a help window. OnGUIFunc picks one of two fixed credit texts by
 * GameData.Language, draws it as one yellow-tinted label, and then sets the GUI tint back to white
 * so later GUI calls are not tinted. Ini only stores the given object in the inherited m_Parent
 * field.
 */
using UnityEngine;

public class AboutData : HelpData
{
    public AboutData():base() {}

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
    public virtual void Ini(GameObject parent)
    {
        m_Parent = parent;
    }
    public override void OnGUIFunc(float wndwidth, float wndheight, float butWidth, float butHeight, float uiscale)
    {
        GUI.color = new Color(1f, 1f, 0.5f);
        // The text stays empty for any Language value other than 0 or 1, so the label then shows
        // nothing.
        string text = string.Empty;
        if(GameData.Language == 0) text = "出品人 - Alan Brook" +
                "\n制作人/程序 - Ben Carter" +
				"\n策划 - Chris Dale" +
				"\n美术总监 - Dan Ford" +
				"\n原画/2D - Ed Grant,Fay Hall,Gus Irwin,Hal Jones" +
				"\n动画 - Ian Kent" +
				"\n模型/贴图 - Jay Lane,Kim Moss,Leo Nash,Max Orr," +
				"\nNed Park,Oli Quinn,Pat Reed" +
				"\nQA - Ray Stone,Sue Tate" +
				"\n特别感谢 - Tom Upton" +
                "\n音乐 - Free Royalty Free Music by musicsite.example," +
                "\ncomposer.example" +
                "\n\nEmail - support@studio.example";
        else if(GameData.Language == 1) text = "Special Advisor - Alan Brook" +
                "\nProducer/Programmer - Ben Carter" +
				"\nGame Designer - Chris Dale" +
				"\nChief Artist - Dan Ford" +
				"\nConcept/2D - Ed Grant, Fay Hall, Gus Irwin, Hal Jones" +
				"\nAnimation - Ian Kent" +
				"\n3D Artists - Jay Lane, Kim Moss, Leo Nash, Max Orr," +
				"\nNed Park, Oli Quinn, Pat Reed" +
				"\nQA - Ray Stone, Sue Tate" +
				"\nSpecial Thanks - Tom Upton" +
                "\nMusic - Free Royalty Free Music by musicsite.example," +
                "\ncomposer.example" +
                "\n\nEmail - info@publisher.example";

        // The rectangle spans the full window size, starting 10 pixels below the top. The text
        // uses the MidAlignLabel style from the active GUI skin.
        GUI.Label(new Rect(0,10,wndwidth,wndheight), text, "MidAlignLabel");
        GUI.color = new Color(1f, 1f, 1f);
    }
}
