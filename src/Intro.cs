/*
 * Runs the opening story: a chief's speech shown page by page through the inherited dialogue,
 * interrupted by a full-screen letter. Story1 starts the sequence at page 0 and pauses the world
 * map. OnClick advances m_PageID on a touch or key press. Page 3 hides the dialogue and fades the
 * letter in, page 4 brings the dialogue back, and page 6 closes it and puts the world map into
 * edit mode on level 1. Update and OnGUI share m_ShowLetter, m_LetterAlpha and m_LetterTimer to
 * time and draw the letter.
 */
using UnityEngine;

public class Intro : Tutorial {

    /// <summary>
    /// Ini, run from Start, sets this to the most recently initialised instance, so it is null
    /// before then.
    /// </summary>
    public static Intro Inst2 = null;
    public Texture m_letter;

    protected bool m_ShowLetter;
    protected float m_LetterAlpha;
    /// <summary>
    /// Seconds the letter must stay up before input can dismiss it and the arrow appears; Story1
    /// resets it to 3.
    /// </summary>
    protected float m_LetterTimer = 3f;

	void Start () {
        Ini();
    }

    protected override void Ini()
    {
        Inst2 = this;
        m_Showing = false;
        m_uiScale = Screen.width / 1024f;
        m_starty = m_Man.width * m_uiScale;
        m_desctext = string.Empty;
        // Seven pages indexed by m_PageID. Pages 3 and 6 are empty because the dialogue is hidden
        // at both: the letter is shown at page 3 and the sequence closes at page 6.
        m_desc = new string[7];
        if (GameData.Language == 0)
        {
            m_desc[0] = "咳咳!我是野人部落的酋长,见多识广,今天有件重要的事情向大家宣布!";
            m_desc[1] = "我刚刚收到了冰雪女王的来信,她希望我们向她投降,把所有的粮食和土地都交给她......当然,这是不可能的!";
            m_desc[2] = "看!这就是她的来信!";
            m_desc[3] = string.Empty;
            m_desc[4] = "好了,你现在知道问题有多严重!我们必须做好准备,保卫家园!";
            m_desc[5] = "让我们先从这里开始吧!";
            m_desc[6] = string.Empty;
        }
        else
        {
            m_desc[0] = "Hi, I am the village elder. I have an important announcement! I have just received a letter from the Evil Ice Queen.";
            m_desc[1] = "She asked us to give up all of our land and food and surrender to her. Obviously, this is not possible!";
            m_desc[2] = "Look, here is the letter from the Evil Ice Queen!";
            m_desc[3] = string.Empty;
            m_desc[4] = "Well, now you know that our village is in grave danger. We must prepare to defend our village!";
            m_desc[5] = "Let's get started!";
            m_desc[6] = string.Empty;
        }
    }

    void Update()
    {
        // When the inherited UpdateBasic reports true, the letter fade and timer are skipped for
        // this frame.
        if (UpdateBasic() == true)
            return;
        if (m_ShowLetter == true)
        {
            // Fades in at 1.5 per second, so from 0 the letter is opaque after about 0.67 s. Once
            // clamped, OnClick runs every frame while the letter is up, which keeps the arrow
            // pulsing and polls for input.
            m_LetterAlpha += 1.5f * Time.deltaTime;
            if (m_LetterAlpha > 1f)
            {
                m_LetterAlpha = 1f;
                OnClick();
            }
            if (m_LetterTimer >= 0f)
                m_LetterTimer -= Time.deltaTime;
        }
    }

    void OnGUI()
    {
        if (m_ShowLetter == true)
        {
            // Clamped below at 0.5 so the letter stays legible: a 1024-wide screen gives 1.0, and
            // a 400-wide one gives 0.39, raised to 0.5.
            float scale = m_uiScale;
            if (scale < 0.5f)
                scale = 0.5f;
            float letterW = m_letter.width * scale;
            float letterH = m_letter.height * scale;
            GUI.color = new Color(1f, 1f, 1f, m_LetterAlpha);
            GUI.DrawTexture(new Rect(Screen.width * 0.5f - letterW * 0.5f, Screen.height * 0.5f - letterH*0.5f, letterW, letterH), m_letter);
            GUI.color = new Color(1, 1, 1, 1);
            if (m_LetterTimer <= 0f)
            {
                GUI.color = new Color(1f, 1f, 1f, m_arrowAlpha);
                // The arrow is centred horizontally, with its bottom edge 45% of the letter's
                // height below screen centre, just inside the letter's lower edge.
                GUI.DrawTexture(new Rect(Screen.width * 0.5f - m_arrow.width * 0.5f*scale, Screen.height * 0.5f + letterH * 0.45f - m_arrow.height * scale, m_arrow.width*scale, m_arrow.height*scale), m_arrow);
                GUI.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        // The letter is drawn before this check so it stays visible while the dialogue is hidden.
        if (m_Showing == false)
            return;
        GUI.skin = m_skin;
        OnGUIBasic();
    }

    public void Story1()
    {
        m_PageID = 0;
        m_LetterAlpha = 0f;
        m_LetterTimer = 3f;
        UpdateState();
    }

    protected override void UpdateState()
    {
        m_Showing = true;
        WorldMap.Inst.m_state.SetState(WorldMap.MainMenuPause.Inst);
    }

    protected override void OnClick()
    {
        // Acts only once the page text is fully shown or the letter is up. The arrow alpha then
        // pulses between 0 and 1 at 1.2 per second, about 0.83 s each way.
        if (m_textcount >= m_maxText || m_ShowLetter == true)
        {
            if (m_arrowState == 0)
            {
                m_arrowAlpha += 1.2f * Time.deltaTime;
                if (m_arrowAlpha >= 1.0f)
                {
                    m_arrowAlpha = 1.0f;
                    m_arrowState = 1;
                }
            }
            else if (m_arrowState == 1)
            {
                m_arrowAlpha -= 1.2f * Time.deltaTime;
                if (m_arrowAlpha <= 0f)
                {
                    m_arrowAlpha = 0f;
                    m_arrowState = 0;
                }
            }
            // While the letter's 3-second timer runs, input is ignored, but the arrow alpha still
            // pulses; OnGUI draws the arrow only after the timer ends.
            if (m_LetterTimer > 0f && m_ShowLetter == true)
                return;
            if (Input.touchCount > 0 || Input.anyKey)
            {
                m_PageID++;
                // Restarts the per-page counters so the next page begins from its first character.
                m_timer = 0.04f;
                m_textcount = 0;
                m_arrowState = 0;
                m_arrowAlpha = 0f;
                if (m_PageID == 3)
                {
                    m_Showing = false;
                    // Restores the same value Ini gives m_starty, ready for the next time the
                    // dialogue appears.
                    m_starty = m_Man.width*m_uiScale;
                    m_ShowLetter = true;
                }
                else if (m_PageID == 4)
                {
                    m_ShowLetter = false;
                    UpdateState();
                }
                else if (m_PageID == 6)
                {
                    m_Showing = false;
                    m_starty = m_Man.width * m_uiScale;
                    WorldMap.Inst.m_state.SetState(WorldMap.MainMenuEdit.Inst);
                    WorldMap.Inst.m_CurrentLevel = 1;
                    // m_LevelDescs is indexed from 0, so level 1 reads entry 0.
                    WorldMap.Inst.m_LevelDesc.text = WorldMap.Inst.m_LevelDescs[WorldMap.Inst.m_CurrentLevel - 1];
                }
            }
        }
    }
}
