/*
 * Shows two page textures side by side as a strip the player drags sideways with the mouse, with
 * pulsing arrow hints and a close button. Each Update reads the drag and adds its horizontal step
 * to TotalMove; OnGUI then adds any flick glide, clamps TotalMove between -w and 0, and draws the
 * pages at that offset. The close button spawns m_FadeInObj and sets m_State to 1; once m_Timer
 * runs out, state 2 unlocks the level, gives the previous level three stars, saves and loads
 * WorldMap.
 */
using UnityEngine;

public class CartoonBook : MonoBehaviour
{
	public GUISkin m_Skin;

	public GameObject m_FadeInObj;

	protected int m_State;

	public Texture m_aTexture;

	public Texture m_bTexture;

	public Texture m_LeftArrow;

	public Texture m_RightArrow;

	private Vector3 LeftClickPosition;

	private Vector3 LeftPressdPosition;

	private Vector3 LastDragPosition;

	private Vector3 LeftReleasePosion;

	private float x;

	private float TotalMove;

	/// <summary>
	/// Remaining glide budget after a flick; OnGUI drains it by |pre_x| per call, so a pre_x of 20
	/// glides for 500 calls.
	/// </summary>
	private float lenght;

	/// <summary>
	/// Last nonzero per-frame drag step, kept so a release frame with no movement still knows the
	/// direction and speed.
	/// </summary>
	private float pre_x;

	private float w;

	private float h;

	public float Angle;

	protected float m_Timer = 0.5f;

	private void Start()
	{
		x = 0f;
		lenght = 0f;
		TotalMove = 0f;
		pre_x = 0f;
		w = Screen.width;
		h = Screen.height;
		if (GameData.EnableMusic)
		{
			audio.Play();
		}
	}

	private void SetMouseDragEvent()
	{
		if (Input.GetMouseButtonDown(0))
		{
			LeftClickPosition = Input.mousePosition;
			LastDragPosition = LeftClickPosition;
			lenght = 0f;
		}
		if (Input.GetMouseButton(0))
		{
			LeftPressdPosition = Input.mousePosition;
			x = LeftPressdPosition.x - LastDragPosition.x;
			if (x != 0f)
			{
				pre_x = x;
			}
			LastDragPosition = LeftPressdPosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			LeftReleasePosion = Input.mousePosition;
			// Counts as a flick only if the drag covered over 10 pixels overall and its last step
			// exceeded 10 pixels scaled by width/1024.
			if (Mathf.Abs(LeftReleasePosion.x - LeftClickPosition.x) > 10f && (pre_x > 10f * w / 1024f || pre_x < -10f * w / 1024f))
			{
				lenght = 10000f;
			}
			x = 0f;
		}
	}

	private void Update()
	{
		if (m_State == 1)
		{
			if (m_Timer > 0f)
			{
				m_Timer -= Time.deltaTime;
			}
			if (m_Timer <= 0f)
			{
				m_State = 2;
			}
		}
		else if (m_State == 2)
		{
			GameData.SetUnlockLevel(GameManager.LevelNum);
			GameData.SetStar(GameManager.LevelNum - 1, 3);
			GameData.SaveGameData();
			Application.LoadLevel("WorldMap");
		}
		else
		{
			if (!m_aTexture)
			{
				Debug.LogError("Assign a Texture in the inspector.");
				return;
			}
			if (!m_bTexture)
			{
				Debug.LogError("Assign a Texture in the inspector.");
				return;
			}
			w = Screen.width;
			h = Screen.height;
			SetMouseDragEvent();
			TotalMove += x;
			Angle = Mathf.Abs(Mathf.Sin(Time.time));
		}
	}

	private void OnGUI()
	{
		GUI.skin = m_Skin;
		float width = GUI.skin.GetStyle("CloseBut").normal.background.width;
		float height = GUI.skin.GetStyle("CloseBut").normal.background.height;
		float scale = Screen.width / 1024f;
		float rawScale = scale;
		// Only the close button uses the floored scale; the pages keep rawScale.
		if (scale < 0.6f)
		{
			scale = 0.6f;
		}
		float pageWidth = m_aTexture.width * rawScale;
		float pageHeight = m_aTexture.height * rawScale;
		if (lenght > 0f)
		{
			TotalMove += 10f * pre_x * Time.deltaTime;
			lenght -= Mathf.Abs(pre_x);
		}
		// Stops at the first page when pushed rightwards past zero, ending any glide.
		if (TotalMove > 0f && (x > 0f || pre_x > 0f))
		{
			TotalMove = 0f;
			lenght = 0f;
		}
		if (w + TotalMove < 0f && (x < 0f || pre_x < 0f))
		{
			TotalMove = -w;
			lenght = 0f;
		}
		GUI.DrawTexture(new Rect(TotalMove, -256f * rawScale, pageWidth, pageHeight), m_aTexture, ScaleMode.ScaleToFit);
		GUI.DrawTexture(new Rect(pageWidth + TotalMove, -256f * rawScale, pageWidth, pageHeight), m_bTexture, ScaleMode.ScaleToFit);
		GUI.color = new Color(1f, 1f, 1f, Angle);
		if (TotalMove == 0f)
		{
			GUI.DrawTexture(new Rect(950f * w / 1024f, h / 2f - 40f * w / 1024f, m_LeftArrow.width * w / 1024f, m_LeftArrow.height * w / 1024f), m_LeftArrow, ScaleMode.ScaleAndCrop, true, 0f);
		}
		else if (TotalMove <= -pageWidth)
		{
			GUI.DrawTexture(new Rect(10f * w / 1024f, h / 2f - 40f * w / 1024f, m_RightArrow.width * w / 1024f, m_RightArrow.height * w / 1024f), m_RightArrow, ScaleMode.ScaleAndCrop, true, 0f);
		}
		GUI.color = new Color(1f, 1f, 1f, 1f);
		if (m_State <= 0 && GUI.Button(new Rect(Screen.width - width * scale - 10f, Screen.height - height * scale - 10f, width * scale, height * scale), string.Empty, "CloseBut"))
		{
			Object.Instantiate(m_FadeInObj);
			m_State = 1;
		}
	}
}
