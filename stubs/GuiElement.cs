// Stand-in for the Unity engine: the legacy screen elements GUITexture and GUIText. They are placed
// by transform.position in viewport units (x,y; z is the draw order) plus pixels; while enabled the
// frame loop has each draw one screen line named after its GameObject.

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		// screenPosition: screen pixels, origin bottom-left. Tests the element's rect only (not enabled).
		public bool HitTest(Vector3 screenPosition)
		{
			Rect r;
			return HostScreenRect(out r) && screenPosition.x >= r.x && screenPosition.x < r.x + r.width
				&& screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
		}

		// The element's rect in screen pixels, origin bottom-left, with a positive size.
		internal virtual bool HostScreenRect(out Rect r) { r = new Rect(); return false; }

		internal virtual void HostDraw() { }

		// Top-left rect of a bottom-left rect, as the screen list prints it.
		internal static Rect HostTopLeft(Rect r) { return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height); }
	}

	public sealed class GUITexture : GUIElement
	{
		[SerializeField] Texture m_Texture;
		[SerializeField] Rect m_PixelInset;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }

		// Unity's rule: viewport position times the screen, grown by localScale times the screen
		// (centred on the position), plus pixelInset; a negative size extends the other way.
		internal override bool HostScreenRect(out Rect r)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float sw = Screen.width, sh = Screen.height;
			float x = p.x * sw - s.x * sw * 0.5f + m_PixelInset.x, y = p.y * sh - s.y * sh * 0.5f + m_PixelInset.y;
			float w = s.x * sw + m_PixelInset.width, h = s.y * sh + m_PixelInset.height;
			if (w < 0) { x += w; w = -w; }
			if (h < 0) { y += h; h = -h; }
			r = new Rect(x, y, w, h);
			return true;
		}

		internal override void HostDraw()
		{
			Rect r;
			HostScreenRect(out r);
			Host.Draw("guitexture " + gameObject.name + " " + GUI.R(HostTopLeft(r)) + " tex=" + GUI.TexName(m_Texture));
		}
	}

	public sealed class GUIText : GUIElement
	{
		[SerializeField] string m_Text = "";
		Material m_Material;

		public string text { set { m_Text = value ?? ""; } }

		// The text's own material: its color is the text colour.
		public Material material
		{
			get
			{
				if (m_Material == null) { m_Material = new Material(); m_Material.name = gameObject.name + ".material"; }
				return m_Material;
			}
		}

		internal override void HostDraw()
		{
			Vector3 p = transform.position;
			float x = p.x * Screen.width, y = Screen.height - p.y * Screen.height;
			Host.Draw("guitext " + gameObject.name + " [" + GUI.I(x) + "," + GUI.I(y) + "] " + GUI.Q(m_Text));
		}
	}
}
